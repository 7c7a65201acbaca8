/*
 * Draggable board listing the book's favourite hyperlinks, kept as "HypperLink" XElements in
 * PlayFunction.MyFavoriteElemenmts. Each element carries Identifier, Comment and Link attributes.
 * Each list row is a ListBoxItem holding a StackPanel with one CheckBox, whose content is an
 * underlined TextBlock; clicking the text opens its link. Adding appends to both the element list
 * and the rows in the same order. Deleting relies on that shared order to drop the matching
 * elements. Both change the element list and mark the project as dirty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;
using System.Net.Browser;
using eBook.Buttons;

namespace eBook.Control
{
    public partial class MyFavoriteList : UserControl
    {
        /// <summary>
        /// True only between a left-button press and release on the drag bar. While it is set,
        /// DargingBar_MouseMove moves the board.
        /// </summary>
        public bool isMouseCaptured;

        /// <summary>
        /// Last mouse position seen during a drag, in root coordinates; reset to -1 when the drag
        /// ends.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        public MyFavoriteList()
        {
            InitializeComponent();
            MoveToCenter();

            chkSelectAll.Content = Localization.SelectAll;
            btnDeleteSelected.Content = Localization.DeleteTextBoxButton;
            txtHypperLink.Text = Localization.HypperLinkAddress;
            btnAddNew.Content = Localization.AddNew;
            txtDescription.Text = Localization.Description;
            // Only the "it" language code changes the link box width here, to 150.
            if (Utility.Config.Language == "it") txtLink.Width = 150;
        }

        private void lstFavorite_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox box = sender as ListBox;

            StackPanel sp = box.SelectedItem as StackPanel;

            if (sp != null)
            {
                foreach (UIElement ui in sp.Children)
                {

                }
            }
        }

        public void MoveToCenter()
        {
            // Centres horizontally in the play window and pins to the top; e.g. a window 1024 wide
            // and a board 600 wide gives Left 212.
            this.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2 - Width / 2);
            this.SetValue(Canvas.TopProperty, 0d);
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // Collapsing keeps the control and its rows, so showing it again shows the same list.
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        #region Drag
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            var grid = sender as Grid;

            // record the location when the mouse button was pressed down
            mouseVerticalPosition = args.GetPosition(null).Y;
            // Positions are taken against the root visual (null), so they stay comparable while
            // the board itself moves.
            mouseHorizontalPosition = args.GetPosition(null).X;

            // set flag on
            isMouseCaptured = true;

            // focus on the grid
            grid.CaptureMouse();
        }


        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            var grid = sender as Grid;

            // only do the rest when the left button is pressed
            if (isMouseCaptured)
            {
                // get the movement of the mouse
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                // Example: pressed at Y 100, now at Y 130, with Canvas.Top 40. The board moves to
                // Top 70, and 130 is stored so the next move only adds the new step.
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                // adjust the pop-up's position by the amounts recorded by deltaV and deltaH
                double newVertical = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newHorizon = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newVertical);
                this.SetValue(Canvas.LeftProperty, newHorizon);

                // update mouse positions
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }


        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            var grid = sender as Grid;

            // set flag
            isMouseCaptured = false;

            // release focus
            grid.ReleaseMouseCapture();

            // set recording variable to -1
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        #endregion



        /// <summary>
        /// Rebuilds every row from the stored elements, in their order. Each element must have
        /// Comment and Link attributes, because reading .Value on a missing one throws.
        /// </summary>
        public void ReGenerateList()
        {
            lstFavorite.Items.Clear();
            if (PlayFunction.MyFavoriteElemenmts != null)
            {
                string comment, link, id;
                foreach (var element in PlayFunction.MyFavoriteElemenmts)
                {
                    comment = element.Attribute("Comment").Value;
                    link = element.Attribute("Link").Value;
                    // An element without an Identifier gets a fresh GUID on each rebuild; that
                    // GUID is not written back to the element.
                    id = element.Attribute("Identifier") != null ? element.Attribute("Identifier").Value : Guid.NewGuid().ToString();
                    AddInListBox(id, comment, link);
                }
            }

            // The list leaves 150 units of the board's height for the other controls; e.g. a
            // Height of 500 gives a list 350 high.
            lstFavorite.Height = Height - 150;
        }

        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            string link = txtLink.Text.Trim();
            string comment = txtComment.Text.Trim();
            // The caption is checked before the link, so only one message appears at a time.
            if (string.IsNullOrEmpty(comment))
            {
                System.Windows.MessageBox.Show(Localization.EnterCaptionPlease);
            }
            else if (string.IsNullOrEmpty(link))
            {
                System.Windows.MessageBox.Show(Localization.EnterURLplease);
            }
            else
            {
                link = CheckAddressFormat(link);
                string id = Guid.NewGuid().ToString();

                XElement xe = new XElement("HypperLink",
                                               new XAttribute("Identifier", id),
                                                new XAttribute("Comment", comment),
                                                new XAttribute("Link", link));

                // The element and the row are appended together, which keeps row index equal to
                // element index for DeleteSelectedItems.
                AddIntoElementList(xe);
                AddInListBox(id, comment, link);

                txtComment.Text = "";
                txtLink.Text = "";

                txtComment.Focus();

                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        /// <summary>
        /// Copies the current elements into a new list, adds the new one at the end, and replaces
        /// PlayFunction.MyFavoriteElemenmts with it. A null list is treated as empty.
        /// </summary>
        private void AddIntoElementList(XElement element)
        {
            List<XElement> xeList = new List<XElement>();
            if (PlayFunction.MyFavoriteElemenmts != null)
            {
                foreach (var xe in PlayFunction.MyFavoriteElemenmts)
                {
                    xeList.Add(xe);
                }
            }

            xeList.Add(element);

            PlayFunction.MyFavoriteElemenmts = xeList;
        }


        /// <summary>
        /// The link is kept on the row only as the text block's tooltip, which
        /// txt_MouseLeftButtonDown reads back to navigate.
        /// </summary>
        private void AddInListBox(string id, string comment, string link)
        {
            StackPanel sp = new StackPanel();
            TextBlock txt = new TextBlock();

            sp.Orientation = Orientation.Horizontal;
            sp.VerticalAlignment = VerticalAlignment.Top;

            txt.Text = comment;
            txt.FontSize = 14;
            txt.Width = 350;
            txt.Height = 30;
            txt.VerticalAlignment = VerticalAlignment.Top;
            txt.TextDecorations = System.Windows.TextDecorations.Underline;
            txt.Cursor = System.Windows.Input.Cursors.Hand;
            txt.Margin = new Thickness(20, 0, 0, 0);
            txt.MouseLeftButtonDown += new MouseButtonEventHandler(txt_MouseLeftButtonDown);
            ToolTipService.SetToolTip(txt, link);

            CheckBox cbx = new CheckBox();
            cbx.IsChecked = false;
            cbx.Content = id;
            cbx.Foreground = new SolidColorBrush(Colors.Blue);
            cbx.BorderBrush = new SolidColorBrush(Colors.Black);
            cbx.BorderThickness = new Thickness(2, 2, 2, 2);
            cbx.Margin = new Thickness(20, 0, 0, 0);
            cbx.VerticalAlignment = VerticalAlignment.Bottom;
            // This replaces the id set as content above, so the row does not hold the identifier.
            cbx.Content = txt;
            sp.Children.Add(cbx);

            ListBoxItem lbItem = new ListBoxItem();
            lbItem.Content = sp;
            lstFavorite.Items.Add(lbItem);
        }


        private void txt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock txt = sender as TextBlock;
            string link = ToolTipService.GetToolTip(txt).ToString();

            try
            {
                // The link must parse as an absolute URI; a parse or navigation failure lands in
                // the catch and shows the open-URL error.
                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(link, UriKind.Absolute), "__blank", "menubar=1,resizable=1,scrollbars=1,status=1,toolbar=1,width=200,height=200");
            }
            catch (Exception)
            {
                MessageBox.Show(Localization.ErrOpenURL);
            }
        }


        private string CheckAddressFormat(string addr)
        {
            addr = addr.Trim();
            // The scheme test looks anywhere in the text, not only at the start, and ignores case.
            string strPossiblyFromUI = (addr.IndexOf("http://", StringComparison.OrdinalIgnoreCase) >= 0 || (addr.IndexOf("https://", StringComparison.OrdinalIgnoreCase) >= 0)) ? "1" : "0";

            if (strPossiblyFromUI == "1")
            {
                return addr;
            }
            else
            {
                return "http://" + addr;
            }
        }


        /// <summary>
        /// Checks whether the specified URI scheme is a known safe scheme.
        /// </summary>
        /// <param name="scheme">Specifies the URI scheme, for example "http" or "ftp".</param>
        /// <returns>Returns true if the specifies URI scheme is a known safe scheme.</returns>
        private bool IsSafeScheme(string scheme)
        {
            return ((scheme.Equals("http", StringComparison.OrdinalIgnoreCase) ||
                    scheme.Equals("https", StringComparison.OrdinalIgnoreCase) ||
                    scheme.Equals("file", StringComparison.OrdinalIgnoreCase) ||
                    scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) ||
                    scheme.Equals("mms", StringComparison.OrdinalIgnoreCase)));
        }




        #region Delete

        private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            bool ischecked = false;
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // An indeterminate (null) state counts as unchecked.
                if (checkBox.IsChecked == true)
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
            foreach (ListBoxItem lbItem in lstFavorite.Items)
            {
                StackPanel sp = lbItem.Content as StackPanel;
                // Every row holds one StackPanel, so this sets the one checkbox on each row.
                foreach (var ui in sp.Children)
                {
                    if (ui is CheckBox)
                    {
                        (ui as CheckBox).IsChecked = ischecked;
                    }
                }
            }
        }


        private void DeleteSelectedItems()
        {
            List<ListBoxItem> deleteItems = new List<ListBoxItem>();
            foreach (ListBoxItem lbItem in lstFavorite.Items)
            {
                StackPanel sp = lbItem.Content as StackPanel;
                foreach (var ui in sp.Children)
                {
                    CheckBox cbx = ui as CheckBox;
                    // Each row child is cast to CheckBox. This holds for rows built by
                    // AddInListBox, whose only child is the checkbox.
                    if (cbx.IsChecked == true)
                    {
                        deleteItems.Add(lbItem);
                    }
                }
            }

            if (deleteItems.Count > 0)
            {
                // Rows are built in the same order as the stored elements, so a row's index is its element's index.
                if (PlayFunction.MyFavoriteElemenmts != null)
                {
                    List<XElement> keepList = new List<XElement>();
                    int index = 0;
                    foreach (var xe in PlayFunction.MyFavoriteElemenmts)
                    {
                        // Example: elements A, B, C with row b checked keeps A and C. Elements
                        // beyond the number of rows are kept. This pass reads lstFavorite.Items,
                        // so it must run before the rows are removed below.
                        if (index >= lstFavorite.Items.Count || !deleteItems.Contains(lstFavorite.Items[index] as ListBoxItem))
                        {
                            keepList.Add(xe);
                        }
                        index++;
                    }
                    PlayFunction.MyFavoriteElemenmts = keepList;
                }

                foreach (var lb in deleteItems)
                {
                    ListBoxItem lbItem = lb as ListBoxItem;
                    lstFavorite.Items.Remove(lbItem);
                }

                // Clearing "select all" after a delete keeps it from showing checked over rows
                // that were never selected.
                chkSelectAll.IsChecked = false;
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            }
        }

        private void btnDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItems();
        }
        #endregion

    }
}
