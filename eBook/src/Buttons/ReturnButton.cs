/*
 * Creates the return-to-library button on top of ImageTextButton: it loads the button's picture
 * and wires up a ReturnFunction click handler.
 */
#region 引用
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using eBook.Control;
using eBook.Utility;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Buttons
{
    //返回图书馆按钮
    public class ReturnButton : ImageTextButton
    {
        public ReturnButton(ButtonMove bm) {
            // Tries the loose file Images/bkbtn-meet.png first. When ImageLoader returns null, it
            // falls back to a resource packed in the eBook assembly, named after
            // Config.ButtonGroup, or "meet" when that is null or empty. For example, ButtonGroup
            // "x" gives /eBook;component/Images/bkbtn-x.png.
            BitmapImage uribmp = ImageLoader.LoadImage(@"Images/" + "bkbtn-meet.png");
            if (uribmp != null)
            {
                Image.Source = uribmp;
            }
            else
            {
                string url = @"/eBook;component/Images/" + "bkbtn-{0}.png";
                string name = string.IsNullOrEmpty(Config.ButtonGroup) ? "meet" : Config.ButtonGroup;
                var filename = string.Format(url, name); 
                BitmapImage statebmp = new BitmapImage();
                statebmp = new BitmapImage(new System.Uri(filename, System.UriKind.Relative));
                Image.Source = statebmp;
            }

            behavior.Attach(Button);
            buttonClick = new ReturnFunction();
            state = "Return";
            buttonMove = bm;
            isMoveable = false;
            addMouseEvent();
        }
    }
}
