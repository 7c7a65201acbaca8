using System;
using System.Windows.Controls;
using eBook.Control.NoteList;
using eBook.Model;

namespace eBook.View
{
    /// <summary>
    /// The window in which the reader picks the notes to show on the book: the note list the
    /// host page hands in (CalvaVo.FeedNoteList) and, first, the reader's own local note. OK
    /// loads the picked notes onto the pages; Cancel closes the window.
    /// </summary>
    public class NoteListeSelectorView
    {
        private FloatableWindow window;
        private NoteListSelector selector;

        public NoteListeSelectorView()
        {
            selector = new NoteListSelector();
            selector.btnOK.Click += OnOK;
            selector.btnCancel.Click += (sender, e) => Close();

            window = new FloatableWindow();
            Grid grid = new Grid();
            grid.Children.Add(selector);
            window.Content = grid;
        }

        /// <summary>
        /// True while the window is open.
        /// </summary>
        public bool Visible
        {
            get { return window.IsOpen; }
        }

        /// <summary>
        /// The notes XML from the host: a root with one Note element per note.
        /// </summary>
        public void SetNoteList(string xmlstr)
        {
            selector.LoadNote(xmlstr);
        }

        public void Show()
        {
            window.Show();
        }

        public void Close()
        {
            window.Close();
        }

        /// <summary>
        /// A note of the list is loaded from its path; the local note row (index 0) brings back
        /// the reader's own saved notes. With nothing picked the window stays open.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            if (selector.SelectedIndex < 0)
                return;

            Note note = selector.SelectedNote;
            if (note != null)
            {
                if (!string.IsNullOrEmpty(note.Path))
                    PlayFunction.CalvaVo.NotesListWindow.LoadNoteXml(note.Path);
            }
            else
            {
                PlayFunction.RestoreProjectContent(PlayFunction.CalvaVo.CurrentProject, null);
            }
            Close();
        }
    }
}
