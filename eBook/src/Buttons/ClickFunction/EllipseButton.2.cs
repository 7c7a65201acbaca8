/*
 * Builds the ellipse-drawing toolbar button: an Image with a localized tooltip, the "btnellipse"
 * image, and an EllipseFunction bound to the given DrawBox as its click action.
 */
namespace eBook.Buttons.ClickFunction
{
    using eBook.Buttons;
    using eBook.Buttons.ClickFunction;
    using eBook.Control;
    using eBook.Model;
    using eBook.Utility;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public class EllipseButton : ButtonBase
    {
        public EllipseButton(DrawBox db)
        {
            this.Button = new Image();
            var bind = new System.Windows.Data.Binding()
            {
                Source = Resources.Localization.EllipseButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            this.ImageFileName = "btnellipse";
            this.setUnPressImage();
            (this.Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach((System.Windows.DependencyObject)this.Button);

            this.buttonClick = new EllipseFunction(db);
            // IsMoveable is set false, and no ButtonMove is assigned to this button.
            this.IsMoveable = false;
            // state holds the enum name as text, so it is compared as a string.
            this.state = (DrawingType.Ellipse).ToString();
            // Mouse events are hooked last, after buttonClick and state are set.
            this.addMouseEvent();
        }
    }
}
