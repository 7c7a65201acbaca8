/*
 * Two-state flag for whether the text toolbox is open or closed.
 */
namespace eBook.Utility
{
    public enum TextToolBoxState
    {
        TextToolBoxOpen,
        TextToolBoxClose
    }
}
