// Replacement for FloatableWindow (System.Windows.Controls, assembly FloatableWindow in XAML), a
// child window that floats over the page at an offset of its own, modal (ShowDialog) or not
// (Show). Kept plain, nothing is drawn: it opens and closes as the program asks, and setting
// DialogResult closes it, Closing first (which may cancel), then Closed. The windows open over the
// page are kept in Opened, as the screen would show them.
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Windows.Controls
{
    public enum ResizeMode
    {
        NoResize,
        CanResize
    }

    public class FloatableWindow : ContentControl
    {
        bool? _dialogResult;

        /// <summary>The windows open now, in the order they were opened.</summary>
        public static readonly List<FloatableWindow> Opened = new List<FloatableWindow>();

        public FloatableWindow()
        {
            ResizeMode = ResizeMode.CanResize;
        }

        public object Title { get; set; }

        /// <summary>Where the window stands over the page, from its left and top.</summary>
        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        public ResizeMode ResizeMode { get; set; }

        public bool IsOpen { get; private set; }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                if (_dialogResult == value)
                    return;
                _dialogResult = value;
                Close();
            }
        }

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public void Show()
        {
            Open();
        }

        /// <summary>Opens the window modally: the page under it takes no input until it closes.</summary>
        public void ShowDialog()
        {
            Open();
        }

        void Open()
        {
            if (IsOpen)
                return;
            IsOpen = true;
            Opened.Add(this);
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            CancelEventArgs e = new CancelEventArgs();
            if (Closing != null)
                Closing(this, e);
            if (e.Cancel)
            {
                _dialogResult = null;
                return;
            }
            IsOpen = false;
            Opened.Remove(this);
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }
}
