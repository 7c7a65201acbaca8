/*
 * Declared in eBook.Model, so it shadows System.ICloneable there; Clone returns
 * WhiteboardObjectBase.
 */
using System.Windows;

namespace eBook.Model
{
    public interface ICloneable
    {
        WhiteboardObjectBase Clone();
    }
}
