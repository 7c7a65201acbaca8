/*
 * Toggles the visible border of one text element's rtf box by flipping its BorderBrush opacity
 * between 0 and 1, then marks the project dirty so the change counts as unsaved. Each constructor
 * stores one of four element kinds. click checks the fields in a fixed order and acts on the first
 * non-null one, so only the element given at construction is touched.
 */
using System.Windows.Ink;
using eBook.Model;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
    public class TextBoxBorder : ButtonClick
    {
        /// <summary>
        /// Exactly one of these four fields is set, by whichever constructor was used, and the
        /// other three stay null.
        /// </summary>
        private TextObjectV2 textObject2;
        private Model.ObjectV2.TextObjectV3 textObject3;
        private TextObjectV3O textObject3o;
        private NoteSticky noteSticky;

        public TextBoxBorder(TextObjectV2 textObject)
        {
            this.textObject2 = textObject;
        }

        public TextBoxBorder(Model.ObjectV2.TextObjectV3 textObject)
        {
            this.textObject3 = textObject;
        }

        public TextBoxBorder(TextObjectV3O textObject)
        {
            this.textObject3o = textObject;
        }

        public TextBoxBorder(NoteSticky noteSticky)
        {
            this.noteSticky = noteSticky;
        }

        public void click()
        {
            if (textObject2 != null)
            {
                // Only an opacity of exactly 0 counts as hidden; any other value, for example 0.5,
                // is treated as shown and is set to 0.
                if (textObject2.rtf.BorderBrush.Opacity == 0)
                {
                    textObject2.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
                else
                {
                    textObject2.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
            }
            else if (textObject3 != null)
            {
                if (textObject3.rtf.BorderBrush.Opacity == 0)
                {
                    textObject3.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
                else
                {
                    textObject3.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
            }
            else if (textObject3o != null)
            {
                if (textObject3o.rtf.BorderBrush.Opacity == 0)
                {
                    textObject3o.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
                else
                {
                    textObject3o.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
            }
            else if (noteSticky != null)
            {
                // This is the same toggle, applied to a sticky note's rtf box.
                if (noteSticky.rtf.BorderBrush.Opacity == 0)
                {
                    noteSticky.rtf.BorderBrush.Opacity = 1;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
                else
                {
                    noteSticky.rtf.BorderBrush.Opacity = 0;
                    (PlayFunction.PlayController.Project as eBook.Model.DefaultProject).IsDirty = true;
                }
            }
        }
    }
}
