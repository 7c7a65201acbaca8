/*
 * Builds the play/stop toolbar button as an Image with a one-way localized tooltip and the picture
 * btnPlayStop1.png. It attaches dragging and sets the PlayStop action and the given ButtonMove.
 * addMouseEvent is called last because it subscribes to Button.
 */
namespace eBook.Buttons
{
    public class PlayStopButton : ButtonBase
    {
        public PlayStopButton(ButtonMove bm)
            : base()
        {
            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = eBook.Resources.Localization.PlayButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnPlayStop";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Fill;
            behavior.Attach(Button);
            buttonClick = new Buttons.ClickFunction.PlayStop();
            buttonMove = bm;
            state = "PlayStop";
            addMouseEvent();

        }
    }
}
