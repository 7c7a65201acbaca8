/*
 * Builds the go-to-index-page toolbar button as an Image with a localized tooltip, and its
 * IndexPage click action sends the book to page 1.
 */
namespace eBook.Buttons
{
    public class GoIndexPageButton : ButtonBase
    {
        public GoIndexPageButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = eBook.Resources.Localization.GoIndexPageButton, Mode = System.Windows.Data.BindingMode.OneWay });
            ImageFileName = "IndexPage";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new eBook.Buttons.ClickFunction.IndexPage();
            buttonMove = bm;
            state = "GoIndexPage";
            // Mouse events are hooked up last, once the click action and ButtonMove are in place.
            addMouseEvent();
        }
    }
}
