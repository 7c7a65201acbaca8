/*
 * A draggable panel that lists favourite hyperlinks and lets the user add, open, select and delete
 * them. The data lives in the shared PlayControl.MyFavoriteElemenmts sequence of XElements, and
 * the ListBox is a view of it: ReGenerateList rebuilds the rows from that sequence, while adding
 * and deleting update both the rows and the sequence and then mark the project dirty. Each row
 * holds one CheckBox whose content is an underlined caption, and the link is kept only in that
 * caption's tooltip, so opening and deleting both read it back from there. Dragging needs its
 * three mouse handlers in order: button down records the pointer and captures the mouse, each move
 * shifts Canvas.Left and Canvas.Top by the pointer's change, and button up releases.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Xml.Linq;
using System.Collections.Generic;
using eBook.Model.PlayFunction;
using eBook.Model.Message;


using System.ServiceModel;
using eBook.Resources;
using System.ServiceModel.Channels;
using eBook.Model;


namespace eBook.Control
{
    public partial class MyFavoriteList : UserControl
    {
        /// <summary>
        /// True only between a button-down and a button-up on the drag bar; MouseMove does nothing
        /// while it is false.
        /// </summary>
        public bool isMouseCaptured;
        /// <summary>
        /// Last pointer position in root coordinates; both values are set to -1 once a drag ends.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        public MyFavoriteList()
        {
            InitializeComponent();
            MoveToCenter();

            this.chkSelectAll.Content = Localization.SelectAll.ToString();
            this.btnDeleteSelected.Content = Localization.DeleteTextBoxButton.ToString();

            this.txtHypperLink.Text = Localization.HypperLinkAddress.ToString();
            this.btnAddNew.Content = Localization.AddNew.ToString();
            this.txtDescription.Text = Localization.Description.ToString();
        }

        private void lstFavorite_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void MoveToCenter()
        {
            // Centres the panel horizontally at the top; for example, a WindowWidth of 1000 and a
            // Width of 600 give Left = 200.
            SetValue(Canvas.LeftProperty, PlayControlProperty.WindowWidth / 2 - this.Width / 2);
            SetValue(Canvas.TopProperty, 0.0);
        }

        private void CloseBoard_Click(
            object sender,
            RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            // Hiding the panel also tells the shared toolbar button to update its image.
            CalvaVo.buttonImageControl.ChangeImage();
        }

        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid cell = sender as Grid;

            // GetPosition(null) measures against the root, so the stored point stays valid while
            // the panel itself moves.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;

            isMouseCaptured = true;
            // The sender must be a Grid, or cell is null and this call throws; capture keeps move
            // events arriving after the pointer leaves the bar.
            cell.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid cell = sender as Grid;
            if (isMouseCaptured == true)
            {
                // Pointer movement since the last event; for example, a previous Y of 100, a
                // current Y of 112 and a Top of 40 give a new Top of 52.
                double positionButtomOffset =
                    args.GetPosition(null).Y - mouseVerticalPosition;

                double positionLeftOffset =
                    args.GetPosition(null).X - mouseHorizontalPosition;

                double newPositionButtom = positionButtomOffset +
                    (double)GetValue(Canvas.TopProperty);

                double newPositionLeft = positionLeftOffset +
                    (double)GetValue(Canvas.LeftProperty);


                SetValue(Canvas.TopProperty, newPositionButtom);
                SetValue(Canvas.LeftProperty, newPositionLeft);

                // Storing the current point makes the next move apply only its own change, not the
                // total since the drag began.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid cell = sender as Grid;
            isMouseCaptured = false;
            cell.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        public void ReGenerateList()
        {
            // Clearing first keeps repeated calls from duplicating rows.
            lstFavorite.Items.Clear();
            if (PlayControl.MyFavoriteElemenmts != null)
            {
                String comment, link,identifier;
                foreach (XElement element in PlayControl.MyFavoriteElemenmts)
                {
                    // Comment and Link must both be present; if either is missing, .Value on null
                    // throws.
                    comment = element.Attribute("Comment").Value;
                    link = element.Attribute("Link").Value;

                    // An element without an Identifier gets a new GUID that is used only for this
                    // row and is not written back to the element.
                    identifier = element.Attribute("Identifier") != null ?
                        element.Attribute("Identifier").Value : Guid.NewGuid().ToString();

                    AddInListBox( identifier, comment, link);
                }
            }

            // For example, a panel Height of 500 gives the list a Height of 350.
            this.lstFavorite.Height = this.Height - 150;
        }

        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            String link = txtLink.Text.Trim();

            String comment = txtComment.Text.Trim();

            // The caption is checked first, so when both fields are empty only the caption prompt
            // is shown.
            if (String.IsNullOrEmpty(comment))
            {              
                System.Windows.MessageBox.Show(Localization.EnterCaptionPlease);
            }
            else if (String.IsNullOrEmpty(link))
            {
                System.Windows.MessageBox.Show(Localization.EnterURLplease);
            }
            else
            {
                link = CheckAddressFormat(link);
                String identifier = Guid.NewGuid().ToString();

                // Builds the same attributes that ReGenerateList reads back, so the new entry
                // survives a rebuild.
                XElement xml = new XElement("HypperLink",
                    new XAttribute("Identifier", identifier),
                    new XAttribute("Comment", comment),
                    new XAttribute("Link", link));

                AddIntoElementList(xml);

                AddInListBox(identifier,  comment, link);

                // Clears both fields and returns focus to the caption box for the next entry.
                txtComment.Text = "";
                txtLink.Text = "";

                txtComment.Focus();

                (PlayControl.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        private void AddIntoElementList(XElement element)
        {


            // Copies the existing entries into a new list and appends to it, so the shared
            // sequence is replaced and never changed in place.
            List<XElement> pdfList = new List<XElement>();
            if (PlayControl.MyFavoriteElemenmts != null)
            {
                foreach (XElement item in PlayControl.MyFavoriteElemenmts)
                {
                    pdfList.Add(item);
                }
            }
            pdfList.Add(element);

            PlayControl.MyFavoriteElemenmts = pdfList;
        }

        private void AddInListBox(String id, String comment, String link)
        {
            // Each row is built as ListBoxItem, then a horizontal StackPanel, then a CheckBox
            // whose content is the TextBlock; select-all, deletion and RemoveFromElementList all
            // rely on this nesting.
            StackPanel sp = new StackPanel();

            TextBlock txt = new TextBlock();

            sp.Orientation = Orientation.Horizontal;  //设置为横向
            sp.VerticalAlignment = VerticalAlignment.Center;

            txt.Text = comment;
            txt.FontSize = 14;
            txt.Width = 350;
            txt.Height = 30;
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.TextDecorations = TextDecorations.Underline;
            txt.Cursor = Cursors.Hand;
            txt.Margin = new Thickness(20, 0, 0, 0);
            txt.MouseLeftButtonDown += new MouseButtonEventHandler(txt_MouseLeftButtonDown);

            // The tooltip is the only place the row keeps its link.
            ToolTipService.SetToolTip(txt, link);

            CheckBox c = new CheckBox();
            c.IsChecked = false;
            c.Content = id;
            c.Foreground = new SolidColorBrush(Colors.Blue);
            c.BorderBrush = new SolidColorBrush(Colors.Black);
            c.BorderThickness = new Thickness(2, 2, 2, 2);
            c.Margin = new Thickness(20, 0, 0, 0);
            c.VerticalAlignment = VerticalAlignment.Bottom;
            // The caption TextBlock becomes the CheckBox's content and replaces the id assigned
            // above, so rows are matched later by caption and link.
            c.Content = txt;

            sp.Children.Add(c);

            ListBoxItem item = new ListBoxItem();
            item.Content = sp;
            lstFavorite.Items.Add(item);
        }

        void txt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock txt = sender as TextBlock;
            String link = ToolTipService.GetToolTip(txt).ToString();

            try
            {
                // A relative or malformed string makes the Uri constructor throw; the catch below
                // then shows the same message as a rejected scheme.
                Uri uri = new Uri(link, UriKind.Absolute);
                if (!IsSafeScheme(uri.Scheme))
                {
                    MessageBox.Show(Localization.ErrOpenURL);
                    return;
                }
                // Opens the link through the hosting browser's window object.
                HtmlPage.Window.Navigate(uri, "__blank", "menubar=1,resizable=1,scrollbars=1,status=1,toolbar=1,width=200,height=200");
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.ErrOpenURL);
            } 
        }

        private String CheckAddressFormat(String addr)
        {
            addr = addr.Trim();
            String isHttp = (addr.ToLower().IndexOf("http://") >= 0 || addr.ToLower().IndexOf("https://") >= 0) ? "1" : "0";

            if (isHttp == "1")
            {
                return addr;
            }
            else
            {
               return "http://" + addr;
            }
        }

        private bool IsSafeScheme(string scheme)
        {
            return (
                scheme.Equals("http", StringComparison.OrdinalIgnoreCase) ||
                scheme.Equals("https", StringComparison.OrdinalIgnoreCase) ||
                scheme.Equals("file", StringComparison.OrdinalIgnoreCase) ||
                scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) ||
                scheme.Equals("mms", StringComparison.OrdinalIgnoreCase)
            );
        }

        private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            bool ischecked = false;

            CheckBox chkAllSelect = sender as CheckBox;

            if (chkAllSelect != null)
            {

                // IsChecked is nullable; only true selects all rows, while false or null clears
                // them.
                if (chkAllSelect.IsChecked == true)
                {
                    ischecked = true;
                }
                else
                {
                    ischecked = false;
                }

                SetAllCheckBoxChecked(ischecked);
            }
        }

        private void SetAllCheckBoxChecked(bool ischecked)
        {
            foreach (ListBoxItem item in lstFavorite.Items)
            {
                StackPanel panel = item.Content as StackPanel;
                foreach (UIElement element in panel.Children)
                {
                    if (element is CheckBox)
                    {
                        (element as CheckBox).IsChecked = ischecked;
                    }
                }
            }
        }

        private void DeleteSelectedItems()
        {
            // Rows are first collected and then removed, because removing from Items while
            // enumerating it would break the loop.
            List<ListBoxItem> waitingtoremovelist = new List<ListBoxItem>();
            foreach (ListBoxItem item in lstFavorite.Items)
            {
                StackPanel panel = item.Content as StackPanel;
                foreach (UIElement element in panel.Children)
                {
                    CheckBox checkbox = element as CheckBox;

                    // Every child is cast to CheckBox, which fits the one-CheckBox rows that
                    // AddInListBox builds.
                    if (checkbox.IsChecked == true)
                    {
                        waitingtoremovelist.Add(item as ListBoxItem);
                    }

                }

            }

            if (waitingtoremovelist.Count > 0)
            {
                foreach (ListBoxItem item in waitingtoremovelist)
                {
                    lstFavorite.Items.Remove(item);
                    RemoveFromElementList(item);
                }

                // After a deletion, the select-all box is cleared so it does not stay checked over
                // the remaining rows.
                this.chkSelectAll.IsChecked = false;

                (PlayControl.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        private void RemoveFromElementList(ListBoxItem item)
        {
            if (PlayControl.MyFavoriteElemenmts == null)
            {
                return;
            }
            // Gets the caption and link back from the row's CheckBox content and its tooltip.
            TextBlock txt = ((item.Content as StackPanel).Children[0] as CheckBox).Content as TextBlock;
            String link = ToolTipService.GetToolTip(txt).ToString();
            List<XElement> pdfList = new List<XElement>();
            bool removed = false;
            foreach (XElement element in PlayControl.MyFavoriteElemenmts)
            {
                // Only the first element whose Comment and Link both match is dropped; with two
                // identical entries, deleting one row leaves one element.
                if (!removed && element.Attribute("Comment").Value == txt.Text && element.Attribute("Link").Value == link)
                {
                    removed = true;
                    continue;
                }
                pdfList.Add(element);
            }
            PlayControl.MyFavoriteElemenmts = pdfList;
        }

        private void btnDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItems();
        }

    }
}
