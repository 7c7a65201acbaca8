/*
 * Builds the book-layout toolbar button: an Image whose tooltip is bound one-way to the localized
 * text, with the shared behavior attached. It also gets an AdjustBookLayout click function, the
 * given ButtonMove and the state string "AdjustBookLayout". Mouse events are added last, after
 * Button, buttonClick, buttonMove and state are all set.
 */
using eBook.Resources;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>
    /// 調整書本版面按鈕
    /// </summary>
    /// <seealso cref="System.Windows.Controls.Image"/>
    public class AdjustBookLayoutButton : ButtonBase
    {
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="bm"></param>
        public AdjustBookLayoutButton(ButtonMove bm)
        {
            this.Button = new System.Windows.Controls.Image();
            Binding buttonToolTip = new Binding();
            buttonToolTip.Source = Localization.AdjustBookLayoutButton;
            buttonToolTip.Mode = BindingMode.OneWay;
            this.Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, buttonToolTip);
            this.setUnPressImage();
            // Uniform scales the icon to fit its space and keeps its aspect ratio.
            this.Button.Stretch = System.Windows.Media.Stretch.Uniform;

            //將滑鼠移動事件，放上定位的耽心
            behavior.Attach(this.Button);



            //決定按下去做的功能 將/Controls/ClickFunction裡的功能載入Button
            this.buttonClick = new eBook.Buttons.ClickFunction.AdjustBookLayout();

            //移動物件
            this.buttonMove = bm;

            //設定按鈕目前狀態
            this.state = "AdjustBookLayout";

            this.addMouseEvent();
        }
    }
}
