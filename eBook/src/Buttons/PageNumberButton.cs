/*
 * Builds the page number button as a Grid over the "bookmarkbg" image. The Grid holds a white,
 * centred TextBlock showing the current page and a collapsed, centred TextBox, and both are passed
 * to a PageNumber click handler. The TextBlock is also kept in the static ShowPageNumber, so every
 * new instance replaces what other code reaches through that field.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    public class PageNumberButton : ButtonBase
    {
        public static TextBlock ShowPageNumber;
        public PageNumberButton(ButtonMove bm)
        {
            // The project is chosen once, here: the practice project in practice mode, otherwise
            // the presentation project. The first number shown comes from whichever was chosen.
            var project = (Model.PlayFunction.OpMode == OperationMode.Practice) ? CalvaVo.practiceProject : CalvaVo.presentationProject;
            Button = new System.Windows.Controls.Grid();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.PageNumberButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

            this.ImageFileName = "bookmarkbg";
            setUnPressImage();
            ShowPageNumber = new TextBlock();
            ShowPageNumber.Foreground = new SolidColorBrush(Colors.White);  //設定為白色 
            // CurrentSliceIndex is zero-based, so slice 0 shows "1" and slice 4 shows "5".
            ShowPageNumber.Text = (project.CurrentSliceIndex + 1).ToString(); //目前
            ShowPageNumber.VerticalAlignment = VerticalAlignment.Center;  //垂直置中
            ShowPageNumber.HorizontalAlignment = HorizontalAlignment.Center;  //水平置中
            ((Grid)Button).Children.Add(ShowPageNumber);
            
            var TextBox1 = new TextBox();
            TextBox1.Visibility = Visibility.Collapsed;
            TextBox1.VerticalAlignment = VerticalAlignment.Center;  //垂直置中
            TextBox1.HorizontalAlignment = HorizontalAlignment.Center;  //水平置中
            ((Grid)Button).Children.Add(TextBox1);

            base.behavior.Attach(Button);
            buttonClick = new PageNumber(ShowPageNumber ,TextBox1);
            this.buttonMove = bm;
            this.state = "PageNumber";
            addMouseEvent();
            
        }
    }
}
