/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Utility.WhiteboardUndoRedo;
using eBook.Perferences;
using eBook.SpecialPage;

namespace eBook.Control
{
    public class ClassMessageBox
    {
        public ClassMessageBox()
        {
        }
    }
}
