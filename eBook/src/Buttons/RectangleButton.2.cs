/*
 * Builds the rectangle drawing button as an Image with a localized tooltip and btnrectangle1.png,
 * whose action works on the given DrawBox. The drag behavior is attached first, then IsMoveable =
 * false detaches it. The button therefore stays fixed and needs no ButtonMove.
 */
namespace eBook.Buttons
{
    public class RectangleButton : ButtonBase
    {
        public RectangleButton(Control.DrawBox db)
            : base()
        {

            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = eBook.Resources.Localization.RectangleButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnrectangle";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Fill;

            behavior.Attach(Button); ;
            buttonClick = new Buttons.ClickFunction.RectangleFunction(db);
            IsMoveable = false;
            state = eBook.Utility.DrawingType.Rectangle.ToString();
            addMouseEvent();
        }
    }
}
