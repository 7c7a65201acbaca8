/*
 * Sets up a toolbar button that uses the "bookmark" image, attaches the shared behavior, takes a
 * BookMark click function and the given ButtonMove, then adds mouse events.
 */
using System.Windows;
using System.Windows.Controls;
namespace eBook.Buttons
{
    /// <summary>
    /// BookMark按鈕類別，當此按鈕被按下時，將開啟BookMarkList顯示
    /// </summary>
    public class BookMarkButton : ImageTextButton
    {
        public BookMarkButton(ButtonMove bm)
        {
            ImageFileName = "bookmark";
            setUnPressImage();


            behavior.Attach(Button);
            buttonClick = new ClickFunction.BookMark();
            buttonMove = bm;

            state = "BookMark";

            addMouseEvent();
        }
    }
}
