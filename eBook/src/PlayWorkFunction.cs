using eBook.Utility;

namespace eBook
{
    /// <summary>
    /// The book commands the reading screen sends when it turns the book itself.
    /// </summary>
    public static class PlayWorkFunction
    {
        public static class BookCommandType
        {
            /// <summary>
            /// A turn to another page: reported as a go-to the slice index.
            /// </summary>
            public const int PageTurn = (int)PageAction.GoTo;
        }
    }
}
