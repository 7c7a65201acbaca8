/*
 * Print-preview dialog that lists one thumbnail per procedure slice of a project, each with a page
 * label and a checkbox. The caller reads the checked count through CheckedPage, then calls
 * GetPrintImageSlice repeatedly to walk the checked pages in order. PrintAll checks or clears
 * every item at once, and OK or Cancel sets DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Resources;
using eBook.Control;

namespace eBook
{
    public partial class PrintPreview : ChildWindow
    {
        /// <summary>
        /// Cursor over the list for GetPrintImageSlice. It starts at -1 so the first scan begins at
        /// index 0, and it is never reset, so each instance walks the pages only once.
        /// </summary>
        private int printedPage;
        private int itemW, itemH;
        /// <summary>
        /// w and h set each list item's size; items get 80 extra width beyond w.
        /// </summary>
        public PrintPreview(int w, int h)
        {
            itemW = w;
            itemH = h;
            InitializeComponent();
            printedPage = -1;
            PrintAll.Content = Localization.SelectAll.ToString();
            OKButton.Content = Localization.Print.ToString();
            CancelButton.Content = Localization.Cancel.ToString();
            this.Title = Localization.PrintPreview.ToString();
        }

        public void addPage(IProject project)
        {
            // Rebuilds the list from scratch, so calling this again replaces the earlier pages.
            PageListBox.Items.Clear();
            int num = 0;
            ListBoxItem boxItem = new ListBoxItem();
            
            TransformGroup tg = new TransformGroup();
            ScaleTransform tr = new ScaleTransform();
            tg.Children.Add(tr);

            foreach (IProcedureSlice slice in project.ProcedureList.ProcedureSlice)
            {
                num++;
                eBook.Control.PrintPreviewListObject obj = new eBook.Control.PrintPreviewListObject();
                obj.Width = itemW + 80;
                obj.Height = itemH;
                // The checkbox label is the 1-based position over the slice total, for example
                // "2/5".
                obj.printed.Content = num.ToString() + "/" + project.SliceCount.ToString();
                obj.pageImage.Source = PlayFunction.MakeThumbFromProcedureSlice(slice);
                boxItem = new ListBoxItem();
                boxItem.Content = obj;
                PageListBox.Items.Add(boxItem);
            }
        }
        public int CheckedPage()
        {
            int checkNum = 0;

            foreach (UIElement item in PageListBox.Items)
                if (((item as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked == true)
                    checkNum++;

            return checkNum;
        }
        /// <summary>
        /// Returns the index of the next checked item after the cursor and advances the cursor to
        /// it. Returns -1 when none remain. With items 1 and 3 checked, successive calls return 1,
        /// 3 and then -1.
        /// </summary>
        public int GetPrintImageSlice()
        {
            for (int i = printedPage + 1; i < PageListBox.Items.Count; i++)
                if (((PageListBox.Items[i] as ListBoxItem).Content as PrintPreviewListObject).printed.IsChecked == true)
                {
                    printedPage = i;
                    return printedPage;
                }
            return -1;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void PrintAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (ListBoxItem item in PageListBox.Items)
                (item.Content as PrintPreviewListObject).printed.IsChecked = true;
        }
        private void PrintAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (ListBoxItem item in PageListBox.Items)
                (item.Content as PrintPreviewListObject).printed.IsChecked = false;
        }
    }
}
