/*
 * Builds the bottom-left selection-zoom button: a one-way localized tooltip, the
 * SelectionZoomLeftDown image, the LeftBottomZoom click handler and the SelectionZoomLeftBottom
 * state key.
 */
using eBook.Resources;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class LeftBottomZoomButton : ButtonBase
    {
        public LeftBottomZoomButton()
        {
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.LeftBottomZoomButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            ImageFileName = "SelectionZoomLeftDown";
            setImage();
            // Origin (0.8, 0.2) and a scale of 2 on both axes are assigned after setImage has
            // already run.
            RenderTransformOriginX = 0.8;
            RenderTransformOriginY = 0.2;
            RenderTransformScaleX = 2;
            RenderTransformScaleY = 2;
            (Button as Image).Stretch = Stretch.UniformToFill;
            // Unlike the buttons given a ButtonMove, this one takes none and is marked not
            // moveable.
            isMoveable = false;
            behavior.Attach(Button);
            IsMargedButton = true;
            buttonClick = new ClickFunction.LeftBottomZoom();
            state = "SelectionZoomLeftBottom";
            addMouseEvent();
        }
    }
}
