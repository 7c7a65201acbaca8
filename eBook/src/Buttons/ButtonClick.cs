/*
 * Contracts that button classes call to run their left-click and right-click actions.
 */
using eBook.Model;

namespace eBook.Buttons
{
    public interface ButtonClick
    {
        void click();
    }
    public interface ButtonRightClick
    {
        void Rightclick();
    }
}
