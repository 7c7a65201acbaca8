/*
 * Builds the lower-left selection-zoom handle: an Image with a localized tooltip, set through
 * setImage rather than the unpressed image, and a LeftBottomZoom click action. The button is fixed
 * in place and flagged with IsMargedButton.
 */
namespace eBook.Buttons
{
    using eBook.Buttons.ClickFunction;
    using eBook.Control;
    using eBook.Model;
    using eBook.Utility;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public class LeftBottomZoomButton : ButtonBase
    {
        public LeftBottomZoomButton()
        {
            this.Button = new Image();
            var bind = new System.Windows.Data.Binding()
            {
                Source = Resources.Localization.LeftBottomZoomButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            this.ImageFileName = "SelectionZoomLeftDown";
            this.setImage();
            // The origin (0.8, 0.2) mirrors RightBottomZoomButton's (0.2, 0.2) on X only; both
            // buttons scale by 2.0 on each axis.
            this.RenderTransformOriginX = 0.8;
            this.RenderTransformOriginY = 0.2;

            this.RenderTransformScaleX = 2.0;
            this.RenderTransformScaleY = 2.0;

            (this.Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            // Sets the isMoveable field directly, where EllipseButton uses the IsMoveable
            // property.
            this.isMoveable = false;
            this.behavior.Attach((System.Windows.DependencyObject)this.Button);

            this.IsMargedButton = true;
            
            this.buttonClick = new LeftBottomZoom();
            // state is a plain string naming this handle.
            this.state = "SelectionZoomLeftBottom";
            this.addMouseEvent();
        }
    }
}
