/*
 * Where the Silverlight app runs: out of browser, in a named browser, or Other.
 */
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
}
