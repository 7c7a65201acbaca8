/*
 * Two-button start/stop strip for an exam. button1 calls PlayFunction.CalvaVo.startExam and swaps
 * to button2. button2 ends the current page's exam, brings back button1 and collapses
 * SyncExamButtonGrid2.
 */
using System;
using eBook.Model;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace eBook.Control
{
    public partial class StudentExamBoard : UserControl
    {
        public StudentExamBoard()
        {
            InitializeComponent();
            button1.MouseLeftButtonUp += new MouseButtonEventHandler(button1_MouseLeftButtonUp);
            button2.MouseLeftButtonUp += new MouseButtonEventHandler(button2_MouseLeftButtonUp);
        }

        private void button2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any exception from endThisPageExam is shown in full, and the buttons are still reset
            // afterwards.
            try
            {
                PlayFunction.CalvaVo.endThisPageExam();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            button1.Visibility = Visibility.Visible;
            button2.Visibility = Visibility.Collapsed;
            PlayFunction.CalvaVo.SyncExamButtonGrid2.Visibility = Visibility.Collapsed;
        }

        private void button1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            startExam();
        }

        /// <summary>
        /// Being public, it can be called from outside this control and gives the same start and
        /// button swap as a button1 click.
        /// </summary>
        public void startExam()
        {
            PlayFunction.CalvaVo.startExam();
            button1.Visibility = Visibility.Collapsed;
            button2.Visibility = Visibility.Visible;
        }
    }
}
