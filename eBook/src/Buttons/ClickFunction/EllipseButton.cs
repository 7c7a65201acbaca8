/*
 * Creates the ellipse drawing-tool button: an Image with the localized EllipseButton tooltip bound
 * one-way and the "btnellipse" image stretched uniformly. Clicks go to an EllipseFunction built on
 * the given DrawBox. Its state string is the Ellipse DrawingType name, and it is marked not
 * moveable.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using eBook.Control;



namespace eBook.Buttons.ClickFunction
{
    public class EllipseButton : ButtonBase
    {
        public EllipseButton(DrawBox db)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.EllipseButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

            this.ImageFileName = "btnellipse";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new EllipseFunction(db);
            this.IsMoveable = false;
            this.state = eBook.Utility.DrawingType.Ellipse.ToString();
            // Mouse events are attached last, once Button, buttonClick and state exist.
            addMouseEvent();
        }
    }
}
