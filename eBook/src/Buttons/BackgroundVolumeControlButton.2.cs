/*
 * Builds the background-music volume button: an Image with a one-way localized tooltip and a fixed
 * "BgMusic" icon, with the shared behavior attached. It also gets a BackgroundVolumeControl click
 * function that receives this button, the given ButtonMove and the state "BackgroundVolume". Mouse
 * events are added last, once everything else is set.
 */
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using System.Windows.Data;
namespace eBook.Buttons
{
    /// <summary>
    /// 背景音樂控制按鈕
    /// </summary>
    public class BackgroundVolumeControlButton : ButtonBase
    {
        public BackgroundVolumeControlButton(ButtonMove bm)
        {
            //代表這個用的是自己的圖形不會去套用PageButton的圖形規則
            //調整成聲音大小的說明
            this.Button = new System.Windows.Controls.Image();
            Binding buttonToolTip = new Binding();
            buttonToolTip.Source = Localization.BackgroundVolumeControlButton;
            buttonToolTip.Mode = BindingMode.OneWay;
            this.Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, buttonToolTip);

            // This is cleared before ImageFileName and setImage, so the flag is already false when
            // the icon is first loaded.
            IsImageChangeable = false;

            this.ImageFileName = "BgMusic";
            this.setImage();
            this.Button.Stretch = System.Windows.Media.Stretch.Uniform;

            //將滑鼠移動事件，放上定位的耽心
            behavior.Attach(this.Button);

            //決定按下去做的功能 將/Controls/ClickFunction裡的功能載入Button
            this.buttonClick = new BackgroundVolumeControl(this);



            //移動物件
            this.buttonMove = bm;

            //設定按鈕目前狀態 (Presentation, WritingMode, ...).
            this.state = "BackgroundVolume";

            this.addMouseEvent();
        }
    }
}
