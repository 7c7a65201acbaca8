using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;
using eBook.Newpaper;
using eBook.Resources;

namespace eBook.Model
{
    /// <summary>
    /// This interface indicates whether the specific object is cloneable or not.
    /// </summary>
    /// <remarks>
    /// The object of WhiteboardObjectBase class should implemete this interface if it is cloneable.
    /// </remarks>
    public interface ICloneable
    {
        /// <summary>
        /// Clone the object.
        /// </summary>
        /// <returns>
        /// The WhiteboardObjectBase object cloned from the original object.
        /// </returns>
        /// <remarks>
        /// Invoke this method to clone a new object as the type of WhiteboardObjectBase from original one.
        /// </remarks>
        WhiteboardObjectBase Clone();
    }

}
