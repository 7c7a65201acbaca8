/*
 * Lets the reader type a page number to jump to. click swaps the TextBlock for a TextBox seeded
 * with the shown number; typing parses it as a one-based page and either navigates or swaps back.
 * Both controls are static fields, so every instance uses the controls from the most recently
 * constructed one.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class PageNumber : ButtonClickBase
    {
        public static TextBlock Show;
        public static TextBox Input;

        public PageNumber(TextBlock show, TextBox input)
        {
            Show = show;
            Input = input;
            Input.TextInput += Input_TextInput;
        }

        private void Input_TextInput(object sender, TextCompositionEventArgs e)
        {
            base.click();
            IProject p = null;
            if (PlayFunction.OpMode == OperationMode.Practice)
                p = CalvaVo.practiceProject;
            else
                p = CalvaVo.presentationProject;

            try
            {
                // Text "5" gives num 4. The page is taken only if 0 <= num <= LastSliceIndex and
                // the slice is reported available; otherwise the box closes without navigating.
                int num = int.Parse((sender as TextBox).Text) - 1;
                bool available = PlayFunction.CalvaVo.IsThisSliceAvaliable(p, num);
                if (num < 0 || num > p.LastSliceIndex || !available)
                {
                    Show.Visibility = System.Windows.Visibility.Visible;
                    Input.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Show.Text = (num + 1).ToString();
                    Show.Visibility = System.Windows.Visibility.Visible;
                    Input.Visibility = System.Windows.Visibility.Collapsed;
                    PlayFunction.CalvaVo.GoToPage(num);

                }
            }
            catch (Exception)
            {
                // Empty or non-numeric text makes int.Parse throw, and the box closes just as for
                // an out-of-range number.
                Show.Visibility = System.Windows.Visibility.Visible;
                Input.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        public override void click()
        {
            // In practice mode the editor never opens.
            if (PlayFunction.OpMode != OperationMode.Practice)
            {
                Input.Text = Show.Text;
                Show.Visibility = System.Windows.Visibility.Collapsed;
                Input.Visibility = System.Windows.Visibility.Visible;
                Input.Focus();
            }
        }
    }
}
