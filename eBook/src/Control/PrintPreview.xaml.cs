/*
 * Lists each procedure slice of a project as a row with a thumbnail and a checkbox so pages can be
 * picked for printing. Rows can be ticked one at a time, all at once through PrintAll, or as a
 * range by ticking two boxes while Shift is held. OK or Cancel closes the dialog with a result,
 * after which CheckedPage counts the ticked rows and repeated GetPrintImageSlice calls return
 * their indices in order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using eBook.Resources;
using GifImageLib;
using System.Windows.Resources;
using System.ServiceModel;
using Microsoft.Expression.Media.Effects;
using eBook.Model;
using eBook.Buttons;
namespace eBook.Control
{
    public partial class PrintPreview : ChildWindow
    {
        /// <summary>
        /// Cursor for GetPrintImageSlice: the list index it returned last, or -1 before its first
        /// call.
        /// </summary>
        private int printedPage;
        private int itemW;
        private int itemH;
        private bool isSelectedAll = false;
        private bool isShiftDown = false;
        /// <summary>
        /// These hold the 1-based Tags of the first and second box ticked during one Shift press,
        /// with -1 meaning not yet recorded; releasing Shift clears both.
        /// </summary>
        private int firstDown = -1;
        private int endDown = -1;
        /// <summary>
        /// Each row is sized to w by h, plus 80 extra width.
        /// </summary>
        public PrintPreview(int w, int h)
        {
            itemW = w;
            itemH = h;
            InitializeComponent();
            this.printedPage = -1;
            PrintAll.Content = Localization.SelectAll.ToString();
            OKButton.Content = Localization.Print.ToString();
            CancelButton.Content = Localization.Cancel.ToString();
            this.Title = Localization.PrintPreview.ToString();
            this.KeyDown += new KeyEventHandler(PrintPreview_KeyDown);
            this.KeyUp += new KeyEventHandler(PrintPreview_KeyUp);
            PageListBox.SelectionChanged += new SelectionChangedEventHandler(PageListBox_SelectionChanged);
        }

        void PageListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        void PrintPreview_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Shift:
                    firstDown = -1;
                    endDown = -1;
                    isShiftDown = false;
                    break;
            }
        }

        void PrintPreview_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Shift:
                    isShiftDown = true;
                    break;
            }
        }
        /// <summary>
        /// Clears earlier rows, then adds one row per slice in list order. Each checkbox is
        /// labelled with its 1-based position over SliceCount, such as 3/12, and keeps that
        /// position as its Tag for printed_Checked.
        /// </summary>
        public void addPage(IProject project)
        {
            this.PageListBox.Items.Clear();
            int i = 0;
            ListBoxItem item = new ListBoxItem();
            PrintPreviewListObject ppObject;
            TransformGroup tgToday = new TransformGroup();
            ScaleTransform scToday = new ScaleTransform();
            tgToday.Children.Add(scToday);
            foreach (IProcedureSlice p in project.ProcedureList.ProcedureSlice)
            {
                i++;
                ppObject = new PrintPreviewListObject();
                ppObject.Width = itemW + 80;
                ppObject.Height = itemH;
                ppObject.printed.Checked += new RoutedEventHandler(printed_Checked);
                ppObject.printed.Content = i + "/" + project.SliceCount;
                ppObject.printed.Tag = i.ToString();
                ppObject.pageImage.Source = PlayFunction.MakeThumbFromProcedureSlice(p);
                item = new ListBoxItem();
                item.Content = ppObject;
                PageListBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Acts only while Shift is down: the first box ticked sets firstDown, the next sets
        /// endDown, and then the rows between them are ticked.
        /// </summary>
        void printed_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (this.isShiftDown)
            {
                if (this.firstDown == -1)
                {
                    this.firstDown = int.Parse(cb.Tag.ToString());
                }
                else
                {
                    this.endDown = int.Parse(cb.Tag.ToString());
                }
                if (firstDown != -1 && endDown != -1)
                {
                    // Clearing the flag before the loops matters, because setting IsChecked below
                    // raises Checked again and re-enters this handler, which then does nothing.
                    isShiftDown = false;
                    // The 1-based Tags are used as 0-based indices, so the loop covers the rows
                    // after the smaller Tag up to and including the larger one. Example: ticking
                    // 2/10 then 5/10 gives i = 2, 3, 4, which ticks rows 3/10, 4/10 and 5/10.
                    if (firstDown < endDown)
                    {
                        for (int i = firstDown; i < endDown; i++)
                        {
                            ((this.PageListBox.Items[i] as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked = true;
                        }
                    }
                    else
                    {
                        for (int i = endDown; i < firstDown; i++)
                        {
                            ((this.PageListBox.Items[i] as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked = true;
                        }
                    }

                }
            }
        }

        public int CheckedPage()
        {
            int n = 0;
            foreach (var item in this.PageListBox.Items)
            {
                if (((item as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked == true)
                    n++;
            }
            return n;
        }
        /// <summary>
        /// Returns the 0-based index of the next ticked row after the last one returned, or -1 when
        /// none remain. Example: with rows 1 and 4 ticked, calls give 1, 4, then -1. The cursor is
        /// only reset in the constructor.
        /// </summary>
        public int GetPrintImageSlice()
        {
            for (int i = printedPage + 1; i < this.PageListBox.Items.Count; i++)
            {
                if (((this.PageListBox.Items[i] as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked == true)
                {
                    printedPage = i;
                    return printedPage;
                }
            }
            return -1;
        }

        /// <summary>
        /// Setting DialogResult closes the ChildWindow with true; Cancel closes it with false.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Ticking each row raises printed_Checked, which does nothing unless Shift is down.
        /// </summary>
        private void PrintAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (ListBoxItem item in PageListBox.Items)
            {
                (item.Content as PrintPreviewListObject).printed.IsChecked = true;
            }
            isSelectedAll = true;
        }

        private void PrintAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (ListBoxItem item in PageListBox.Items)
            {
                (item.Content as PrintPreviewListObject).printed.IsChecked = false;
            }
            isSelectedAll = false;
        }
    }
}
