/*
 * Image toolbar button with a localized tooltip and the btnPlay icon whose click runs the Play
 * action, with its state set to the enum name of PlayState.Playing.
 */
using System.Windows.Controls;
using eBook.Utility;

namespace eBook.Buttons
{
    public class PlayButton : ButtonBase
    {
        public PlayButton(ButtonMove bm)
        {
            Button = new Image();
            ((Image)Button).SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding { Source = Resources.Localization.PlayButton, Mode = System.Windows.Data.BindingMode.OneWay });

            ImageFileName = "btnPlay";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new eBook.Buttons.ClickFunction.Play();
            buttonMove = bm;

            state = PlayState.Playing.ToString();

            // Mouse events are wired last, after the click action and mover are assigned.
            addMouseEvent();
        }
    }
}
