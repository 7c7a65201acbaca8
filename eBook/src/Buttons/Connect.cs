/*
 * Sets up the connect button: it loads its pressed image and attaches the shared behavior to the
 * button. It then uses ConnectFunction as the click action, stores the move handler and state, and
 * registers mouse events last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using eBook.Model;
using eBook.Utility;
using eBook.WebService;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    /// <summary>
    ///     連線
    /// </summary>
    public class Connect : ImageTextButton
    {
        public Connect(ButtonMove bm)
        {
            ImageFileName = "socketConnect";
            setPressImage();
            behavior.Attach(Button);
            buttonClick = new ConnectFunction();
            this.buttonMove = bm;
            this.state = "Connect";
            addMouseEvent();
        }
    }
}
