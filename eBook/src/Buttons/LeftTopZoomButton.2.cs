/*
 * Configures an Image-based button whose click runs LeftTopZoom. Its tooltip is bound one-way to a
 * localized string, and its icon is loaded from the SelectionZoomLeftUp image.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class LeftTopZoomButton : ButtonBase
    {
        public LeftTopZoomButton()
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.LeftTopZoomButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            
            ImageFileName = "SelectionZoomLeftUp";
            setImage();

            // The origin of 0.8 by 0.8 and the scale of 2 on each axis are handed to ButtonBase's
            // render transform settings.
            RenderTransformOriginX = 0.8;
            RenderTransformOriginY = 0.8;
            RenderTransformScaleX = 2;
            RenderTransformScaleY = 2;

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            isMoveable = false;
            behavior.Attach(Button);
            IsMargedButton = true;
            buttonClick = new LeftTopZoom();
            state = "SelectionZoomLeftTop";
            // Mouse events are added last, after buttonClick and state have been set.
            addMouseEvent();
        }
    }
}
