/*
 * Builds a zoom-selection button for the bottom-right corner. It is an Image with a localized
 * one-way tooltip. Unlike the unpressed-image toolbar buttons, it uses setImage and doubles its
 * render scale around origin (0.2, 0.2). It is marked fixed and merged, and delegates clicks to
 * RightBottonZoom.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class RightBottomZoomButton : ButtonBase
    {
        public RightBottomZoomButton()
        {
            Button = new Image();
            var binding = new Binding();
            binding.Source = Localization.RightBottomZoomButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "SelectionZoomRightDown";
            setImage();
            // The origin is relative to the image size, so (0.2, 0.2) scales from a point one
            // fifth in from the top-left.
            RenderTransformOriginX = 0.2;
            RenderTransformOriginY = 0.2;
            RenderTransformScaleX = 2;
            RenderTransformScaleY = 2;
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            isMoveable = false;
            behavior.Attach(Button);
            // The button is flagged as merged, which none of the other buttons here sets.
            IsMargedButton = true;
            buttonClick = new RightBottonZoom();
            state = "SelectionZoomRightBottom";
            addMouseEvent();
        }
    }
}
