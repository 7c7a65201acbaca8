/*
 * Image button with a localized tooltip that runs the ShowClue click handler, drawn unpressed and
 * stretched with the showclue artwork.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ShowClueButton : ButtonBase
    {
        public ShowClueButton(ButtonMove bm)
            : base()
        {
            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.ShowClueButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "showclue";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);

            buttonClick = new ShowClue();

            // The caller's ButtonMove is stored before addMouseEvent, the final setup step.
            buttonMove = bm;

            state = "ShowClue";
            addMouseEvent();
        }


    }
}
