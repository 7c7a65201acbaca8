namespace eBook.Utility
{
    /// <summary>
    /// The record web service of the host: what the reader did in the book, sent through
    /// eBook.WebService.Web.syncRecord when the book is recorded by the host
    /// (Config.IsRecordByExternal).
    /// </summary>
    public static class RecordService
    {
        public enum RecordBehavior
        {
            InsertPicture,
            InsertVideo,
            InsertGif,
            InsertTextSticky,
            InsertSticky,
            DrawingAndNotes
        }
    }
}
