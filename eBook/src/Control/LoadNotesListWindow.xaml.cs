/*
 * Lets the user pick and load a saved note into the current project. Show opens a login dialog,
 * and only its Pass event leads to StartNoteList. StartNoteList sends the account, a password hash
 * and the material ID to a SOAP service through one of two clients, chosen by ListServiceType. The
 * XML reply is parsed into the static NoteLists and shown ten rows per page. Clicking a row
 * downloads that note's XML, clears the project's whiteboard objects and inserts the note. A
 * second path runs LoadNotesActivity on a worker thread and passes its result back to the UI
 * thread through the static outputBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.Utility;
using eBook.Resources;
using SilverlightLearningRecord;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using System.Windows.Data;

namespace eBook.Control
{
    public partial class LoadNotesListWindow : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one list. ShowLists replaces it with a new list on each
        /// successful load, and each paged view is built from whichever list is current.
        /// </summary>
        public static List<NotesListData> NoteLists = new List<NotesListData>();

        /// <summary>
        /// Raised with a null sender by CloseBoard_Click after the window is hidden.
        /// </summary>
        public EventHandler OnClose;
        private delegate void SearchMthodDelegate(object m);
        /// <summary>
        /// Handed to the dispatcher by ResultCallback so that DisplayOutput runs on the UI thread,
        /// not the worker thread.
        /// </summary>
        private static Action<string> displayHelper = DisplayOutput;
        /// <summary>
        /// True between left-button down and up on the drag bar; DargingBar_MouseMove moves the
        /// window only while it is set.
        /// </summary>
        public bool isMouseCaptured;
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        /// <summary>
        /// Chooses which SOAP client StartNoteList uses; starts as Config.NoteType.
        /// </summary>
        public LoadNotesListWindow.noteListType ListServiceType = Config.NoteType;
        public SearchTargetAnchor Anchor = null;
        /// <summary>
        /// The worker-thread callback reaches the UI through this. SearchButtonClick sets it, so
        /// with several windows the one that searched last receives the results.
        /// </summary>
        private static LoadNotesListWindow outputBlock;
        /// <summary>
        /// Once a reply has parsed, this stops StartNoteList from sending another request;
        /// btnClearResult_Click clears it.
        /// </summary>
        private bool isListLoaded = false;

        //消化來自datagrid的namespace
        private PagedCollectionView pcv = null; // 分頁後所產生之資料集

        /// <summary>
        /// Title of the row clicked last, shown in the status text once its download finishes.
        /// </summary>
        private string notename = "";

        public enum noteListType
        {
            ebook, meeting
        }

        /// <summary>
        /// Each call creates a new dialog with its own Pass handler, so the list request runs only
        /// after that dialog reports success.
        /// </summary>
        public void Show()
        {

            ChildWindowLoginAccount dlg = new ChildWindowLoginAccount();
            dlg.Pass += (s, es) =>
            {
                StartNoteList();                
            };
            dlg.Launch();

        }

        public void StartNoteList()
        {
            this.Visibility = Visibility.Visible;
            String materialID = PlayFunction.MaterialID;

            String account = PlayFunction.PracticingUserID;
            String pw = PlayFunction.PracticingUserPw;

            // The request carries the account, the MD5 hash of the password as UTF-8, the fixed
            // device "pc", and the material ID as both FileName and MaterialID.
            XElement xelm = new XElement("Book",
                new XElement("Account", account),
                new XElement("PassWord", MD5Core.GetHashString(pw, System.Text.Encoding.UTF8)),
                new XElement("Device", "pc"),
                new XElement("FileName", materialID),
                new XElement("MaterialID", materialID));

            //無此則新增
            if (!isListLoaded)
            {
                //重新讀取
                this.btnClearResult.Content = "讀取中...";
                // The button stays disabled while the request is pending. Only the completion
                // handlers, or the end of the expand animation, turn it back on.
                this.btnClearResult.IsEnabled = false;

                // Both branches use the same address and security mode. They differ only in the
                // generated client, the operation called and the completion handler.
                if (ListServiceType == noteListType.meeting)
                {
                    String NoteLists_URI = Config.NoteListSourceService;
                    EndpointAddress NoteLists_SSL_URl = new EndpointAddress(NoteLists_URI);
                    BasicHttpBinding binding = new BasicHttpBinding(GetSecurityMode(NoteLists_SSL_URl));
                    ServiceGetMeetingNoteList.eBookNoteServiceSoapClient client =
                        new ServiceGetMeetingNoteList.eBookNoteServiceSoapClient(binding, NoteLists_SSL_URl);
                    client.GetEbookNotesCompleted += new EventHandler<ServiceGetMeetingNoteList.GetEbookNotesCompletedEventArgs>(m_GetEbookNotesCompleted);
                    client.GetEbookNotesAsync(xelm);
                }
                else if (ListServiceType == noteListType.ebook)
                {
                    String NoteLists_URI = Config.NoteListSourceService;
                    EndpointAddress NoteLists_SSL_URl = new EndpointAddress(NoteLists_URI);
                    BasicHttpBinding binding = new BasicHttpBinding(GetSecurityMode(NoteLists_SSL_URl));
                    ServiceGetNotes.eBookNoteServiceSoapClient client =
                        new ServiceGetNotes.eBookNoteServiceSoapClient(binding, NoteLists_SSL_URl);
                    client.GetNoteListCompleted += new EventHandler<ServiceGetNotes.GetNoteListCompletedEventArgs>(m_GetNoteListCompleted);
                    client.GetNoteListAsync(xelm);
                }
            }
        }

        private static BasicHttpSecurityMode GetSecurityMode(EndpointAddress address)
        {
            return String.Equals(address.Uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                ? BasicHttpSecurityMode.Transport
                : BasicHttpSecurityMode.None;
        }

        /// <summary>
        /// On error or cancel, this only turns the button back into a retry and leaves the current
        /// list alone. On success, the string form of the result goes to OnGetListComplete, and on
        /// this meeting path the heading is then changed.
        /// </summary>
        private void m_GetEbookNotesCompleted(object sender, ServiceGetMeetingNoteList.GetEbookNotesCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                this.btnClearResult.Content = "重新讀取";
                this.btnClearResult.IsEnabled = true;
                return;
            }
            String result = e.Result.ToString();
            OnGetListComplete(result);

            this.textBlock.Text = "可用的註記清單：";
        }

        /// <summary>
        /// The window is centred at once so that Canvas.Left and Top have values, which the drag
        /// code casts to double. button1 starts hidden, although ShowLists later enables it.
        /// </summary>
        public LoadNotesListWindow()
        {
            InitializeComponent();
            MoveToCenter();
            button1.Visibility = System.Windows.Visibility.Collapsed;

        }

        public void Initial()
        {
            this.textBox1.Focus();
        }

        /// <summary>
        /// Centres the window on PlayControlProperty.WindowWidth. For example, a window width of
        /// 1000 and a control width of 400 give Left = 500 - 200 = 300.
        /// </summary>
        public void MoveToCenter()
        {
            this.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.WindowWidth / 2.0 - this.Width / 2.0);
            this.SetValue(Canvas.TopProperty, 0.0); 
        }

        public void MoveToLeftPanel()
        {
            this.SetValue(Canvas.LeftProperty, 50.0);
            this.SetValue(Canvas.TopProperty, 0.0);
        }


        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
            
            if (OnClose != null) OnClose(null, EventArgs.Empty);
        }


        /// <summary>
        /// Stores the pointer position relative to the root and captures the mouse, so move events
        /// keep arriving when the pointer leaves the bar.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid target = sender as Grid;

            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            target.CaptureMouse();
        }

        /// <summary>
        /// Adds only the change since the last event, then stores the new position. For example,
        /// moving from Y 100 to Y 130 adds 30 to Top.
        /// </summary>
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid target = sender as Grid;

            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        /// <summary>
        /// Ends the drag. The stored positions are set to -1 and are read again only after the next
        /// button-down overwrites them.
        /// </summary>
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid target = sender as Grid;

            isMouseCaptured = false;
            target.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;

        }


        private void  button1_Click(object sender, RoutedEventArgs e)
        {
            this.SearchButtonClick();
        }

        /// <summary>
        /// Handles the ebook service's reply the same way as m_GetEbookNotesCompleted, except that
        /// the heading text is left unchanged.
        /// </summary>
        private void m_GetNoteListCompleted(object sender, ServiceGetNotes.GetNoteListCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                this.btnClearResult.Content = "重新讀取";
                this.btnClearResult.IsEnabled = true;
                return;
            }
            String result = e.Result.ToString();
            OnGetListComplete(result);
        }

        /// <summary>
        /// The result is parsed here only to check that it is well-formed XML. If it is not, a
        /// message is shown and isListLoaded stays false, so the next StartNoteList sends the
        /// request again.
        /// </summary>
        private void OnGetListComplete(String ext)
        {
            XElement xext = null;
            try
            {
                xext = XElement.Parse(ext);
            }
            catch (Exception)
            {
                xext = null;
            }

            if (xext == null)
            {
                MessageBox.Show("暫時沒有可用的線上註記資料!");
            }
            else
            {
                ShowLists(ext);

                this.btnClearResult.Content = "讀取中...";
                this.btnClearResult.IsEnabled = false;
                // The button stays disabled until the expand animation completes. The Completed
                // handler then rebinds the grid and pager to a new ten-row view of NoteLists.
                ExpandWindow.Begin();
                //等動畫結束才開始顯示卡片
                ExpandWindow.Completed += (ss, ee) =>
                {
                    //加入待瀏覽之網址清單
                    pcv = new PagedCollectionView(NoteLists);
                    pcv.PageSize = 10;
                    this.datapager1.Source = pcv;
                    this.datagrid1.ItemsSource = pcv;
                    this.btnClearResult.Content = "重新讀取";
                    this.btnClearResult.IsEnabled = true;
                };

                // Set only on a parsable reply, which stops StartNoteList from asking again until
                // the list is cleared.
                isListLoaded = true;
            }

        }

        /// <summary>
        /// Rebuilds NoteLists from the Note children of the reply's root element. Any missing
        /// attribute becomes "&lt;*&gt;". A title with more than two underscore parts keeps only
        /// its second part: "A_MyNote_B" becomes "MyNote", while "A_MyNote" stays whole.
        /// </summary>
        private void ShowLists(String msg)
        {
            NoteLists = new List<NotesListData>();

            if (!String.IsNullOrEmpty(msg))
            {
                XElement xelm = XElement.Parse(msg);
                if (xelm.Elements("Note") != null)
                {
                    foreach (var note in xelm.Elements("Note"))
                    {
                        string title = note.Attribute("title") != null ? note.Attribute("title").Value : "<*>";
                        string notepath = note.Attribute("path") != null ? note.Attribute("path").Value : "<*>";
                        string author = note.Attribute("author") != null ? note.Attribute("author").Value : "<*>";
                        string device = note.Attribute("device") != null ? note.Attribute("device").Value : "<*>";

                        string[] titles = title.Split('_');
                        if (titles.Count() > 2) title = titles[1];

                        NotesListData nld = new NotesListData { title = title, path = notepath, author = author, device = device};
                        NoteLists.Add(nld);
                    }
                }
            }

            SearchTextTitle.Text = "線上註記";
            this.SearchTextTitle.Width = 80;
            this.button1.IsEnabled = true;

            //加入待瀏覽之網址清單
            datagrid1.LoadingRow -= new EventHandler<DataGridRowEventArgs>(datagrid1_LoadingRow);
            // Together with the removal just before it, this leaves exactly one LoadingRow
            // handler, however many times a list is loaded.
            datagrid1.LoadingRow += new EventHandler<DataGridRowEventArgs>(datagrid1_LoadingRow);

            pcv = new PagedCollectionView(eBook.Control.LoadNotesListWindow.NoteLists);
            pcv.PageSize = 10;
            this.datapager1.Source = pcv;
            this.datagrid1.ItemsSource = pcv;

            // The pager shows only when there is more than one page: 10 notes hide it and 11 show
            // it.
            if (NoteLists.Count > pcv.PageSize) this.datapager1.Visibility = System.Windows.Visibility.Visible;
            else this.datapager1.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// Does nothing on an error, a cancel, or when the current project is not a DefaultProject.
        /// Otherwise the whiteboard objects are cleared before the insert, so the downloaded note
        /// replaces what is drawn instead of adding to it.
        /// </summary>
        private void w_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            DefaultProject project = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            if (e.Error != null || e.Cancelled || project == null) return;

            String note = e.Result;
            Debug.WriteLine(note);

            project.ClearAllWhiteboardObjects();

            project.InsertNote(note);

            //finished loading
            textBlock.Text = String.Format("已完成載入註記: {0}", notename); ;
            PlayFunction.CalvaVo.RefreshPageBug();
        }

      

        /// <summary>
        /// Clearing OnLoadNotesComplete first drops the subscriptions left by earlier searches, so
        /// only the new state object's callback fires. LoadNotes runs on a new thread and raises
        /// its event on that thread, which is why ResultCallback goes through the dispatcher.
        /// </summary>
        private void SearchButtonClick()
        {
            outputBlock = this;
            this.SearchTextTitle.Text = "讀取註記中，請稍後...";
            this.SearchTextTitle.Width = 160;
            this.button1.IsEnabled = false;

            PlayFunction.NotesListLoadingEngine.OnLoadNotesComplete = null;
            LoadNotesThreadWithState Job = new LoadNotesThreadWithState(PlayFunction.NotesListLoadingEngine, "", ResultCallback);
            Thread job = new Thread(new ThreadStart(Job.ThreadProc));
            job.Start();
        }

        /// <summary>
        /// Runs on the worker thread. It queues DisplayOutput on the dispatcher of the window
        /// stored in outputBlock.
        /// </summary>
        internal static void ResultCallback(string msg)
        {
            outputBlock.Dispatcher.BeginInvoke(displayHelper, msg);
        }

        /// <summary>
        /// Runs on the UI thread. It restores the heading and the button, then clears and inserts
        /// the note the same way as the download path.
        /// </summary>
        private static void DisplayOutput(string msg)
        {
            outputBlock.SearchTextTitle.Text = "可載入的註記存檔";
            outputBlock.button1.IsEnabled = true;
            IProject project = PlayFunction.CalvaVo.CurrentProject as IProject;
            DefaultProject dfp = project as DefaultProject;
            if (dfp != null)
            {
                dfp.ClearAllWhiteboardObjects();
                dfp.InsertNote(msg);
            }
        }

        /// <summary>
        /// Each row's DataContext is the NotesListData that ShowLists built. Its title is
        /// remembered for the status text, and its path is downloaded.
        /// </summary>
        private void Row_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row != null)
            {
                NotesListData nd = row.DataContext as NotesListData;

                Debug.WriteLine(nd.ToString());

                notename = nd.title;
                textBlock.Text = String.Format("載入註記 {0} 中", notename);
                LoadNoteXml(nd.path);
            }
        }

        /// <summary>
        /// Each call uses a new WebClient, so several quick clicks start separate downloads. Each
        /// completed download clears the project and inserts its note.
        /// </summary>
        public void LoadNoteXml(String notexmlurl)
        {

            WebClient w = new WebClient();
            w.DownloadStringCompleted += new DownloadStringCompletedEventHandler(w_DownloadStringCompleted);
            w.DownloadStringAsync(new Uri(notexmlurl));
        }



        /// <summary>
        /// Row height is one eleventh of the grid's ActualHeight. For example, a 440-pixel grid
        /// gives 40-pixel rows. The click handler is removed before it is added so a row never has
        /// it twice.
        /// </summary>
        private void datagrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            SearchResultData data = e.Row.DataContext as SearchResultData;

            //設定每筆高度
            e.Row.Height = datagrid1.ActualHeight / 11;//設定列高為DataGrid高度的11分之一

            e.Row.MouseLeftButtonUp -= new MouseButtonEventHandler(Row_MouseLeftButtonUp);
            e.Row.MouseLeftButtonUp += new MouseButtonEventHandler(Row_MouseLeftButtonUp);
        }

        /// <summary>
        /// Clears the grid, the pager and isListLoaded, then calls Show, so the user logs in again
        /// and a new list request follows.
        /// </summary>
        private void btnClearResult_Click(object sender, RoutedEventArgs e)
        {
            isListLoaded = false;
            textBox1.Text = "";
            datapager1.Source = null;
            datagrid1.ItemsSource = null;
            
            SearchTextTitle.Text = Localization.SearchText;
            this.SearchTextTitle.Width = 80;
            this.button1.IsEnabled = true;
            this.textBox1.Focus();
            this.Show();
        }

        /// <summary>
        /// Returns the target's bounds in the base element's coordinates: the target's origin is
        /// transformed and combined with its RenderSize.
        /// </summary>
        public Rect GetRectOfUIElement(UIElement uieTarget, UIElement uieBase)
        {
            GeneralTransform gtTarget = uieTarget.TransformToVisual(uieBase);
            Point position = gtTarget.Transform(new Point(0, 0));
            return new Rect(position, uieTarget.RenderSize);
        }

        /// <summary>
        /// Every text input event starts a background load.
        /// </summary>
        private void textBox1_TextInput(object sender, TextCompositionEventArgs e)
        {
            this.SearchButtonClick();
        }

        private void textBox1_TextInputUpdate(object sender, TextCompositionEventArgs e)
        {
        }
    }


    /// <summary>
    /// Links a LoadNotesActivity to a callback. The constructor subscribes to the activity's
    /// completion event, removing the handler first so it is never added twice. ThreadProc runs
    /// LoadNotes, and on completion the loaded string goes to the callback on the thread that
    /// raised the event.
    /// </summary>
    public class LoadNotesThreadWithState
    {
        Action<String> callbackdata;
        IProject project = null;
        String NoteString = String.Empty;

        LoadNotesActivity se = null;

        string MessageToPassing = String.Empty;
        public LoadNotesThreadWithState(LoadNotesActivity core, string messageToPassing, Action<string> callback)
        {
            MessageToPassing = messageToPassing;

            this.se = core;
            this.callbackdata = callback;

            se.OnLoadNotesComplete -= OnLoadCompleteAndActionBack;
            se.OnLoadNotesComplete += OnLoadCompleteAndActionBack;
        }

        public void ThreadProc()
        {

            se.LoadNotes();
        }

        private void OnLoadCompleteAndActionBack(object sender, EventArgs e)
        {
            if (callbackdata != null)
            {
                callbackdata(se.LoadedNoteXMLstring);
            }
        }
    }


    /// <summary>
    /// ToString writes each path followed by a newline; an empty list gives an empty string.
    /// </summary>
    public class NotesList
    {
        public List<String> NotePathList = new List<String>();

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            foreach (string path in this.NotePathList)
            {
                s.Append(path + Environment.NewLine);
            }
            return s.ToString();
        }
    }

    /// <summary>
    /// One row of the grid. Its values come from the Note attributes, with "&lt;*&gt;" for any
    /// attribute that is missing.
    /// </summary>
    public class NotesListData
    {
        public String title { get; set; }
        public String path { get; set; }

        public String author { get; set; }
        public String device { get; set; }

        public override string ToString()
        {
            return String.Format("title: {0}, path: {1}", title, path);
        }
    }


    /// <summary>
    /// LoadNotes reads a local XML file into LoadedNoteXMLstring, using "&lt;Null/&gt;" if the file
    /// cannot be loaded. It then raises OnLoadNotesComplete synchronously on the calling thread.
    /// client_OpenReadCompleted reads a response stream into the same field and raises the same
    /// event.
    /// </summary>
    public class LoadNotesActivity
    {
        public String LoadedNoteXMLstring = String.Empty;
        public XDocument xdoc = null;

        private List<XElement> pagescontent = null;//暫存json檔內pages部分用


        public EventHandler OnLoaded;
        public EventHandler OnLoadNotesUpdate;
        public EventHandler OnLoadNotesComplete;

        private DefaultProject project = null;
        /// <summary>
        /// The project is kept only when it is a DefaultProject; any other project, or null, leaves
        /// it null.
        /// </summary>
        public LoadNotesActivity(IProject prj)
        {
            if (prj != null)
            {
                if (prj is DefaultProject)
                {
                    project = prj as DefaultProject;
                }
            }
        }

        public void Initial()
        {
        }


        public void LoadNotes()
        {
            try
            {
                xdoc = XDocument.Load("sample-utf8.xml");
            }
            catch (Exception) { xdoc = XDocument.Parse("<Null/>"); }

            // XDocument.ToString writes the document without its XML declaration.
            LoadedNoteXMLstring = xdoc.ToString();

            if (OnLoadNotesComplete != null) OnLoadNotesComplete(null, EventArgs.Empty);
        }

        void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            System.IO.StreamReader reader = null;
            try
            {
                reader = new System.IO.StreamReader(e.Result);
                LoadedNoteXMLstring = reader.ReadToEnd();
                
            }
            catch (Exception)
            {
                // Any failure reading the response, including an error stored in e.Result, leaves
                // the "<Null/>" placeholder instead of a partial string.
                LoadedNoteXMLstring = "<Null/>";
            }
            if (OnLoadNotesComplete != null) OnLoadNotesComplete(null, EventArgs.Empty);
        }
    }



}
