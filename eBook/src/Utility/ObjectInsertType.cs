/*
 * Kinds of object that can be inserted, with None for no insertion.
 */
namespace eBook.Utility
{
    public enum ObjectInsertType
    {
        Picture,
        Video,
        Gif,
        Sticky,
        Attachment,
        None
    }
}
