/*
 * Gives a rectangle a settable integer position within an ordering.
 */
namespace eBook.Model
{
    public interface ISequencyRectangle
    {
        int RectangleOrderIndex
        {
            get;
            set;
        }

    }
}
