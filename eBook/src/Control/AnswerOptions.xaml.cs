/*
 * Lets the user toggle any of eight answer areas and submit the chosen set to the hosting web
 * page. Each area's click handler flips its flag in choiceList and swaps the area's background
 * between a selected-state image and transparent. On OK, getSelectedString turns the flags into a
 * comma-separated list of choice numbers, a busy indicator is switched on, and the list is passed
 * to a JavaScript function on the page. Cancel only hides the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
namespace eBook.Control
{
    public partial class AnswerOptions : UserControl
    {
        /// <summary>
        /// One flag per answer area: index 0 belongs to choice1 and index 7 to choice8. A true
        /// entry means that area currently shows the selected image.
        /// </summary>
        bool[] choiceList = new bool[8];
        public AnswerOptions()
        {
            InitializeComponent();
            resetAll();
            // resetAll only paints backgrounds, so all eight flags are set false here as well,
            // keeping every flag in line with a transparent area.
            choiceList[0] = choiceList[1] = choiceList[2] = choiceList[3] = choiceList[4] = choiceList[5] = choiceList[6] = choiceList[7] = false;
            // The control marks its own left-button presses and releases as handled so they stop
            // at this control; the choice areas' release handlers run first, as their events
            // bubble up to the control.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(AnswerOptions_MouseLeftButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(AnswerOptions_MouseLeftButtonUp);
            // Each area gets its own handler, and all eight follow the same toggle pattern on
            // index N-1 of choiceList.
            this.choice1.MouseLeftButtonUp += new MouseButtonEventHandler(choice1_MouseLeftButtonUp);
            this.choice2.MouseLeftButtonUp += new MouseButtonEventHandler(choice2_MouseLeftButtonUp);
            this.choice3.MouseLeftButtonUp += new MouseButtonEventHandler(choice3_MouseLeftButtonUp);
            this.choice4.MouseLeftButtonUp += new MouseButtonEventHandler(choice4_MouseLeftButtonUp);
            this.choice5.MouseLeftButtonUp += new MouseButtonEventHandler(choice5_MouseLeftButtonUp);
            this.choice6.MouseLeftButtonUp += new MouseButtonEventHandler(choice6_MouseLeftButtonUp);
            this.choice7.MouseLeftButtonUp += new MouseButtonEventHandler(choice7_MouseLeftButtonUp);
            this.choice8.MouseLeftButtonUp += new MouseButtonEventHandler(choice8_MouseLeftButtonUp);
        }

        void AnswerOptions_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        void AnswerOptions_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// A second click on the same area undoes the first. The clicked element arrives as sender
        /// and is cast to Grid before it is restyled.
        /// </summary>
        void choice1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[0])
            {
                choiceList[0] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[0] = true;
                 setSelected(sender as Grid);
            }

        }

        void choice2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[1])
            {
                choiceList[1] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[1] = true;
                setSelected(sender as Grid);
            }

        }

        void choice3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[2])
            {
                choiceList[2] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[2] = true;
                setSelected(sender as Grid);
            }
        }

        void choice4_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[3])
            {
                choiceList[3] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[3] = true;
                setSelected(sender as Grid);
            }
        }

        void choice5_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[4])
            {
                choiceList[4] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[4] = true;
                setSelected(sender as Grid);
            }
        }

        void choice6_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[5])
            {
                choiceList[5] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[5] = true;
                setSelected(sender as Grid);
            }
        }

        void choice7_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[6])
            {
                choiceList[6] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[6] = true;
                setSelected(sender as Grid);
            }
        }

        void choice8_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (choiceList[7])
            {
                choiceList[7] = false;
                setUnSelected(sender as Grid);
            }
            else
            {
                choiceList[7] = true;
                setSelected(sender as Grid);
            }
        }

        /// <summary>
        /// Clears the highlight of all eight areas; the choiceList flags are left as they are.
        /// </summary>
        public void resetAll()
        {
            choice1.Background = new SolidColorBrush(Colors.Transparent);
            choice2.Background = new SolidColorBrush(Colors.Transparent);
            choice3.Background = new SolidColorBrush(Colors.Transparent);
            choice4.Background = new SolidColorBrush(Colors.Transparent);
            choice5.Background = new SolidColorBrush(Colors.Transparent);
            choice6.Background = new SolidColorBrush(Colors.Transparent);
            choice7.Background = new SolidColorBrush(Colors.Transparent);
            choice8.Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Builds a new image brush on each call from the selected-state image in the application's
        /// resources. Uniform stretch keeps the image's aspect ratio inside the area.
        /// </summary>
        private void setSelected(Grid choice)
        {
            ImageBrush myBrush = new ImageBrush();
            myBrush.ImageSource = new ImageSourceConverter().ConvertFromString(@"/eBook;component/Images/AnswerOperations/areaSelectedState.png") as ImageSource;
            myBrush.Stretch = Stretch.Uniform;
            choice.Background = myBrush;
        }

        private void setUnSelected(Grid choice)
        {
            choice.Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Lists the 1-based numbers of the selected choices, separated by commas. Example: flags
        /// true at indices 0 and 2 give "1,3," in the loop and "1,3" once the trailing comma is cut
        /// off.
        /// </summary>
        private string getSelectedString()
        {
            string selectedString = string.Empty;
            for(int i = 0; i < choiceList.Length; i++)
            {
                if(choiceList[i])
                    selectedString = selectedString + (i + 1) + ",";
            }
            // With nothing selected the string stays empty, so no trim happens and an empty string
            // is returned.
            if (selectedString.EndsWith(","))
                selectedString = selectedString.Substring(0, selectedString.Length - 1);
            return selectedString;
        }

        /// <summary>
        /// Sends the selection by calling the hosting page's JavaScript function uploadVoteAnswer
        /// with the list string. The busy indicator is turned on first and is not turned off
        /// anywhere in this control.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            string ansSelected = getSelectedString();
            eBook.Model.PlayFunction.CalvaVo.BusyBar.IsBusy = true;
            HtmlPage.Window.Invoke("uploadVoteAnswer", ansSelected);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Selections and highlights are kept, so showing the control again shows the earlier
            // choices.
            this.Visibility = Visibility.Collapsed;
        }
    }
}
