/*
 * Builds the discussion toolbar button with the btnDiscussion image, a Discussion click action and
 * the name of the Discussion popup toolbar type as its state key.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DiscussionButton : ImageTextButton
    {
        public DiscussionButton(ButtonMove bm)
        {
            #region 按鈕設定
            ImageFileName = "btnDiscussion";
            setUnPressImage();
            
            behavior.Attach(Button);
            #endregion

            buttonMove = bm;

            buttonClick = new Discussion();
            state = PopupToolBarType.Discussion.ToString();
            addMouseEvent();
        }
        /// <summary>
        /// The caption depends on the user's role: teachers see the localized "Discuss" string, and
        /// every other role sees "Discussion".
        /// </summary>
        protected override void SetButtonText()
        {
            //設定按鈕下的文字

            if (GlobalSetting.UserRole == Utility.Enums.UserRole.Teacher)
            {
                TextLabel.Content = GlobalSetting.GetLocalizationString("Discuss");
            }else
                TextLabel.Content = GlobalSetting.GetLocalizationString("Discussion");
            
        }
    }
}
