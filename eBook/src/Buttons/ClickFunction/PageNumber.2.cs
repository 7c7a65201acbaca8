/*
 * Lets the user jump to a page by typing its number. The constructor stores the label and input
 * box in static fields and hooks TextInput. Click swaps the label for the input outside Practice
 * mode, prefilled and focused. Typed text becomes a 0-based slice index. It is checked against the
 * active project's LastSliceIndex and passed to CalvaVo.GoToPage, and any outcome brings the label
 * back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Model;
using eBook.Utility;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 按按扭跳页
    /// </summary>
    public class PageNumber: ButtonClick
    {
        /// <summary>
        /// 显示页码
        /// </summary>
        public static TextBlock Show;

        /// <summary>
        /// 输入页码
        /// </summary>
        public static TextBox Input;

        /// <summary>
        /// 传入Controls
        /// </summary>
        /// <param name="show"></param>
        /// <param name="input"></param>
        public PageNumber(TextBlock show, TextBox input)
        {
            Show = show;
            Input = input;

            // Each new instance replaces the static Show and Input. It adds another handler to
            // whatever box it receives.
            Input.TextInput += Input_TextInput;
        }
          

        /// <summary>
        /// 输入后，页面跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Input_TextInput(object sender, TextCompositionEventArgs e)
        {
            IProject project;

            // Practice mode reads the practice project, and every other mode uses the presentation
            // project.
            OperationMode opMode = PlayFunction.OpMode;
            switch (opMode)
            {
                case OperationMode.Practice:
                    project = CalvaVo.practiceProject;
                    break;
                default:
                    project = CalvaVo.presentationProject;
                    break;
            }

            try
            {
                // For example, typing 5 gives index 4, which is accepted when LastSliceIndex is at
                // least 4. Typing 0 gives -1, which is rejected.
                int value = int.Parse((sender as TextBox).Text) - 1;
                if (value >= 0 && value <= project.LastSliceIndex)
                {
                    // The label shows the 1-based number the user typed, not the 0-based index.
                    Show.Text = (value + 1).ToString();
                    Show.Visibility = Visibility.Visible;
                    Input.Visibility = Visibility.Collapsed;
                    (Application.Current.RootVisual as CalvaVo).GoToPage(value);//跳转
                }
                else
                {
                    Show.Visibility = Visibility.Visible;
                    Input.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
                // Non-numeric or empty text ends up here and simply restores the label without
                // navigating.
                Show.Visibility = Visibility.Visible;
                Input.Visibility = Visibility.Collapsed;
            }
        }
        
        /// <summary>
        /// 代表按了跳页扭后，显示TextBox，隐藏TextBlock
        /// </summary>
        public void click()
        {
            // In Practice mode the click does nothing, so the box never opens.
            if (PlayFunction.OpMode != OperationMode.Practice)
            {
                Input.Text = Show.Text;
                Show.Visibility = Visibility.Collapsed;
                Input.Visibility = Visibility.Visible;
                Input.Focus();
            }
        }
    }
}
