/*
 * Builds the selection-zoom button: an Image with a one-way localized tooltip, the SelectionZoom
 * click handler and the given ButtonMove, then press effects.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    public class SelectionZoomButton : ButtonBase
    {
        public SelectionZoomButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();


            Binding bd = new Binding();

            bd.Source = Localization.SelectionZoomButton;
            bd.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, bd);
            ImageFileName = "btnSelectionZoom";
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Fill;

            behavior.Attach(this.Button);
            
            buttonClick = new SelectionZoom();
            
            buttonMove = bm;
            // Unlike the other buttons, the state name comes from ScreenOpState rather than
            // OperationMode, here the partial zoom-in value.
            state = ScreenOpState.PartialZoomIn.ToString();

            //按壓效果
            addMouseEvent();
        }

    }
}
