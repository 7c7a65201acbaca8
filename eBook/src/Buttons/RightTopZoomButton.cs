/*
 * Builds a zoom button that stays in place: it takes no ButtonMove and sets isMoveable to false.
 * It loads its image with setImage rather than the unpressed-image call the other buttons here
 * use. It stores a render transform origin of (0.2, 0.8) and a 2x scale on both axes, sets
 * IsMargedButton, and wires a RightTopZoom click action before addMouseEvent.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    /// <summary>
    /// A button for quick zoom.
    /// </summary>
    public class RightTopZoomButton : ButtonBase
    {
        #region Constructor

        public RightTopZoomButton()
        {
            this.Button = new Image();
            Binding tooltipBinding = new Binding();
            tooltipBinding.Source = Localization.RightTopZoomButton;
            tooltipBinding.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tooltipBinding);

            this.ImageFileName = "SelectionZoomRightUp";

            setImage();

            RenderTransformOriginX = 0.2;
            RenderTransformOriginY = 0.8;
            RenderTransformScaleX = 2.0;
            RenderTransformScaleY = 2.0;

            (this.Button as Image).Stretch = Stretch.Uniform;

            this.isMoveable = false;
            behavior.Attach(Button);
            IsMargedButton = true;
            buttonClick = new RightTopZoom();
            state = "SelectionZoomRightTop";
            addMouseEvent();
        }

        #endregion
    }
}
