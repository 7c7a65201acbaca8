/*
 * Builds the page-number button: a Grid showing the "bookmarkbg" image, a white centred TextBlock
 * with the current page as a 1-based number, and a hidden TextBox. Both text controls are handed
 * to the PageNumber click action, and the TextBlock is also published through the static
 * ShowPageNumber.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons.ClickFunction;
using eBook.Buttons;
using eBook.Resources;
using eBook.Model;
using eBook.Utility;


namespace eBook.Buttons
{
    public class PageNumberButton : ButtonBase
    {
        /// <summary>
        /// Static, so each newly built PageNumberButton replaces the TextBlock reachable here with
        /// its own.
        /// </summary>
        public static TextBlock ShowPageNumber;

        public PageNumberButton(ButtonMove bm)
        {
            // Picks the same project as the current mode; its CurrentSliceIndex is 0-based, so
            // index 0 is shown as "1".
            IProject p = (PlayFunction.OpMode == OperationMode.Practice) ? CalvaVo.practiceProject : CalvaVo.presentationProject;

            Button = new Grid();
            Binding binding = new Binding
            {
                Source = Localization.PageNumberButton,
                Mode = BindingMode.OneWay
            };

            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            ImageFileName = "bookmarkbg";
            setUnPressImage();
            ShowPageNumber = new TextBlock();
            ShowPageNumber.Foreground = new SolidColorBrush(Colors.White);
            ShowPageNumber.Text = (p.CurrentSliceIndex + 1).ToString();
            ShowPageNumber.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            ShowPageNumber.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            ((Grid)Button).Children.Add(ShowPageNumber);

            // Starts collapsed and is kept in no field here; it is reachable only through the
            // Grid's children or the PageNumber action.
            TextBox BookmarkTB = new TextBox();
            BookmarkTB.Visibility = Visibility.Collapsed;
            BookmarkTB.SetValue(TextBox.VerticalAlignmentProperty, VerticalAlignment.Center);
            BookmarkTB.SetValue(TextBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            ((Grid)Button).Children.Add(BookmarkTB);


            this.behavior.Attach(Button);
            buttonClick = new PageNumber(ShowPageNumber, BookmarkTB);
            buttonMove = bm;
            state = "PageNumber";
            addMouseEvent();


        }
    }
}
