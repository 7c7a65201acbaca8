/*
 * Shared enums: the host a Silverlight app runs in, open and closed states for the tool box and
 * text tool box, hide or show, background or foreground volume target, plus a record pairing a
 * whiteboard object with a slice index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Utility;
using System.Windows.Threading;

namespace eBook.Utility
{
    public enum SilverlightExecutingMode
    {
        OutOfBrowser,
        Ie,
        Chrome,
        FireFox,
        Opera,
        Safari,
        Other
    }

    /// <summary>
    /// Defines the tool box state
    /// </summary>
    public enum ToolBox
    {
        ToolBoxOpen,
        ToolBoxClose
    }

    /// <summary>
    /// Defines the text tool box state
    /// </summary>
    public enum TextToolBoxState
    {
        TextToolBoxOpen,
        TextToolBoxClose
    }

    public enum ToolHideMode
    {
        Hide,
        Show
    }
    public enum VolumeControlTarget
    {
        Background,
        Foreground
    }



    /// <summary>
    /// Assigning this struct copies both fields, but WhiteboardObject is a reference, so a copy
    /// still shares the same object.
    /// </summary>
    public struct WhiteboardObjectRecordList
    {
        public int SliceIndex;

        public eBook.Model.WhiteboardObjectBase WhiteboardObject;

    }
}
