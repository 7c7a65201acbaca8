/*
 * Builds the image-and-text button that cancels a discussion: it loads the "bkbtn-default" image,
 * attaches the shared behavior, wires a DiscussionCancel click action and tags itself with the
 * Discussion popup toolbar state, while its label comes from the localized DiscussionCancelButton
 * string.
 */
using System.Windows.Interactivity;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DiscussionCancelButton : ImageTextButton
    {
        public DiscussionCancelButton(ButtonMove bm)
        {
            ImageFileName = "bkbtn-default";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new DiscussionCancel();
            // state holds "Discussion", the name of PopupToolBarType.Discussion.
            state = PopupToolBarType.Discussion.ToString();
            this.addMouseEvent();
        }

        protected override void SetButtonText()
        {
            TextLabel.Content = GlobalSetting.GetLocalizationString("DiscussionCancelButton");
        }
    }
}
