/*
 * Edits a bookmark's comment. The dialog loads the current comment; on OK it writes the text back
 * and switches the bookmark to its second image, and then it raises Closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Resources;

namespace eBook.Control
{
    public partial class BookMarkCommentInput : UserControl
    {
        /// <summary>
        /// Raised with the bookmark as sender on both OK and Cancel, so a listener always receives
        /// the same bookmark, whether or not it was changed.
        /// </summary>
        public EventHandler Closing;
        string strWriteComment = eBook.Resources.Localization.WriteComment.ToString();
        private BookMarkObject bookMark;

        public BookMarkCommentInput(BookMarkObject bookmark)
        {
            InitializeComponent();
            bookMark = bookmark;
            Initial();
            btnOK.Content = eBook.Resources.Localization.OK.ToString();
            btnCancel.Content = eBook.Resources.Localization.Cancel.ToString();
            txtWriteComment.Text = strWriteComment;
        }

        private void Initial()
        {
            txtComment.Text = bookMark.Comment;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bookMark.Comment = txtComment.Text;
            bookMark.BookmarkImagePath = "/eBook;component/Images/bookmark2.png";
            bookMark.ReplaceBookmarkImage();
            Closing(bookMark, EventArgs.Empty);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves the bookmark's comment and image untouched.
            Closing(bookMark, EventArgs.Empty);
        }

        public void SetFocus()
        {
            txtComment.Focus();
        }
    }
}
