/*
 * Builds the stop toolbar button: an Image with a one-way localized tooltip and btnStop1.png,
 * draggable through the given ButtonMove, running the Stop action on click. Its state is the name
 * of PlayState.Stopped, and addMouseEvent runs last, after Button exists.
 */
namespace eBook.Buttons
{
    public class StopButton : ButtonBase
    {
        public StopButton(ButtonMove bm)
            : base()
        {
            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = eBook.Resources.Localization.StopButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnStop";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Fill;
            behavior.Attach(Button);
            buttonClick = new Buttons.ClickFunction.Stop();
            buttonMove = bm;
            state = eBook.Utility.PlayState.Stopped.ToString();
            addMouseEvent();
        }
    }
}
