/*
 * Builds the image toolbar button whose presses go to ConnectVideoFunction. Its tooltip is a fixed
 * string bound one-way, its unpressed image comes from "btnwebcam", and its state name is
 * "ConnectVideo".
 */
using System.Windows.Controls;
using eBook.Resources;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>按鈕類別</summary>
    public class ConnectVideo : ButtonBase
    {
        /// <summary>
        /// constructor
        /// </summary> 
        public ConnectVideo(ButtonMove bm)
        {
            // Button has to exist before the binding, image, stretch and behavior steps below,
            // because each of them acts on it.
            Button = new Image();
            Binding binding = new Binding();
            binding.Source = "同步視訊";
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnwebcam";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            
            buttonClick = new eBook.Buttons.ClickFunction.ConnectVideoFunction();
            buttonMove = bm;
            state = "ConnectVideo";
            addMouseEvent();
        }
    }
}
