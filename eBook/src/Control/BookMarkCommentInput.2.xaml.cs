/*
 * Lets the user edit a bookmark's comment text in a small localized panel. OK writes the text
 * back, switches the bookmark to a different image and refreshes it. Both buttons then raise
 * Closing with the bookmark as sender.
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
        string strWriteComment = Localization.WriteComment.ToString();
        /// <summary>
        /// Both buttons read or update this instance, so the caller sees the edits on the same
        /// object.
        /// </summary>
        BookMarkObject bookMark;
        public EventHandler Closing;

        public BookMarkCommentInput(BookMarkObject bookmark)
        {
            InitializeComponent();
            bookMark = bookmark;
            Initial();
            btnOK.Content = Localization.OK.ToString();
            btnCancel.Content = Localization.Cancel.ToString();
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
            // Closing must have a subscriber before either button is clicked, because it is
            // invoked without a null check.
            Closing(bookMark, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Closing(bookMark, EventArgs.Empty);
        }

        public void SetFocus()
        {
            txtComment.Focus();
        }
    }
}
