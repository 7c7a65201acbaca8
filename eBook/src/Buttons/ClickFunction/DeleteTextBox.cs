/*
 * Delete button handler that can target one of four kinds of text or note object. Each constructor
 * stores a single target, and click deletes whichever one was set.
 */
using eBook.Model;
using System.Windows.Controls;
using eBook.Model.ObjectV2;
using eBook.Control;




namespace eBook.Buttons.ClickFunction
{
    public class DeleteTextBox : ButtonClick
    {
        TextObjectV2 textObject2;
        TextObjectV3 textObject3;
        TextObjectV3O textObject3O;
        NoteSticky noteSticky;

        public DeleteTextBox(TextObjectV2 textObject)
        {
            this.textObject2 = textObject;
        }
        public DeleteTextBox(TextObjectV3 textObject)
        {
            this.textObject3 = textObject;
        }

        public DeleteTextBox(TextObjectV3O textObject)
        {
            this.textObject3O = textObject;
        }

        public DeleteTextBox(NoteSticky noteSticky)
        {
            this.noteSticky = noteSticky;
        }

        public void click()
        {
            // Fields are checked in this order, and a constructor sets only one of them, so at
            // most one Delete runs; if the object passed in was null, nothing happens.
            if (textObject2 != null)
                textObject2.Delete();
            else if (textObject3 != null)
                textObject3.Delete();
            else if (textObject3O != null)
                textObject3O.Delete();
            else if (noteSticky != null)
                noteSticky.Delete();
        }


    }
}
