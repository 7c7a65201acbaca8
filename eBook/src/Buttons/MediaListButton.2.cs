/*
 * Creates a movable button whose click runs MediaListButtonClick. Its tooltip is bound one-way to
 * Localization.MediaListButton, its image name is "myfavorite" and its state is "MediaList". It
 * takes a ButtonMove and sets IsMoveable to true. addMouseEvent is called last, after the click
 * action, state and ButtonMove are assigned.
 */
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using SLMitsuControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using eBook.Control;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Browser;
using Microsoft.Expression.Media.Effects;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>
    /// 我的最愛
    /// </summary>
    public class MediaListButton : ButtonBase
    {

        public MediaListButton(ButtonMove bm)
        {
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.MediaListButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            ImageFileName = "myfavorite";

            setUnPressImage();
            


            (Button as Image).Stretch = Stretch.Fill;

            // The behavior attaches to the Image in Button, so it can only run after Button is
            // created above.
            this.behavior.Attach(Button);
            this.buttonClick = new MediaListButtonClick();

            //for user to move
            this.IsMoveable = true;

            this.state = "MediaList";

            //for user to move
            this.buttonMove = bm;
            this.addMouseEvent();

        }


    }
}
