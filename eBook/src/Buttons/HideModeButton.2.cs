/*
 * Builds the button that hides the tool bar: an Image with a one-way localized tooltip and the
 * "HideToolBar" icon, with the shared behavior attached. It also gets a ToolBarHideMode click
 * function and the given ButtonMove. Creating it also resets the shared tool-hide mode, and mouse
 * events are added last.
 */
using System.Windows.Data;
using eBook.Resources;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons
{
    public class HideModeButton : ButtonBase
    {
        public HideModeButton(ButtonMove bm)
        {
            this.Button = new System.Windows.Controls.Image();
            Binding buttonToolTip = new Binding();
            buttonToolTip.Source = Localization.HideModeButton;
            buttonToolTip.Mode = BindingMode.OneWay;
            this.Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, buttonToolTip);
            this.ImageFileName = "HideToolBar";
            this.setUnPressImage();
            this.Button.Stretch = System.Windows.Media.Stretch.Uniform;

            //將滑鼠移動事件，放上定位的耽心
            behavior.Attach(this.Button);
            
            //決定按下去做的功能 將/Controls/ClickFunction裡的功能載入Button
            this.buttonClick = new eBook.Buttons.ClickFunction.ToolBarHideMode();

            //移動物件
            this.buttonMove = bm;

            // Each new instance resets the shared mode to Show, while its own state string is
            // "Hide".
            PlayFunction.toolHideMode = ToolHideMode.Show;

            //設定按鈕目前狀態
            this.state = ToolHideMode.Hide.ToString();

            this.addMouseEvent();
        }
    }
}
