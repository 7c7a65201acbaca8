// Stand-in for Silverlight's media element, the SDK's ChildWindow, Label, DataGrid, DataPager,
// Page and file dialogs, the Toolkit's BusyIndicator, ContextMenu and ContextMenuService, and WebBrowser
// (System.Windows.Controls, System.Windows.Navigation). Nothing plays or is shown: a media
// element only keeps its state; a child window opens and closes as the program asks, the open
// ones kept in ChildWindow.Opened for the host to answer; a data grid makes a row for each item
// it shows, kept in DataGrid.Rows for the host to press; a file dialog answers with the file the
// host names as picked (OpenFileDialog.Picked, SaveFileDialog.Picked), else the reader cancelled.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public sealed class MediaElement : FrameworkElement
    {
        MediaElementState _currentState = MediaElementState.Closed;

        public MediaElement()
        {
            AutoPlay = true;
            Volume = 0.5;
            Stretch = Stretch.Uniform;
        }

        public Uri Source { get; set; }

        public bool AutoPlay { get; set; }

        public double Volume { get; set; }

        public bool IsMuted { get; set; }

        public TimeSpan Position { get; set; }

        public Duration NaturalDuration { get; private set; }

        public int NaturalVideoWidth { get; private set; }

        public int NaturalVideoHeight { get; private set; }

        public double DownloadProgress { get; private set; }

        public Stretch Stretch { get; set; }

        public MediaElementState CurrentState
        {
            get { return _currentState; }
        }

        public event RoutedEventHandler MediaOpened;
        public event RoutedEventHandler MediaEnded;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;
        public event RoutedEventHandler CurrentStateChanged;
        public event RoutedEventHandler DownloadProgressChanged;

        public void SetSource(Stream stream)
        {
            SetState(MediaElementState.Opening);
        }

        public void SetSource(MediaStreamSource mediaStreamSource)
        {
            SetState(MediaElementState.Opening);
        }

        public void Play()
        {
            SetState(MediaElementState.Playing);
        }

        public void Pause()
        {
            SetState(MediaElementState.Paused);
        }

        public void Stop()
        {
            Position = TimeSpan.Zero;
            SetState(MediaElementState.Stopped);
        }

        void SetState(MediaElementState state)
        {
            if (_currentState == state)
                return;
            _currentState = state;
            if (CurrentStateChanged != null)
                CurrentStateChanged(this, new RoutedEventArgs());
        }
    }

    /// <summary>The SDK's modal window: Show opens it; Close (or setting DialogResult) raises Closing, then Closed.</summary>
    public class ChildWindow : ContentControl
    {
        bool? _dialogResult;

        /// <summary>The windows open now, in the order they were opened, as the screen would show them.</summary>
        public static readonly List<ChildWindow> Opened = new List<ChildWindow>();

        public ChildWindow()
        {
            HasCloseButton = true;
            OverlayOpacity = 1.0;
        }

        public object Title { get; set; }

        public bool HasCloseButton { get; set; }

        public Brush OverlayBrush { get; set; }

        public double OverlayOpacity { get; set; }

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

        public event EventHandler Closed;

        public event EventHandler<CancelEventArgs> Closing;

        public void Show()
        {
            if (IsOpen)
                return;
            IsOpen = true;
            Opened.Add(this);
            OnOpened();
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            CancelEventArgs e = new CancelEventArgs();
            OnClosing(e);
            if (e.Cancel)
            {
                _dialogResult = null;
                return;
            }
            IsOpen = false;
            Opened.Remove(this);
            OnClosed(EventArgs.Empty);
        }

        protected virtual void OnOpened()
        {
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            if (Closing != null)
                Closing(this, e);
        }

        protected virtual void OnClosed(EventArgs e)
        {
            if (Closed != null)
                Closed(this, e);
        }
    }

    /// <summary>The SDK's Label.</summary>
    public class Label : ContentControl
    {
        public void Refresh()
        {
        }
    }

    public sealed class DataGridRow : Control
    {
    }

    public class DataGridRowEventArgs : EventArgs
    {
        public DataGridRowEventArgs(DataGridRow dataGridRow)
        {
            Row = dataGridRow;
        }

        public DataGridRow Row { get; private set; }
    }

    public abstract class DataGridColumn : DependencyObject
    {
        public object Header { get; set; }

        public Visibility Visibility { get; set; }
    }

    public class DataGridTextColumn : DataGridColumn
    {
        public System.Windows.Data.Binding Binding { get; set; }
    }

    /// <summary>The SDK's DataGrid: setting the items makes a row for each item shown (a paged
    /// view's current page), the item its DataContext, and raises LoadingRow for each; nothing is drawn.</summary>
    public class DataGrid : Control
    {
        readonly List<DataGridColumn> _columns = new List<DataGridColumn>();
        readonly List<DataGridRow> _rows = new List<DataGridRow>();
        IEnumerable _itemsSource;

        /// <summary>The rows made for the items shown, in their order, for the host to press.</summary>
        public IList<DataGridRow> Rows
        {
            get { return _rows; }
        }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                _rows.Clear();
                if (value == null)
                    return;
                foreach (object item in value)
                {
                    DataGridRow row = new DataGridRow();
                    row.DataContext = item;
                    _rows.Add(row);
                    if (LoadingRow != null)
                        LoadingRow(this, new DataGridRowEventArgs(row));
                }
            }
        }

        public object SelectedItem { get; set; }

        public int SelectedIndex { get; set; }

        public IList<DataGridColumn> Columns
        {
            get { return _columns; }
        }

        public bool IsReadOnly { get; set; }

        public bool AutoGenerateColumns { get; set; }

        public event EventHandler<DataGridRowEventArgs> LoadingRow;

        public event SelectionChangedEventHandler SelectionChanged;
    }

    /// <summary>The SDK's DataPager over a paged view.</summary>
    public class DataPager : Control
    {
        public IEnumerable Source { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>The Toolkit's BusyIndicator.</summary>
    public class BusyIndicator : ContentControl
    {
        public bool IsBusy { get; set; }
    }

    /// <summary>The Toolkit's ContextMenu: it opens and closes as the program asks.</summary>
    public class ContextMenu : ItemsControl
    {
        public bool IsOpen { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        public event RoutedEventHandler Closed;
    }

    /// <summary>The Toolkit's ContextMenuService: the context menu set on an element.</summary>
    public static class ContextMenuService
    {
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(ContextMenu), typeof(ContextMenuService), null);

        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }
    }

    /// <summary>The out-of-browser HTML host; nothing is browsed here.</summary>
    public sealed class WebBrowser : FrameworkElement
    {
        public Uri Source { get; private set; }

        public void Navigate(Uri uri)
        {
            Source = uri;
        }
    }

    /// <summary>The SDK's navigation page.</summary>
    public class Page : UserControl
    {
        public string Title { get; set; }

        protected virtual void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }
    }

    /// <summary>The reader's pick stands in the host's Picked: ShowDialog answers true with the first file named there, else false (cancelled) and File stays null.</summary>
    public sealed class OpenFileDialog
    {
        /// <summary>The files the reader picks in the dialogs to come, one a dialog, as the host names them.</summary>
        public static readonly Queue<string> Picked = new Queue<string>();

        public string Filter { get; set; }

        public int FilterIndex { get; set; }

        public bool Multiselect { get; set; }

        public FileInfo File { get; private set; }

        public IEnumerable<FileInfo> Files
        {
            get { return File == null ? new FileInfo[0] : new[] { File }; }
        }

        public bool? ShowDialog()
        {
            if (Picked.Count == 0)
                return false;
            File = new FileInfo(Picked.Dequeue());
            return true;
        }
    }

    /// <summary>The reader's pick stands in the host's Picked: ShowDialog answers true with the first file named there, else false (cancelled); OpenFile creates that file.</summary>
    public sealed class SaveFileDialog
    {
        string _file;

        /// <summary>The files the reader names to save to in the dialogs to come, one a dialog, as the host names them.</summary>
        public static readonly Queue<string> Picked = new Queue<string>();

        public string Filter { get; set; }

        public int FilterIndex { get; set; }

        public string DefaultExt { get; set; }

        public bool? ShowDialog()
        {
            if (Picked.Count == 0)
                return false;
            _file = Picked.Dequeue();
            return true;
        }

        public Stream OpenFile()
        {
            if (_file == null)
                throw new InvalidOperationException("No file was chosen.");
            return File.Create(_file);
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }
    }
}
