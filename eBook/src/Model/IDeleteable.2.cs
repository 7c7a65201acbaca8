/*
 * Lets an object return a whiteboard object for a rectangle and toggle its selected styling.
 */
using System.Windows;


namespace eBook.Model
{
    public interface IDeleteable
    {
        WhiteboardObjectBase GetUnion(Rect r);
        void SwitchSelectedStyle(bool isSelected);
    }
}
