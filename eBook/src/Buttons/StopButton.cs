/*
 * Builds the stop toolbar button with the btnStop image, a one-way localized tooltip and a Stop
 * click action. Its state key is the name of PlayState.Stopped, which ties the button to the
 * stopped playback state.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class StopButton : ButtonBase
    {
        public StopButton(ButtonMove bm)
        {

            #region 按鈕設定
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.StopButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty,b);
            ImageFileName = "btnStop";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Fill;
            behavior.Attach(Button);
            #endregion
            buttonClick = new Stop();   //為指向Stop的Function指標
            buttonMove = bm;

            state = PlayState.Stopped.ToString();
            addMouseEvent();
        }
    }
}
