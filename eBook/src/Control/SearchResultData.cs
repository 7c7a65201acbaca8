/*
 * Holds one search hit, meaning its page number, text, anchor point and page size, using WPF's
 * Point and Size types.
 */
using System.Windows;

namespace eBook.Control
{
    public class SearchResultData
    {
        public int PageNumber { get; set; }
        public string Content { get; set; }
        public Point Anchor { get; set; }
        public Size PageSize { get; set; }
        public override string ToString()
        {
            // Joins all four properties into one line; a null Content shows as empty text.
            return string.Format("PageNumber: {0}, Content: {1}, Anchor: {2}, PageSize: {3}",
                this.PageNumber, this.Content, this.Anchor.ToString(), this.PageSize);
        }
    }
}
