/*
 * Builds the single-page toolbar button: an Image with a one-way localized tooltip and the
 * "btnSingle" icon, with the shared behavior attached. It also gets a SinglePage click function
 * and the given ButtonMove. Its state is the name of OperationMode.Presentation, and mouse events
 * are added once all of these are set.
 */
using eBook.Resources;
using eBook.Utility;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>
    /// 單頁換頁按鈕 - 換頁防線在這裡
    /// </summary>
    /// <seealso cref="System.Windows.Controls.Image"/>
    public class SinglePageButton : ButtonBase
    {
        public SinglePageButton(ButtonMove bm)
        {
            this.Button = new System.Windows.Controls.Image();
            Binding buttonToolTip = new Binding();
            buttonToolTip.Source = Localization.SinglePageButton;
            buttonToolTip.Mode = BindingMode.OneWay;
            this.Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, buttonToolTip);

            this.ImageFileName = "btnSingle";
            this.setUnPressImage();
            // Uniform scales the icon to fit its space without distorting its aspect ratio.
            this.Button.Stretch = System.Windows.Media.Stretch.Uniform;

            //將滑鼠移動事件，放上定位的耽心
            behavior.Attach(this.Button); 

            //決定按下去做的功能 將/Controls/ClickFunction裡的功能載入Button
            this.buttonClick = new eBook.Buttons.ClickFunction.SinglePage();

            //移動物件
            this.buttonMove = bm;

            //設定按鈕目前狀態 (Presentation, WritingMode, ...).
            this.state = OperationMode.Presentation.ToString();

            this.addMouseEvent();
        }
    }
}
