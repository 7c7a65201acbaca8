/*
 * Builds the lower-right selection-zoom handle: an Image with a localized tooltip, set through
 * setImage rather than the unpressed image, and a RightBottonZoom click action. The button is
 * fixed in place and flagged with IsMargedButton.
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

    public class RightBottomZoomButton : ButtonBase
    {
        public RightBottomZoomButton()
        {
            this.Button = new Image();
            var bind = new System.Windows.Data.Binding()
            {
                Source = Resources.Localization.RightBottomZoomButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            this.ImageFileName = "SelectionZoomRightDown";
            this.setImage();
            // The origin (0.2, 0.2) mirrors LeftBottomZoomButton's (0.8, 0.2) on X only; both
            // buttons scale by 2.0 on each axis.
            this.RenderTransformOriginX = 0.2;
            this.RenderTransformOriginY = 0.2;

            this.RenderTransformScaleX = 2.0;
            this.RenderTransformScaleY = 2.0;

            (this.Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            // Sets the isMoveable field directly, where EllipseButton uses the IsMoveable
            // property.
            this.isMoveable = false;
            this.behavior.Attach((System.Windows.DependencyObject)this.Button);
            
            this.IsMargedButton = true;

            this.buttonClick = new RightBottonZoom();
            // state is a plain string naming this handle.
            this.state = "SelectionZoomRightBottom";
            this.addMouseEvent();
        }
    }
}
