/*
 * Builds a toolbar image button with a localized one-way tooltip, the btnintro image loaded by
 * setUnPressImage from the inherited image folder, and ShowIntro as its click action. It keeps the
 * ButtonMove passed in as buttonMove, and addMouseEvent is called last, after the click action,
 * mover and state are set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Resources;

using eBook.Control;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;



namespace eBook.Buttons
{
    public class ShowIntroButton : ButtonBase
    {

        public ShowIntroButton(ButtonMove bm)
        {
            Button = new Image();

            Binding tbindCmbBorderStyle = new Binding();
            tbindCmbBorderStyle.Source = eBook.Resources.Localization.ShowIntroButton;
            tbindCmbBorderStyle.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, tbindCmbBorderStyle);

            ImageFileName = "btnintro";
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Fill;
            behavior.Attach(Button);
            buttonClick = new ShowIntro();
            buttonMove = bm;

            state = "ShowIntro";

            addMouseEvent();

         
        }

     
    }
}
