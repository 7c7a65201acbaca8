/*
 * Builds the zoom toolbar button: an Image with a localized tooltip and btnzoomin1.png, draggable
 * through the given ButtonMove. Its ZoomIO action is constructed with this button itself, and
 * addMouseEvent is called last, once Button exists.
 */
namespace eBook.Buttons
{
    public class ZoomButton : ButtonBase
    {
        public ZoomButton(ButtonMove bm)
            : base()
        {

            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = eBook.Resources.Localization.ZoomButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnzoomin";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Fill;

            behavior.Attach(Button);
            buttonClick = new Buttons.ClickFunction.ZoomIO(this);
            buttonMove = bm;
            state = "ZoomIO";
            addMouseEvent();

        }
    }
}
