/*
 * Hides one note-like element when its button is clicked. Each constructor stores exactly one
 * target: a TextObjectV3, a TextObjectV3O or a NoteSticky. click then collapses whichever of these
 * is non-null.
 */
#region 引用
using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using ImageTools;
using ImageTools.IO.Png;
using Microsoft.Expression.Interactivity;
using Microsoft.Expression.Interactivity.Core;
using eBook.WebService;
using eBook.Sync;
using eBook.Control;

using eBook.Utility;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using eBook.Model.ObjectV2;
#endregion
    
namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 隐藏TextBox
    /// </summary>
    public class HideTextBox : ButtonClick
    {
        private Model.TextObjectV2 textObject2;
        private Model.ObjectV2.TextObjectV3 textObject3;
        private Model.TextObjectV3O textObject3o;
        private Model.NoteSticky noteSticky;
        public HideTextBox(Model.ObjectV2.TextObjectV3 textObject)
        {
            this.textObject3 = textObject;
        }
        public HideTextBox(Model.TextObjectV3O textObject)
        {
            this.textObject3o = textObject;
        }
        public HideTextBox(Model.NoteSticky noteSticky)
        {
            this.noteSticky = noteSticky;
        }

        /// <summary>
        /// Checks the targets in a fixed order and collapses the first non-null one. Collapsed
        /// takes the element out of layout as well as out of view. If the constructor was given
        /// null, no field is set and the click does nothing.
        /// </summary>
        public void click()
        {
            if (this.textObject3 != null)
                this.textObject3.Visibility = Visibility.Collapsed;
            else if (this.textObject3o != null)
                this.textObject3o.Visibility = Visibility.Collapsed;
            else if (this.noteSticky != null)
                this.noteSticky.Visibility = Visibility.Collapsed;
        }
    }
}
