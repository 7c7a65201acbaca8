/*
 * Contract carrying a single read-write int, RectangleOrderIndex.
 */
namespace eBook.Model
{
    public interface ISequencyRectangle
    {
        int RectangleOrderIndex { get; set; }
    }
}
