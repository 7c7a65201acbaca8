/*
 * Declares two single-method contracts that button behaviors implement: one is run on a left click
 * and the other on a right click.
 */
using System.Windows.Controls;
using eBook.Control;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public interface ButtonClick
    {

        /// <summary>
        /// 按鈕的左鍵事件
        /// </summary>
        void click();
    }

    public interface ButtonRightClick
    {
        /// <summary>
        /// 按鈕的右鍵事件
        /// </summary>
		void Rightclick();
    }
}
