/*
 * Creates the selection-zoom image button, binds its tooltip one-way to a localized string and
 * wires its click to SelectionZoom.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 框選放大
    /// </summary>
    public class SelectionZoomButton : ButtonBase
    {
        public SelectionZoomButton(ButtonMove bm)
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.SelectionZoomButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            // No ImageFileName is set here, so setUnPressImage runs with whatever value ButtonBase
            // already holds.
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.SelectionZoom();
            buttonMove = bm;
            // The state is the name of ScreenOpState.PartialZoomIn, which ties the button to that
            // screen mode.
            state = ScreenOpState.PartialZoomIn.ToString();
            addMouseEvent();
        }
    }
}
