/*
 * Pairs a Rect-based lookup returning WhiteboardObjectBase with a selected-style toggle.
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
