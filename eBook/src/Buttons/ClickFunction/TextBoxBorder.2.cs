/*
 * Toggles one text object's border between hidden and fully shown by switching its rich-text
 * border brush opacity between 0 and 1, then marks the current project as changed so the edit
 * counts as unsaved.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class TextBoxBorder : ButtonClick
    {
        /// <summary>
        /// Each constructor sets only one of these two, and click tests textObject2 first.
        /// </summary>
        private TextObjectV2 textObject2;
        private TextObjectV3 textObject3;

        public TextBoxBorder(TextObjectV2 textObject)
        {
            textObject2 = textObject;
        }

        public TextBoxBorder(TextObjectV3 textObject)
        {
            textObject3 = textObject;
        }

        public void click()
        {
            if(textObject2 != null)
            {
                // Only an opacity of exactly 0 counts as hidden; any other value, such as 0.5, is
                // treated as shown and turned to 0.
                if (textObject2.rtf.BorderBrush.Opacity == 0)
                {
                    textObject2.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
                else
                {
                    textObject2.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
            else if (textObject3 != null)
            {
                // The same toggle for the V3 object, reached only when no V2 object was given.
                if (textObject3.rtf.BorderBrush.Opacity == 0)
                {
                    textObject3.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
                else
                {
                    textObject3.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                }
            }
        }
    }
}
