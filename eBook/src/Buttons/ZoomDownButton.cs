/*
 * Builds the zoom-out toolbar button: an Image with a one-way localized tooltip and the "zoomdown"
 * icon. It delegates clicks to ZoomDown and keeps the ButtonMove passed in as its buttonMove.
 * Mouse events are wired only after the click function, move helper and state are set.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class ZoomDownButton : ButtonBase
    {
        public ZoomDownButton(ButtonMove bm)
        {
            Button = new Image();
            var binding = new Binding();
            binding.Source = Localization.ZoomDown;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "zoomdown";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ZoomDown();
            // Unlike the other buttons here, this one receives a ButtonMove and leaves IsMoveable
            // at its base value.
            buttonMove = bm;
            state = "ZoomDown";
            addMouseEvent();
        }
    }
}
