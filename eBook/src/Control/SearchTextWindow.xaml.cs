/*
 * Runs a full-text search over the book inside a draggable popup and shows the hits in a paged
 * grid. Initial loads the text position data once into PlayFunction.SearchEngine, taking it from a
 * host request, a packaged resource or a download. A search runs on a worker thread. Its result
 * comes back through ResultCallback, which hands it to the UI dispatcher so DisplayOutput can fill
 * the grid. Clicking a result row turns to that page and places the Anchor marker over the hit on
 * that page's motherboard. One Anchor control is reused for every hit and is detached before each
 * move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Resources;
using System.Threading;
using System.Net;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Resources;
using SocketLibrary;
using eBook.Model;
using eBook.Utility;

namespace eBook.Control
{
    public partial class SearchTextWindow : UserControl
    {
        /// <summary>
        /// Single marker control reused for every result; it sits in no visual tree until
        /// MoveAnchorTo adds it to a page.
        /// </summary>
        public SearchTargetAnchor Anchor = null;
        #region Variable
        /// <summary>
        /// Guards Initial so the text position data is requested or loaded at most once per window.
        /// </summary>
        bool IsInitialed = false;
        public EventHandler OnClose;
        /// <summary>
        /// Drag state shared by the three DargingBar handlers: the flag is set on left button down,
        /// and the two positions hold the last pointer location in root coordinates, reset to -1 on
        /// release.
        /// </summary>
        public bool isMouseCaptured;
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        /// <summary>
        /// Static, so all instances share it: each search sets it to the window that started it,
        /// and DisplayOutput writes only to that window.
        /// </summary>
        private static SearchTextWindow outputBlock;
        /// <summary>
        /// Static delegate handed to Dispatcher.BeginInvoke in ResultCallback.
        /// </summary>
        private static Action<List<SearchResultData>> displayHelper = DisplayOutput;
        private delegate void SearchMthodDelegate(Object m);
        #endregion


        public SearchTextWindow()
        {
            InitializeComponent();
            // Uses this.Width and this.Height, so it centers correctly only when the markup sets
            // them.
            this.MoveToCenter();
            // Creates the collapsed anchor here so MoveAnchorTo can use it without a null check.
            InitialAnchor();
            this.SearchTextTitle.Text = Localization.SearchText;
            this.button1.Content = Localization.Search;
            this.btnClearResult.Content = Localization.Clear;
            this.textBlock.Text = Localization.SearchResult;
            // Right-aligns the query box for right-to-left layouts; SearchButtonClick also
            // reverses the query in this case.
            if(Config.LayoutDirection=="RightToLeft")
                this.textBox1.TextAlignment = TextAlignment.Right;

        }

        /// <summary>
        /// Can be called each time the window is shown: loading runs only on the first call, while
        /// focus is set on every call.
        /// </summary>
        public void Initial()
        {
            if (!IsInitialed)
            {
                IsInitialed = true;

                //為了解決安卓不能讀取本機端檔案的問題，要透過GlobalSettings.ExternalInformation來實現
                if (GlobalSetting.ExternalInformation != null&&GlobalSetting.ExternalInformation.ContainsKey("HasTextLocationXML"))
                {
                    // The observer is registered before the command is sent so the reply,
                    // delivered as a "RequestTextLocationXMLResult" notification, is not missed.
                    NotificationCenter.defaultCenter.registObserver(this, RequestTextLocationXMLResult, "RequestTextLocationXMLResult");
                    MyScriptableManagedType.CommandToWPF("RequestTextLocationXML",null);
                }
                else
                {
                    // A packaged Book/textlocation.xml makes the search engine load from its own
                    // source; otherwise the file is downloaded relative to Config.BaseUrl.
                    StreamResourceInfo streamResourceInfo = Application.GetResourceStream(new Uri("Book/textlocation.xml", UriKind.Relative));
                    if (streamResourceInfo != null)
                    {
                        PlayFunction.SearchEngine.LoadAllTextPositionListIn();
                    }
                    else
                    {
                        WebClient webClient = new WebClient();
                        webClient.DownloadStringCompleted += (ss, ee) =>
                        {

                            // The XML is parsed only when the download finished without error or
                            // cancellation and returned non-empty text; otherwise nothing is
                            // loaded.
                            if (ee.Error == null && !ee.Cancelled && ee.Result != null)
                                if (!String.IsNullOrEmpty(ee.Result))
                                {
                                    XElement element = XElement.Parse(ee.Result);
                                    PlayFunction.SearchEngine.LoadAllTextPositionList(element);
                                }
                        };
                        webClient.DownloadStringAsync(new Uri(Config.BaseUrl + "textlocation.xml", UriKind.Absolute));
                    }
                }

            }

            this.textBox1.Focus();
        }

        /// <summary>
        /// Handler for the host reply; the string under "ObjectBase64String" is passed straight to
        /// XElement.Parse, so it must already be XML text.
        /// </summary>
        private void RequestTextLocationXMLResult(Object obj, Dictionary<string, Object> dictionary)
        {
            string base64 = (dictionary["ObjectBase64String"] as String);
            XElement element = XElement.Parse(base64);
            PlayFunction.SearchEngine.LoadAllTextPositionList(element);
            
        }

        /// <summary>
        /// On a second call the existing anchor is kept and only detached and hidden, so its size
        /// and alignment are set once.
        /// </summary>
        public void InitialAnchor()
        {
            if (Anchor == null)
            {
                Anchor = new SearchTargetAnchor();
                Anchor.Width = 51;
                Anchor.Height = 48;

                Anchor.HorizontalAlignment = HorizontalAlignment.Left;
                Anchor.Visibility = Visibility.Collapsed;
            }
            else
            {
                RemoveAnchor();
            }

        }
        /// <summary>
        /// Only a Canvas parent is detached from; the anchor is hidden in every case.
        /// </summary>
        public void RemoveAnchor()
        {
            if (Anchor != null)
            {
                Anchor.Visibility = Visibility.Collapsed;
                if (Anchor.Parent is Canvas)
                {
                    (Anchor.Parent as Canvas).Children.Remove(Anchor);
                }
            }
        }
        /// <summary>
        /// Centers the window through its top-left margin, e.g. a 1000×800 window and a 400×300
        /// control give a margin of (300, 250).
        /// </summary>
        public void MoveToCenter()
        {
            this.Margin = new Thickness((PlayFunction.PlayControlProperty.WindowWidth / 2) - (this.Width / 2), (PlayFunction.PlayControlProperty.WindowHeight / 2) - (this.Height / 2), 0, 0);

        }
        public void MoveToLeftPanel()
        {
            this.Margin = new Thickness(100, 100, 0, 0);
        }

        #region EventHandlers
        /// <summary>
        /// 關閉window
        /// </summary>
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            #region 移除Anchor
            if (Anchor != null)
            {
                RemoveAnchor();
            }
            #endregion
            this.Visibility = Visibility.Collapsed;

            CalvaVo.buttonImageControl.ChangeImage();
            // Listeners receive a null sender.
            if (OnClose != null)
                OnClose.Invoke(null, EventArgs.Empty);
        }
        /// <summary>
        /// 拖曳視窗
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            grid.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            if (isMouseCaptured)
            {
                // Moves the window by the pointer delta since the last event, then stores the new
                // pointer position as the base for the next delta; e.g. a move from x 200 to 215
                // adds 15 to the left margin.
                double verticalChange = args.GetPosition(null).Y - mouseVerticalPosition;
                double horizontalChange = args.GetPosition(null).X - mouseHorizontalPosition;
                double verticalObjectPositionChange = verticalChange + this.Margin.Top;
                double horizontalObjectPositionChange = horizontalChange + this.Margin.Left;
                this.Margin = new Thickness(horizontalObjectPositionChange, verticalObjectPositionChange, 0, 0);

                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            isMouseCaptured = false;
            grid.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SearchButtonClick();
        }

        private void SearchButtonClick()
        {
            // An empty query does nothing, and the button stays enabled.
            if (String.IsNullOrEmpty(textBox1.Text)) return;
            // Records this window as the target for the static DisplayOutput.
            outputBlock = this;
            SearchTextTitle.Text = Localization.SearchingPleaseWait;
            SearchTextTitle.Width = 160;

            // Stays disabled until DisplayOutput runs; btnClearResult_Click also re-enables it.
            button1.IsEnabled = false;

            string searchContent = textBox1.Text;
            if (Config.LayoutDirection == "RightToLeft")
            {
                // In right-to-left layouts the search engine receives the query with its
                // characters in reverse order.
                searchContent = Reverse(searchContent);
            }
            // The search runs on a new thread so the UI stays responsive, and ResultCallback is
            // passed in to deliver the result list.
            TextSearchThreadWithState t = new TextSearchThreadWithState(PlayFunction.SearchEngine, searchContent, ResultCallback);
            Thread dt = new Thread(new ThreadStart(t.ThreadProc));
            dt.Start();
        }

        /// <summary>
        /// Returns the characters in reverse order, e.g. "abc" gives "cba"; null or empty input
        /// gives an empty string.
        /// </summary>
        public string Reverse(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            char[] arr = new char[s.Length];
            for (int i = s.Length - 1, j = 0; i >= 0; --i, ++j)
            {
                arr[j] = s[i];
            }
            return new string(arr);
        }


        internal void ResultCallback(List<SearchResultData> msg)
        {
            // Marshals the result onto the UI thread of the window that started the search,
            // because the grid and the title may only be touched there.
            outputBlock.Dispatcher.BeginInvoke(displayHelper, msg);
        }
        private static void DisplayOutput(List<SearchResultData> msg)
        {
            outputBlock.ExpandWindow.Begin();
            outputBlock.SearchTextTitle.Text = Localization.SearchResult;
            outputBlock.SearchTextTitle.Width = 80;
            outputBlock.button1.IsEnabled = true;

            // Removing the handler before adding it keeps a single subscription across repeated
            // searches.
            outputBlock.datagrid1.LoadingRow -= new EventHandler<DataGridRowEventArgs>(outputBlock.datagrid1_LoadingRow);
            outputBlock.datagrid1.LoadingRow += new EventHandler<DataGridRowEventArgs>(outputBlock.datagrid1_LoadingRow);
            // Shows ten results per page, and the pager appears only when there are more: 10
            // results hide it, 11 show it.
            PagedCollectionView pagedCollection = new PagedCollectionView(msg);
            pagedCollection.PageSize = 10;
            outputBlock.datapager1.Source = pagedCollection;
            outputBlock.datagrid1.ItemsSource = pagedCollection;
            if (Config.LayoutDirection == "RightToLeft")
                outputBlock.datagrid1.FlowDirection = FlowDirection.RightToLeft;
            if (msg.Count > pagedCollection.PageSize)
                outputBlock.datapager1.Visibility = System.Windows.Visibility.Visible;
            else
                outputBlock.datapager1.Visibility = System.Windows.Visibility.Collapsed;

            // Assumes the grid defines at least two columns, page number first and content second.
            outputBlock.datagrid1.Columns[0].Header = Localization.PageNumberButton;
            outputBlock.datagrid1.Columns[1].Header = Localization.Content;
            
            
            

        }
        /// <summary>
        /// 點選結果後移至該頁並標示位置
        /// </summary>
        private void Row_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGridRow dgr = sender as DataGridRow;
            if (dgr != null)
            {
                SearchResultData sr = dgr.DataContext as SearchResultData;
                Debug.WriteLine(sr.ToString());
                MoveAnchorTo(sr);
            }

        }

        public void MoveAnchorTo(SearchResultData s)
        {
            RemoveAnchor();

            // PageNumber is 1-based while GoToPage and ProcedureSlice are 0-based, so page 3 means
            // index 2.
            PlayFunction.CalvaVo.GoToPage(s.PageNumber - 1);

            if (PlayFunction.CalvaVo.CurrentProject != null)
            {
                DefaultProject dp = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
                if (dp != null)
                {
                    // A page number past the last slice keeps the page turn but places no anchor.
                    if (s.PageNumber > dp.ProcedureList.ProcedureSlice.Count) return;
                    DefaultMotherboard dm = dp.ProcedureList.ProcedureSlice[s.PageNumber - 1].Motherboard as DefaultMotherboard;
                    if (dm != null)
                    {
                        // An unset (NaN) size counts as zero in the offset below.
                        double anchorWidth = double.IsNaN(Anchor.Width) ? 0 : Anchor.Width;
                        double anchorHeight = double.IsNaN(Anchor.Height) ? 0 : Anchor.Height;
                        // Scales the hit point from page coordinates to the motherboard size, then
                        // shifts it by the anchor size so the anchor's bottom-right corner sits on
                        // the hit; e.g. X 300 on a 600-wide page over a 1000-wide board with a
                        // 51-wide anchor gives 500 − 51 = 449.
                        double leftMargin = s.Anchor.X / s.PageSize.Width * dm.Width - anchorWidth;
                        double topMargin = s.Anchor.Y / s.PageSize.Height * dm.Height - anchorHeight;
                        Anchor.Visibility = Visibility.Visible;
                        Anchor.Margin = new Thickness(leftMargin, topMargin, 0, 0);
                        // RemoveAnchor at the top already detached the anchor, since an element
                        // can have only one parent.
                        dm.Children.Add(Anchor);
                    }
                }
            }

        }
        /// <summary>
        /// 設定列高並註冊點選事件
        /// </summary>
        private void datagrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            SearchResultData sr = e.Row.DataContext as SearchResultData;
            // Each row gets one eleventh of the grid's current height, e.g. 330 gives 30; a row
            // loaded before the grid has a height gets zero.
            e.Row.Height = datagrid1.ActualHeight / 11;

            // DataGrid reuses row containers, so the handler is removed before it is added to keep
            // one subscription per row.
            e.Row.MouseLeftButtonUp -= new MouseButtonEventHandler(Row_MouseLeftButtonUp);
            e.Row.MouseLeftButtonUp += new MouseButtonEventHandler(Row_MouseLeftButtonUp);

        }
        /// <summary>
        /// 計算元素相對於base的位置與大小
        /// </summary>
        public Rect GetRectOfUIElement(UIElement uieTarget, UIElement uieBase)
        {
            // Maps the target's origin into the base element's coordinates and pairs that point
            // with the target's rendered size.
            GeneralTransform gt = uieTarget.TransformToVisual(uieBase);

            Point pBaseAbsoluteLocation = gt.Transform(new Point(0, 0));

            Rect rctOut = new Rect(pBaseAbsoluteLocation, uieTarget.RenderSize);

            return rctOut;
        }

        private void btnClearResult_Click(object sender, RoutedEventArgs e)
        {
            if (Anchor != null)
            {
                RemoveAnchor();
            }
            else
            {
                // When no anchor exists, one is created collapsed so later result clicks can place
                // it.
                InitialAnchor();
                Anchor.Visibility = Visibility.Collapsed;
            }
            // Plays the CloseWindow storyboard, then resets the query, both data sources and the
            // title to their starting state.
            CloseWindow.Begin();

            
            textBox1.Text = "";
            datapager1.Source = null;
            datagrid1.ItemsSource = null;
            SearchTextTitle.Text = Localization.SearchText;
            SearchTextTitle.Width = 80;

            button1.IsEnabled = true;
            textBox1.Focus();

        }

        private void textBox1_TextInput(object sender,TextCompositionEventArgs e)
        {
            // Every text input event starts a search of the current text without waiting for the
            // button.
            SearchButtonClick();
        }

        private void textBox1_TextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            
        }
        #endregion
    }
}
