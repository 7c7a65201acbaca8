/*
 * Image button with a localized tooltip whose click runs MediaListButtonClick, drawn stretched
 * with the myfavorite artwork under the MediaList state.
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
    public class MediaListButton : ButtonBase
    {
        public MediaListButton(ButtonMove bm)
            : base()
        {
            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.MediaListButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "myfavorite";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);

            buttonClick = new MediaListButtonClick();
            // Unlike the fixed delete and fill buttons, this one is marked moveable and is given
            // the caller's ButtonMove before addMouseEvent wires up the mouse handling.
            IsMoveable = true;

            state = "MediaList";
            buttonMove = bm;
            addMouseEvent();
        }


    }
}
