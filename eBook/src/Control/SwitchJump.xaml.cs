/*
 * Shows a page-jump panel in one of three layouts and sends the reader to the page they click.
 * Callers register one Grid thumbnail per page through addItem. When goSwitch changes layout,
 * clearView and rebuildView move those same Grid objects between a ListBox (normal) and a wrap
 * panel (full). The pdf layout is a separate chapter tree that buildPDFView creates from
 * pdfXElement. In each layout's button pair, the "1" element shows while that layout is inactive
 * and the "2" element while it is active. Every entry's Tag holds a zero-based page index, which
 * the shared click handler passes to GoToPage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using SilverlightLearningRecord;
using SilverlightLearningRecord.Utility;
using System.Xml.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Interactivity;
using System.Windows.Threading;
using eBook.Buttons;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using static SilverlightLearningRecord.Utility.Enums;

namespace eBook.Control
{
    public partial class SwitchJump : Page
    {
        /// <summary>
        /// none is the state before the first goSwitch; startFirstTime acts only while currentType
        /// is still none.
        /// </summary>
        private enum SwitchType { normal, full, pdf, none };

        /// <summary>
        /// Setting true shows only the inactive pdf button; setting false hides both pdf buttons,
        /// so the pdf layout cannot be chosen. The setter does not change currentType or the
        /// displayed view.
        /// </summary>
        public bool hasPDF
        {
            get { return _hasPDF; }
            set
            {
                _hasPDF = value;
                if (_hasPDF)
                {
                    pdf1.Visibility = Visibility.Visible;
                    pdf2.Visibility = Visibility.Collapsed;
                }
                else
                {
                    pdf1.Visibility = Visibility.Collapsed;
                    pdf2.Visibility = Visibility.Collapsed;
                }
            }
        }
        private bool _hasPDF = false;
        private SwitchType currentType = SwitchType.none;
        /// <summary>
        /// Outline read by buildPDFView: Chapter elements with SubChapter children nested up to two
        /// levels. It must be set before buildPDFView is called.
        /// </summary>
        public XElement pdfXElement;

        public SwitchJump()
        {
            InitializeComponent();
            // childList must exist before addItem, clear, clearView or rebuildView run.
            childList = new List<Grid>();
            this.MouseWheel += SwitchJump_MouseWheel;
        }

        void SwitchJump_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (currentType == SwitchType.normal)
            {
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {

        }

        /// <summary>
        /// Both elements of each button pair select the same layout; goSwitch ignores clicks on the
        /// layout already active.
        /// </summary>
        private void normal1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.normal);
        }

        private void normal2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.normal);
        }

        private void full1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.full);
        }

        private void full2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.full);
        }

        private void pdf1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.pdf);
        }

        private void pdf2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            goSwitch(SwitchType.pdf);
        }

        /// <summary>
        /// Picks the first layout from Config.JumpViewDefaultMode. A null or unrecognised string
        /// falls to the default branch, normal. Once a layout has been chosen, later calls do
        /// nothing.
        /// </summary>
        public void startFirstTime()
        {
            if (currentType == SwitchType.none)
            {
                switch (Config.JumpViewDefaultMode)
                {
                    case "normal":
                        goSwitch(SwitchType.normal);
                        break;
                    case "full":
                        goSwitch(SwitchType.full);
                        break;
                    case "pdf":
                        goSwitch(SwitchType.pdf);
                        break;
                    default:
                        goSwitch(SwitchType.normal);
                        break;
                }
            }
        }

        /// <summary>
        /// Returning early on the same type keeps a click on the active layout's button from
        /// clearing and rebuilding the thumbnails. In the normal and full branches the pdf buttons
        /// are touched only when hasPDF is true, so they stay hidden for books without a PDF
        /// outline.
        /// </summary>
        private void goSwitch(SwitchType Type)
        {
            if (currentType == Type)
                return;
            currentType = Type;
            if (Type == SwitchType.normal)
            {
                normal1.Visibility = Visibility.Collapsed;
                normal2.Visibility = Visibility.Visible;
                full1.Visibility = Visibility.Visible;
                full2.Visibility = Visibility.Collapsed;
                if (this.hasPDF)
                {
                    pdf1.Visibility = Visibility.Visible;
                    pdf2.Visibility = Visibility.Collapsed;
                }

                normalListBox.Visibility = Visibility.Visible;
                fullScrollViewer.Visibility = Visibility.Collapsed;
                pdfScrollViewer.Visibility = Visibility.Collapsed;
                normailGrid.Visibility = Visibility.Visible;
                fullGrid.Visibility = Visibility.Collapsed;
                pdfGrid.Visibility = Visibility.Collapsed;

                // currentType is already normal here, so rebuildView refills normalListBox from
                // childList in registration order.
                clearView();
                rebuildView();
            }
            else if (Type == SwitchType.full)
            {
                normal1.Visibility = Visibility.Visible;
                normal2.Visibility = Visibility.Collapsed;
                full1.Visibility = Visibility.Collapsed;
                full2.Visibility = Visibility.Visible;
                if (this.hasPDF)
                {
                    pdf1.Visibility = Visibility.Visible;
                    pdf2.Visibility = Visibility.Collapsed;
                }

                // currentType is already full here, so rebuildView moves the Grids into
                // fullWrapPanel before that container is made visible.
                clearView();
                rebuildView();

                normalListBox.Visibility = Visibility.Collapsed;
                fullScrollViewer.Visibility = Visibility.Visible;
                pdfScrollViewer.Visibility = Visibility.Collapsed;
                normailGrid.Visibility = Visibility.Collapsed;
                fullGrid.Visibility = Visibility.Visible;
                pdfGrid.Visibility = Visibility.Collapsed;
            }
            else if (Type == SwitchType.pdf)
            {
                // The pdf layout neither clears nor rebuilds. pdfStackPanel keeps whatever
                // buildPDFView added, and the thumbnails stay hidden in whichever container last
                // held them.
                normal1.Visibility = Visibility.Visible;
                normal2.Visibility = Visibility.Collapsed;
                full1.Visibility = Visibility.Visible;
                full2.Visibility = Visibility.Collapsed;
                pdf1.Visibility = Visibility.Collapsed;
                pdf2.Visibility = Visibility.Visible;
                normalListBox.Visibility = Visibility.Collapsed;
                fullScrollViewer.Visibility = Visibility.Collapsed;
                pdfScrollViewer.Visibility = Visibility.Visible;
                normailGrid.Visibility = Visibility.Collapsed;
                fullGrid.Visibility = Visibility.Collapsed;
                pdfGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Page thumbnails in registration order; the list keeps the order while the Grids
        /// themselves move between normalListBox and fullWrapPanel.
        /// </summary>
        List<Grid> childList;
        /// <summary>
        /// The index becomes the Tag read back on click. Removing the handler before adding it
        /// means a Grid registered twice still fires one handler call per click, though it appears
        /// twice in childList. New items are displayed only after the next clearView and
        /// rebuildView, which goSwitch runs on a layout change.
        /// </summary>
        public void addItem(Grid panel, int index)
        {
            childList.Add(panel);
            panel.Tag = index;
            panel.MouseLeftButtonDown -= panel_MouseLeftButtonDown;
            panel.MouseLeftButtonDown += panel_MouseLeftButtonDown;
        }

        /// <summary>
        /// Handles clicks from thumbnails (Grid) and pdf entries (StackPanel); any other sender
        /// leaves index at 0. It turns drawing off, hides this panel, refreshes the button image,
        /// navigates, resets dragging and gives focus back to FocusItemRTB.
        /// </summary>
        void panel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int index = 0;
            if (sender is Grid)
                index = (int)(sender as Grid).Tag;
            else if (sender is StackPanel)
                index = (int)(sender as StackPanel).Tag;
            PlayFunction.DrawingType = DrawingType.None;
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
            PlayFunction.CalvaVo.GoToPage(index);

            PlayFunction.resetDragingValue();
            PlayFunction.CalvaVo.FocusItemRTB.Focus();

            if (Config.IsRecordByExternal)
            {
                // The description is read after GoToPage, at CurrentProjectSliceIndex. It must be
                // one well-formed XML element, or XElement.Parse throws; Value is its concatenated
                // text content.
                string pageTitle = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex].Description;
                pageTitle = XElement.Parse(pageTitle).Value;
                // The recorder calls are queued on the dispatcher and pass index + 1, the
                // one-based page number, so Tag 4 is logged as page 5. An open entry and a close
                // entry are both sent for the same page.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    LearningRecoder.Instance.BookOperation(PlayFunction.CurrentSilceIdentifier, index + 1, BookOpenVerb.Open, pageTitle);
                    LearningRecoder.Instance.BookRead(PlayFunction.CurrentSilceIdentifier, index + 1, BookReadAction.Close, pageTitle);
                });
            }
        }

        /// <summary>
        /// Empties only the registry; Grids already in normalListBox or fullWrapPanel stay
        /// displayed until the next clearView.
        /// </summary>
        public void clear()
        {
            childList.Clear();
        }

        /// <summary>
        /// A UI element can have only one parent, so each Grid is detached from its ListBoxItem
        /// before the items are cleared; otherwise it could not be placed in fullWrapPanel or a new
        /// ListBoxItem. Clearing fullWrapPanel.Children releases the Grids held there.
        /// </summary>
        private void clearView()
        {
            foreach (Grid panel in childList)
            {
                if (panel.Parent != null && panel.Parent is ListBoxItem)
                {
                    ListBoxItem li = panel.Parent as ListBoxItem;
                    li.Content = null;
                }
            }
            normalListBox.Items.Clear();
            fullWrapPanel.Children.Clear();
        }

        /// <summary>
        /// Re-parents every registered Grid into the container for currentType; for pdf or none it
        /// adds nothing. Normal wraps each Grid in a new ListBoxItem with 10-pixel side margins.
        /// Full adds each Grid directly, with 5 more pixels above and below.
        /// </summary>
        private void rebuildView()
        {
            if (currentType == SwitchType.normal)
            {
                foreach (Grid panel in childList)
                {
                    panel.Margin = new Thickness(10, 0, 10, 0);
                    ListBoxItem li = new ListBoxItem();
                    li.Content = panel;
                    li.DataContext = null;
                    normalListBox.Items.Add(li);

                }
            }
            else if (currentType == SwitchType.full)
            {
                foreach (Grid panel in childList)
                {
                    // Detaches any Grid still held by a ListBoxItem, so adding it to the wrap
                    // panel does not give it a second parent.
                    if (panel.Parent != null)
                    {
                        ListBoxItem li = panel.Parent as ListBoxItem;
                        li.Content = null;
                    }
                    panel.Margin = new Thickness(10, 5, 10, 5);

                    fullWrapPanel.Children.Add(panel);
                }
            }
        }

        /// <summary>
        /// Entries with one or more children get the root icon; a count of zero or less gets the
        /// plain icon.
        /// </summary>
        private BitmapImage getIconImage(int childNum)
        {
            if (childNum > 0)
            {
                return new BitmapImage(new Uri("/eBook;component/Images/JumpSwitch/rooticon.png", UriKind.Relative));
            }
            else
            {
                return new BitmapImage(new Uri("/eBook;component/Images/JumpSwitch/icon.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Appends a row to pdfStackPanel for each Chapter and for each SubChapter down to two
        /// levels, indented 0, 40 and 80 pixels, with a separator after each row. Deeper SubChapter
        /// elements are not shown. It never clears pdfStackPanel, so a second call adds the whole
        /// outline again. A missing ChildNumber, Title or DestinationPage attribute makes .Value
        /// throw, and a non-numeric number makes int.Parse throw.
        /// </summary>
        public void buildPDFView()
        {
            foreach (var chapterElement in pdfXElement.Elements("Chapter"))
            {
                StackPanel chapterPanel = new StackPanel();
                chapterPanel.Orientation = Orientation.Horizontal;
                Image chapterIcon = new Image();
                chapterIcon.Source = getIconImage(int.Parse(chapterElement.Attribute("ChildNumber").Value));
                TextBlock chapterTitle = new TextBlock();
                chapterTitle.Text = chapterElement.Attribute("Title").Value;
                chapterTitle.FontSize = 20d;
                chapterTitle.Foreground = new SolidColorBrush(Colors.White);
                // Only chapter titles are trimmed with an ellipsis; subchapter rows leave their
                // titles untrimmed.
                chapterTitle.TextTrimming = TextTrimming.WordEllipsis;
                chapterPanel.Children.Add(chapterIcon);
                chapterPanel.Children.Add(chapterTitle);
                // DestinationPage is one-based and Tag is zero-based: DestinationPage 12 is stored
                // as 11 and passed to GoToPage(11) on click, the same scheme addItem's index uses.
                chapterPanel.Tag = int.Parse(chapterElement.Attribute("DestinationPage").Value) - 1;
                chapterPanel.MouseLeftButtonDown -= panel_MouseLeftButtonDown;
                chapterPanel.MouseLeftButtonDown += panel_MouseLeftButtonDown;
                pdfStackPanel.Children.Add(chapterPanel);
                addSeperateLine();
                
                foreach (var subchapterElement1 in chapterElement.Elements("SubChapter"))
                {
                    StackPanel subchapterPanel = new StackPanel();
                    subchapterPanel.Orientation = Orientation.Horizontal;
                    subchapterPanel.Margin = new Thickness(40, 0, 0, 0);
                    Image subchapterIcon = new Image();
                    subchapterIcon.Source = getIconImage(int.Parse(subchapterElement1.Attribute("ChildNumber").Value));
                    TextBlock subchapterTitle = new TextBlock();
                    subchapterTitle.Text = subchapterElement1.Attribute("Title").Value;
                    subchapterTitle.FontSize = 20d;
                    subchapterTitle.Foreground = new SolidColorBrush(Colors.White);
                    subchapterPanel.Children.Add(subchapterIcon);
                    subchapterPanel.Children.Add(subchapterTitle);
                    subchapterPanel.Tag = int.Parse(subchapterElement1.Attribute("DestinationPage").Value) - 1;
                    subchapterPanel.MouseLeftButtonDown -= panel_MouseLeftButtonDown;
                    subchapterPanel.MouseLeftButtonDown += panel_MouseLeftButtonDown;
                    pdfStackPanel.Children.Add(subchapterPanel);
                    addSeperateLine();
                
                // The third level reuses the second level's variables; the second-level row is
                // already added, so overwriting them leaves that row intact.
                foreach (var subchapterElement2 in subchapterElement1.Elements("SubChapter"))
                {
                    subchapterPanel = new StackPanel();
                    subchapterPanel.Orientation = Orientation.Horizontal;
                    subchapterPanel.Margin = new Thickness(80, 0, 0, 0);
                    subchapterIcon = new Image();
                    subchapterIcon.Source = getIconImage(int.Parse(subchapterElement2.Attribute("ChildNumber").Value));
                    subchapterTitle = new TextBlock();
                    subchapterTitle.Text = subchapterElement2.Attribute("Title").Value;
                    subchapterTitle.FontSize = 20d;
                    subchapterTitle.Foreground = new SolidColorBrush(Colors.White);
                    subchapterPanel.Children.Add(subchapterIcon);
                    subchapterPanel.Children.Add(subchapterTitle);
                    subchapterPanel.Tag = int.Parse(subchapterElement2.Attribute("DestinationPage").Value) - 1;
                    subchapterPanel.MouseLeftButtonDown -= panel_MouseLeftButtonDown;
                    subchapterPanel.MouseLeftButtonDown += panel_MouseLeftButtonDown;
                    pdfStackPanel.Children.Add(subchapterPanel);
                    addSeperateLine();
                }}
            }
        }

        /// <summary>
        /// A 1-pixel gray rule at half opacity, stretched across the panel with 10 pixels above and
        /// below.
        /// </summary>
        private void addSeperateLine()
        {
            Grid line = new Grid();
            line.Background = new SolidColorBrush(Colors.Gray);
            line.Background.Opacity = 0.5;
            line.Height = 1;
            line.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            line.Margin = new Thickness(0, 10, 0, 10);
            pdfStackPanel.Children.Add(line);
        }

        /// <summary>
        /// Sizes from the plugin's host content. If either dimension exceeds 1920 by 1080 (for
        /// example 2560 by 1440), the scrollbar becomes 50 high and the normal list and its grid
        /// 200. At exactly 1920 by 1080 or less, only the scrollbar is set, to 30, and the list
        /// heights keep their markup values.
        /// </summary>
        private void HorizontalScrollBar_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ScrollBar scrollbar = sender as System.Windows.Controls.Primitives.ScrollBar;
            double width = Application.Current.Host.Content.ActualWidth;
            double height = Application.Current.Host.Content.ActualHeight;
            if (width > 1920 || height > 1080)
            {
                scrollbar.Height = 50;
                normalListBox.Height = 200;
                normailGrid.Height = 200;
            }
            else
            {
                scrollbar.Height = 30;
            }
        }
    }
}
