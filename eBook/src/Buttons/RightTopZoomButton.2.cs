/*
 * Builds the zoom button for the selection's upper-right corner: a "SelectionZoomRightUp" image
 * with a localized tooltip. It is marked as merged and as not moveable, and a click runs the
 * RightTopZoom action under the "SelectionZoomRightTop" state.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Ink;
using eBook.Resources;


namespace eBook.Buttons
{    
    public class RightTopZoomButton : ButtonBase
    {
        public RightTopZoomButton()
        {
            Button = new Image();

            //在這設定語系對應
            Binding binding = new Binding();
            binding.Source = Localization.RightTopZoomButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);

            ImageFileName = "SelectionZoomRightUp";
            setImage();


            // The render transform uses origin (0.2, 0.8) and doubles the scale on both axes;
            // these values are kept on the ButtonBase properties.
            this.RenderTransformOriginX = 0.2;
            this.RenderTransformOriginY = 0.8;
            this.RenderTransformScaleX = 2;
            this.RenderTransformScaleY = 2;

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;

            // Unlike the other buttons, this constructor takes no ButtonMove, and no drag handler
            // is assigned.
            isMoveable = false;
            behavior.Attach(Button);
            IsMargedButton = true;
            buttonClick = new RightTopZoom();
            state = "SelectionZoomRightTop";
            addMouseEvent();                        
        }
    }

     


}
