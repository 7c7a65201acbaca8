/*
 * Builds a bookmark toolbar button as an Image whose tooltip is bound to a localized string, with
 * a BookMark click action and the given ButtonMove.
 */
namespace eBook.Buttons
{
    public class BookMarkButton : ButtonBase
    {
        public BookMarkButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = eBook.Resources.Localization.BookMarkButton, Mode = System.Windows.Data.BindingMode.OneWay });
            ImageFileName = "bookmark";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new eBook.Buttons.ClickFunction.BookMark();
            buttonMove = bm;
            state = "BookMark";
            // Mouse events are hooked up last, after the click action and ButtonMove have been
            // assigned.
            addMouseEvent();
        }
    }
}
