/*
 * Creates the volume button. A single VolumeControl instance, which is given this button, serves
 * as both the left-click and the right-click handler, so both clicks share its state.
 */
#region 引用
using System.Windows.Controls;
using System.Windows.Media;

using eBook.Control;
using eBook.Utility;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Buttons
{
    /// <summary>
    /// 音控按钮
    /// </summary>
    public class VolumeControlButton : ButtonBase
    {
        public VolumeControlButton(ButtonMove bm) {
            Button = new Image();

            //============语言版本==============
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = Resources.Localization.VolumeControlButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            IsImageChangeable = false;
            IsRightClickable = true;
            ImageFileName = "Voice";
            setImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            VolumeControl volcontrol = new VolumeControl(this);
            buttonClick = volcontrol;
            buttonRightClick = volcontrol;
            buttonMove = bm;
            state = "VolumeControl";
            addMouseEvent();
        }
    }
}
