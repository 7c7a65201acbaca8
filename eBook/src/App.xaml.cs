/*
 * Runs startup for the browser-hosted reader. On an http or https page it first downloads
 * config.xml into PlayFunction.DocConfig and only then runs InitialApp; otherwise InitialApp runs
 * at once. InitialApp decodes query-string and InitParams settings into Config and GlobalSetting,
 * then picks the source of index.xml: the host page (SetXMLContent, SetBookPath, SetData,
 * RequestExternalInformationResult), a download under BaseUrl, or the local Config.BookXML. Every
 * source ends in LoadXMLToeBook, whose CalvaVo queues LoadPageContent: project settings, expiry
 * check, password prompt, CheckIfNeedLoginFirst, then StartLoadContent. State is shared through
 * static Config, PlayFunction and GlobalSetting members.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows.Browser;
using System.Collections.Generic;
using System.Linq;
using eBook.Utility;
using eBook.Resources;
using eBook.Model;
using eBook.Control;
using System.Diagnostics;
using eBook.SessionService;
using System.ServiceModel;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO.IsolatedStorage;
namespace eBook
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Holds the index parsed by SetXMLContent; the same document is also stored in
        /// Config.indexXDocument, which the rest of the class reads.
        /// </summary>
        private XDocument indexXmlDocument;
        /// <summary>
        /// Root container for the external-index, external-information and meeting-hub paths.
        /// InitialApp shows a placeholder background in it, and LoadXMLToeBook later switches the
        /// CalvaVo into the same instance.
        /// </summary>
        private UserControlContainer ccontainer = new UserControlContainer();
        /// <summary>
        /// Lower-cased query-string keys with their raw values, filled by the first
        /// GetParameterFromURL call that finds a query string.
        /// </summary>
        public Dictionary<string, string> urlparams = new Dictionary<string, string>();

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void init()
        {
         
        }   

        /// <summary>
        /// Kept because on a platform launch InitialApp runs later, from the config.xml download
        /// callback, and still needs the InitParams.
        /// </summary>
        StartupEventArgs startupEventArgs;

        /// <summary>
        /// ezBook起始啟動事件
        /// </summary>
        /// <param name="sender">A reference to the object that initiated the event.</param>
        /// <param name="e">Instance of the class <see cref="System.Windows.StartupEventArgs"/> holding the startup event arguments</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {

            startupEventArgs = e;
            if (Utilities.GetRunningOnMode() == LaunchFrom.Platform)
            {
                string externalConfigURL = Utilities.GetURL() + @"/config.xml";
                externalConfigURL = externalConfigURL.Replace("file:///", "");
                Uri configURI = new Uri(externalConfigURL, UriKind.Absolute);
                Utilities.Log("外部設定檔路徑:" + configURI.AbsoluteUri);
                WebClient appclient = new WebClient();
                // On this path InitialApp is called only from the completion handler, so all
                // remaining startup waits for the config download, whether it succeeds or fails.
                appclient.OpenReadAsync(configURI);
                appclient.OpenReadCompleted += new OpenReadCompletedEventHandler(Appclient_OpenReadCompleted);

            }else{
                InitialApp();
            }

            // On the platform path this line runs before InitialApp has started.
            System.Diagnostics.Debug.WriteLine("APP-Initial-Complete");
        }

        void Appclient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // A failed download leaves PlayFunction.DocConfig at its previous value, and startup
            // continues with it.
            if (e.Error == null)
            {
                System.IO.Stream streamResult = e.Result;
                XDocument configDoc = XDocument.Load(streamResult);
                PlayFunction.DocConfig = configDoc;
            }
            else
            {
                Utilities.Log("載入外部設定檔失敗" + e.Error.InnerException);
                Utilities.Log(PlayFunction.DocConfig.ToString());
            }
            // Runs after both outcomes, so a missing config.xml does not stop the application.
            InitialApp();

          
        }

        /// <summary>
        /// Reads query values, decodes the Base64 ones into Config, maps the launch mode, applies
        /// InitParams and then chooses the book source. Later blocks read Config values set by
        /// earlier ones, so the order of the blocks matters.
        /// </summary>
        private void InitialApp()
        {
            if (Config.DebugMessageBoxEnable)
                System.Windows.MessageBox.Show("Application_Startup");
            

            #region 取得網址列中的參數
            System.Diagnostics.Debug.WriteLine("操作模式：" + GetLaunchMode());
            HtmlDocument htmlDoc = HtmlPage.Document;
            string mypageTitle = (string)htmlDoc.GetProperty("Title");

            String m_LaunchMode = GetLaunchMode();

            // Any non-empty value of "a" is shown in a message box.
            string test = GetParameterFromURL("a");
            if (test != string.Empty)
                MessageBox.Show(test);

            // Names are matched case-insensitively by GetParameterFromURL, and a missing parameter
            // reads as an empty string.
            string m_MaterialID = GetParameterFromURL("MaterialID");
            string m_LoginID = GetParameterFromURL("LoginID");
            string m_wsURL = GetParameterFromURL("wsURL");

            string mode = GetParameterFromURL("mode");

            string m_thumbURL = GetParameterFromURL("thumburl");
            string m_examURL = GetParameterFromURL("examURL");//考試問卷域名
            string m_NoteShare = GetParameterFromURL("NoteShare");  //筆記分享URL
            string m_NoteXMLURL = String.Empty;  //筆記XML URL
            string m_res = GetParameterFromURL("res");  //images URL

            string m_AccountURL = GetParameterFromURL("accountURL"); //帳號檢查url

            string m_NoteUrl = GetParameterFromURL("noteURL"); //筆記url

            string m_WaterMarkUrl = GetParameterFromURL("wtmurl");

            string m_NoteType = GetParameterFromURL("notetype");

            string m_NoteUploadUrl = GetParameterFromURL("noteupload");


            string m_ReadRecurl = GetParameterFromURL("recURL");

            string htmlTitleTemp = GetParameterFromURL("htmlTitle");

            string m_AppLang = GetParameterFromURL("Lang");


            string m_BaseUrl = GetParameterFromURL("BaseUrl");

            string m_WatermarkText = GetParameterFromURL("WatermarkText");

            string m_WatermarkOpacity = GetParameterFromURL("WaterMarkAlpha");


            // "GB" maps to zh-CN, "Big5" to zh-TW and "Eng" to en. Any other non-empty value
            // leaves Config.Language unchanged but still marks the language as set.
            if (!String.IsNullOrEmpty(m_AppLang))
            {
                if (m_AppLang == "GB")
                    Config.Language = "zh-CN";
                else
                    if (m_AppLang == "Big5")
                        Config.Language = "zh-TW";
                    else
                        if (m_AppLang == "Eng")
                            Config.Language = "en";

                Config.LanguageAlreadySet = true;
            }

            if (!String.IsNullOrEmpty(m_WaterMarkUrl))
            {
                Config.WaterMarkURL = Text.ConvertFromBase64ToString(m_WaterMarkUrl);
            }
            if (!String.IsNullOrEmpty(m_res))
            {
                // "res" sets the resource folder, but a BaseUrl in the same query replaces it
                // below, because that block runs later.
                Config.CustomizeResourcePath = Text.ConvertToString(Convert.FromBase64String(m_res));


            }

            if (!String.IsNullOrEmpty(m_ReadRecurl))
            {
                Config.ReadRecWebserviceURL = Text.ConvertToString(Convert.FromBase64String(m_ReadRecurl));
            }

            if (!String.IsNullOrEmpty(m_BaseUrl))
            {
                Config.BaseUrlBase64 = m_BaseUrl;
                Config.BaseUrl = Text.ConvertToString(Convert.FromBase64String(m_BaseUrl));

                
                Config.CustomizeBookXMLPath = Config.BaseUrl + "index.xml";
                Config.CustomizeResourcePath = Config.BaseUrl + "Resource/";
                Config.CustomizeBookMarkXMLPath= Config.BaseUrl + "bookmark.xml";
            }


            if (!String.IsNullOrEmpty(m_WatermarkText))
                Config.watermarkString = Text.ConvertToString(Convert.FromBase64String(m_WatermarkText));

            // The query value is a percentage: "40" becomes an opacity of 0.4.
            if (!String.IsNullOrEmpty(m_WatermarkOpacity))
                Config.WatermarkOpacity = double.Parse(m_WatermarkOpacity) / 100;

            if (!String.IsNullOrEmpty(htmlTitleTemp))
            {
                // Decoded here but applied only after the default title has been set, so it takes
                // precedence over that title.
                htmlTitleTemp = Text.ConvertToString(Convert.FromBase64String(htmlTitleTemp));
            }

            // Only the presence of a reading-record address is checked here; CheckIfNeedLoginFirst
            // can later clear it and tell the page "0".
            if(!String.IsNullOrEmpty(Config.ReadRecWebserviceURL))
            {
                try
                {
                    //通知網頁需要傳送閱讀記錄
                    HtmlPage.Window.Invoke("NeedToSendReadRec", "1");
                }
                catch (Exception ToException)
                {
                   MessageBox.Show(ToException.Message);
                }
            }

  
            
            // Unlike the other Base64 values, NoteShare and noteupload are decoded even when
            // empty.
            m_NoteXMLURL =   Text.ConvertFromBase64ToString(m_NoteShare);

            // "m" selects the meeting list and "e" or "ebook" the eBook list; anything else leaves
            // Config.NoteType as it was.
            if(m_NoteType=="m")
            {
                Config.NoteType = LoadNotesListWindow.noteListType.meeting;
            }
            else
                if((m_NoteType=="e")||(m_NoteType=="ebook"))
                {
                    Config.NoteType = LoadNotesListWindow.noteListType.ebook;
                }

            if(!String.IsNullOrEmpty(m_NoteUrl))
            Config.NoteListSourceService = Text.ConvertFromBase64ToString(m_NoteUrl);

            if (!String.IsNullOrEmpty(m_AccountURL))
                Config.AccountCheckingService = Text.ConvertFromBase64ToString(m_AccountURL);

            PlayFunction.NoteXMLURL = m_NoteXMLURL;
            PlayFunction.PracticingUserID=m_LoginID;
            PlayFunction.MaterialID = m_MaterialID;

            Config.NoteUploadWebserviceURL = Text.ConvertFromBase64ToString(m_NoteUploadUrl);


            if (String.IsNullOrEmpty(m_examURL))
            {
                Config.ExamWebserviceURL = Config.externalHostURL + "WebService/EbookExamService.asmx";
            }
            else
            {
                Config.ExamWebserviceURL = Text.ConvertFromBase64ToString(m_examURL);
            }


            if (String.IsNullOrEmpty(m_wsURL))
            {
                Config.WebserviceURL = Config.externalHostURL + "WebService/SimService.asmx";
            }
            else
            {
                Config.WebserviceURL = Text.ConvertFromBase64ToString(m_wsURL);
            }

            
            
            // ThumbMakerUrl returns an empty string for file-scheme or host-less XAPs, so a local
            // launch ends up with no thumbnail address.
            if (!String.IsNullOrEmpty(m_thumbURL))
                Config.MakeThumbDynamicallyURL = Text.ConvertFromBase64ToString(m_thumbURL);
            else
            {//未指定時使用服務端的DisplaySmallPicture.ashx產生縮圖
                Config.MakeThumbDynamicallyURL = ThumbMakerUrl();
            }


            switch (m_LaunchMode)
            {
                case "normal":
                    Config.SelectedLaunchMode = LaunchMode.Normal;
                    break;
                case "ezl":   //學習模式
                    Config.SelectedLaunchMode = LaunchMode.Learning;
                    break;
                case "ezo":   //操作模式
                    Config.SelectedLaunchMode = LaunchMode.Operating;
                    break;
                default:
                    Config.SelectedLaunchMode = LaunchMode.Normal;
                    break;
            }

            // 非操作模式或缺少webservice網址時通知網頁
            if (Config.SelectedLaunchMode != LaunchMode.Operating || string.IsNullOrEmpty(Config.WebserviceURL))
            {
                // A failing call, for example on a page without exitOK, is ignored so startup
                // continues.
                try
                {
                    HtmlPage.Window.Invoke("exitOK");
                }
                catch (Exception NoneeToHandle)
                {
                }
            }

            // One of two fixed titles is chosen by Config.ProjectVersion; htmlTitle, when given,
            // replaces it right after.
            htmlDoc.SetProperty("Title", Config.ProjectVersion == "1" ? "ShineCue電子書" : "SimMAGIC");

            if (!String.IsNullOrEmpty(htmlTitleTemp))
                HtmlPage.Document.SetProperty("title",htmlTitleTemp);
 #endregion
            
#region Silverlight所傳入的參數
            // Any exception inside the loop skips the remaining InitParams and is logged; the
            // startup steps after this region still run.
            try
            {
                GlobalSetting.VersionControl = 1;
                if (startupEventArgs.InitParams != null)
                {
                    GlobalSetting.VersionControl = 1; //沒有參數也要有版本
                    foreach (var item in startupEventArgs.InitParams)
                    {
                        // Every init param is stored as an application resource under its own key,
                        // including keys that none of the checks below use.
                        Resources.Add(item.Key, item.Value);

                        if (item.Key == "ExtMode")
                        {
                            switch (item.Value)
                            {
                                case "1"://通用簡報
                                    GlobalSetting.VersionControl = 1;
                                    break;
                                case "2"://有考試模組與問卷
                                    GlobalSetting.VersionControl = 2;
                                    break;
                                default:
                                    GlobalSetting.VersionControl = 1;
                                    break;
                            }
                        }

                        if (item.Key == "TBBGC")  //主視窗背景設定參數--小白板類型
                        {
                            switch (item.Value)
                            {
                                case "Q":
                                    Config.TBBGC = "Q";
                                    break;
                                case "G":
                                    Config.TBBGC = "G";
                                    break;
                                case "NO":
                                    Config.TBBGC = "NO";
                                    break;
                                default:
                                    Config.TBBGC = "Q";
                                    break;
                            }
                        }

                        if (item.Key == "SEBTN") //顯示測驗按鈕(0:不要顯示，1:顯示)
                        {
                            switch (item.Value)
                            {
                                case "0":
                                    Config.ShowExamButton = "0";
                                    break;
                                case "1":
                                    Config.ShowExamButton = "1";
                                    break;
                                default:
                                    Config.ShowExamButton = "0";
                                    break;
                            }
                        }

                        if (item.Key == "LRGBGIMG")  //RG型背景圖左右變更顯示(0:預設 1:左右鏡射處理)
                        {
                            switch (item.Value)
                            {
                                case "0":
                                    Config.BackgroundImageSelection = "0";
                                    break;
                                case "1":
                                    Config.BackgroundImageSelection = "1";
                                    break;
                                default:
                                    Config.BackgroundImageSelection = "0";
                                    break;
                            }
                        }

                        #region 開啟操作紀錄功能
                        // Only ELCR is compared case-insensitively; the other keys must match
                        // exactly.
                        if (item.Key.ToUpper() == "ELCR")
                        {
                            switch (item.Value)
                            {
                                case "0":
                                    SingletonOperationRecorder.Instance.enable = false;
                                    break;
                                case "1":
                                    SingletonOperationRecorder.Instance.enable = true;
                                    break;
                                default:
                                    SingletonOperationRecorder.Instance.enable = false;
                                    break;
                            }
                        }

                        // These checks run once per init param, after the ELCR switch, so each
                        // pass can override ELCR. Trace: ELCR=0, mode "norecord", an empty wsURL
                        // and OperactionState Initial end with the recorder enabled, because the
                        // Initial check comes last.
                        if (mode.ToLower() == "norecord") //在操作模式底下，記錄功能可以關閉
                            SingletonOperationRecorder.Instance.enable = false;
                        else if (!string.IsNullOrEmpty(m_wsURL)) //操作模式要開啟記錄功能
                            SingletonOperationRecorder.Instance.enable = true;


                        if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Initial)
                            SingletonOperationRecorder.Instance.enable = true; //操作機系的預設是啟用
                        #endregion
                    }
                }
            }
            catch (Exception oneProblem)
            {
                Debug.WriteLine(oneProblem.ToString());
                Utilities.Log(oneProblem.Message + oneProblem.StackTrace);
            }
            #endregion
            // Needs Config.ApplicationRunningOn; only the platform case derives RemoteWebAddress.
            initialLocationModeService();

            // Exposes a MyScriptableManagedType instance to page script under the name "xap".
            MyScriptableManagedType myscriptableobj = new MyScriptableManagedType();
            HtmlPage.RegisterScriptableObject("xap", myscriptableobj);

            Config.ApplicationExecutingMode = GetExecutingType();

            //學習、操作模式時不分頁
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                Config.SinglePageTurn = "0";//不分頭
            }



            // The book is built only for the "cy" style with a valid entry page; otherwise a
            // message is shown and no root visual is assigned.
            if (Config.StyleVersion == "cy" && IsLeaglEntrance())
            {
                // In these branches the book arrives later from outside, so only a placeholder
                // with the default background is shown now. RootVisual is the shared container
                // that LoadXMLToeBook fills afterwards.
                if (Config.useExternalIndexXML || Config.UseExternalInformation)
                {
                    ImageBrush defaultBG = new ImageBrush();
                    defaultBG.ImageSource = new BitmapImage(new Uri(@"/eBook;component/Images/DefaultBG.jpg", UriKind.Relative));
                    Grid defaultBGGrid = new Grid { Background = defaultBG };
                    UserControl userControl = new UserControl();
                    userControl.Content = defaultBGGrid;
                    ccontainer.SwitchControl(userControl);
                    RootVisual = ccontainer;
                }
                else if (Config.meetingHubOnlineResource)
                {
                    // Same placeholder as above, for the meeting-hub source.
                    ImageBrush defaultBG = new ImageBrush();
                    defaultBG.ImageSource = new BitmapImage(new Uri(@"/eBook;component/Images/DefaultBG.jpg", UriKind.Relative));
                    Grid defaultBGGrid = new Grid { Background = defaultBG };
                    UserControl userControl = new UserControl();
                    userControl.Content = defaultBGGrid;
                    ccontainer.SwitchControl(userControl);
                    RootVisual = ccontainer;
                }
                else if (!String.IsNullOrEmpty(Config.CustomizeBookXMLPath))
                {
                    #region 下載外部的index.xml和bookmark.xml
                    // The bookmark file is requested only after a non-empty index has arrived.
                    // LoadXMLToeBook runs once the bookmark request ends, whether it succeeded or
                    // not.
                    WebClient bookXMLClient = new WebClient();

                    bookXMLClient.DownloadStringCompleted += (ss, ee) =>
                    {
                        if (!String.IsNullOrEmpty(ee.Result))
                        {
                            Config.indexXDocument = XDocument.Parse(ee.Result); //書碼檔記錄在Config.indexXDocument

                            WebClient bookmarkXMLClient = new WebClient();
                            bookmarkXMLClient.DownloadStringCompleted += (ss2, ee2) =>
                            {
                                // Reading Result of a failed download throws, so this try lets the
                                // book load without bookmarks.
                                try
                                {
                                    if (!String.IsNullOrEmpty(ee2.Result))
                                        Config.bookmarkXDocument = XDocument.Parse(ee2.Result);     //書籤檔記錄在Config.bookmarkXDocument
                                }
                                catch (Exception ee22)
                                {
                                    Utilities.Log("Load CustomizeBookXML occur error" + ee22.Message + ee22.StackTrace);
                                }
                                LoadXMLToeBook(Config.indexXDocument);
                            };

                            bookmarkXMLClient.DownloadStringAsync(new Uri(Config.CustomizeBookMarkXMLPath));
                        }
                    };

                    // RootVisual stays unset on this path until LoadXMLToeBook assigns a new
                    // container.
                    bookXMLClient.DownloadStringAsync(new Uri(Config.CustomizeBookXMLPath)); 
                    #endregion

                }
                else
                {
                    // The local index is loaded synchronously. A bookmark file that cannot be
                    // loaded is logged, and the book loads without one.
                    XDocument root = XDocument.Load(Config.BookXML);
                    Config.indexXDocument = root;
                    try
                    {
                        Config.bookmarkXDocument = XDocument.Load(Config.BookMarkXML);
                    }
                    catch (Exception ee22)
                    {
                        Utilities.Log("Load BookMarkXML occur error" + ee22.Message + ee22.StackTrace);
                    }


                    LoadXMLToeBook(Config.indexXDocument);
                }

       
            }
            else
            {
                // The message includes Config.StyleVersion, since either the style or the entry
                // page can cause the rejection.
                MessageBox.Show("IsLeaglEntrance error   or  StyleVersion = " + Config.StyleVersion);
            }
        }

        /// <summary>
        /// Asks the host page for data; the replies arrive through other public methods rather than
        /// as return values. Only the first matching source is used, in this order: external
        /// information, external index, meeting hub, then the "ey" button group.
        /// </summary>
        public void LoadXml()
        {
            //integartion mode & meeting hub
            if (Config.UseExternalInformation)
            {
                // External information is delivered through the NotificationCenter observer
                // registered here, which names RequestExternalInformationResult as its callback.
                HtmlPage.Window.Invoke("RequestXMLContent", "");
                SocketLibrary.NotificationCenter.defaultCenter.registObserver(this, RequestExternalInformationResult, "RequestExternalInformationResult");
                MyScriptableManagedType.CommandToWPF("RequestExternalInformation", null);
            }else if (Config.useExternalIndexXML)
            {
                
                HtmlPage.Window.Invoke("RequestXMLContent", "");
                try
                {
                    // Each request carries a tag that SetData recognises as a prefix. The Invoke
                    // calls run in order, and a failing one skips the rest, with the error both
                    // shown and logged.
                    HtmlPage.Window.Invoke("RequestWebServiceHost");
                    HtmlPage.Window.Invoke("RequestData", "[BOOKNAME]");
                    HtmlPage.Window.Invoke("RequestData", "[ROOMID]");
                    HtmlPage.Window.Invoke("RequestData", "[LOGINID]");
                    HtmlPage.Window.Invoke("RequestData", "[PASSWORD]");
                    HtmlPage.Window.Invoke("RequestData", "[departmentName]");
                    HtmlPage.Window.Invoke("RequestData", "[IPAddress]");
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Invoke Error :" + ee.ToString());
                    Utilities.Log("Invoke Error :" + ee.ToString());
                }
            }
            else if (Config.meetingHubOnlineResource)
            {
                //毋須下載外部的index.xml
                //index.xml的路徑由網頁傳入
                //再執行request book name room id
                try
                {
                    // Unlike the external-index branch, this one also asks for [WaterMarkAlpha],
                    // and a failing call is only logged, not shown.
                    HtmlPage.Window.Invoke("RequestBookPath");
                    HtmlPage.Window.Invoke("RequestWebServiceHost");
                    HtmlPage.Window.Invoke("RequestData", "[BOOKNAME]");
                    HtmlPage.Window.Invoke("RequestData", "[ROOMID]");
                    HtmlPage.Window.Invoke("RequestData", "[LOGINID]");
                    HtmlPage.Window.Invoke("RequestData", "[PASSWORD]");
                    HtmlPage.Window.Invoke("RequestData", "[departmentName]");
                    HtmlPage.Window.Invoke("RequestData", "[IPAddress]");
                    HtmlPage.Window.Invoke("RequestData", "[WaterMarkAlpha]");
                }
                catch (Exception ee)
                {
                    Utilities.Log("Invoke Error :" + ee.ToString());
                }
            }
            else if (Config.ButtonGroup == "ey")
            {
                //To javascript get data from outer container
                try
                {
                    // Only the login state and account are requested; SetData stores them in
                    // GlobalSetting.
                    HtmlPage.Window.Invoke("RequestData", "[ISLOGIN]");
                    HtmlPage.Window.Invoke("RequestData", "[LOGINACCOUNT]");
                }
                catch (Exception ee)
                {
                    Utilities.Log("Invoke RequestData Error :" + ee.Message);
                }

            }
        }

        /// <summary>
        /// "ObjectBase64String" is deserialised into GlobalSetting.ExternalInformation, and each
        /// known key, when present, is copied into Config or GlobalSetting. Any exception stops the
        /// remaining keys and is logged, while values copied before it stay.
        /// </summary>
        private void RequestExternalInformationResult(object obj, Dictionary<string, object> dictionary)
        {
            try
            {
                string objectBase64String = dictionary["ObjectBase64String"] as string;
                // A non-string value comes out as null and is turned into ArgumentNullException,
                // and a missing key throws from the indexer; both end in the outer catch.
                if (null == objectBase64String)
                    throw new ArgumentNullException("objectBase64String");

                GlobalSetting.ExternalInformation = Utilities.Deserialize(objectBase64String, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
                // A payload that does not come back as that dictionary type ends processing
                // without changing any setting.
                if (null == GlobalSetting.ExternalInformation)
                {
                    return;
                }

                if (GlobalSetting.ExternalInformation.ContainsKey("ReturnButtonImage"))
                {
                    // The image arrives Base64-encoded, and the same source is applied to all
                    // three tool panels.
                    var returnButtonImageSource = Base64.ByteArrayToImage(Convert.FromBase64String(GlobalSetting.ExternalInformation["ReturnButtonImage"].ToString())); 
                    PlayFunction.CalvaVo.iPadToolsPanel.ReturnButtonImageSource = returnButtonImageSource.Source;
                    PlayFunction.CalvaVo.showiPadToolsPanel.ReturnButtonImageSource = returnButtonImageSource.Source;
                    PlayFunction.CalvaVo.iPadToolsPanelRightSide.ReturnButtonImageSource = returnButtonImageSource.Source;                   
                }

                if (GlobalSetting.ExternalInformation.ContainsKey("LoginID"))
                {
                    Config.LoginID = GlobalSetting.ExternalInformation["LoginID"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("Password"))
                {
                    Config.Password = GlobalSetting.ExternalInformation["Password"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("HostURL"))
                {
                    Config.externalHostURL = GlobalSetting.ExternalInformation["HostURL"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("BookName"))
                {
                    Config.currentBookName = GlobalSetting.ExternalInformation["BookName"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("UserRole"))
                {
                    // The value is parsed as an integer and cast to Enums.UserRole.
                    GlobalSetting.UserRole = (Enums.UserRole)int.Parse(GlobalSetting.ExternalInformation["UserRole"].ToString());
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("BookLocalization"))
                {
                    // BookLocalization is itself a serialised string, deserialised into a
                    // string-to-string dictionary.
                    Config.Localization = Utilities.Deserialize(GlobalSetting.ExternalInformation["BookLocalization"] as string, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("UserName"))
                {
                    Config.LoginUserName = GlobalSetting.ExternalInformation["UserName"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("IsRecordByExternal"))
                {
                    // bool.Parse accepts "True" or "False" in any case; anything else throws and
                    // ends processing of the remaining keys.
                    Config.IsRecordByExternal = bool.Parse(GlobalSetting.ExternalInformation["IsRecordByExternal"].ToString());
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("CourseID"))
                {
                    GlobalSetting.CourseID = GlobalSetting.ExternalInformation["CourseID"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("UserEMail"))
                {
                    Config.LoginUserEMail = GlobalSetting.ExternalInformation["UserEMail"].ToString();
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("ClassID"))
                {
                    GlobalSetting.ClassID = GlobalSetting.ExternalInformation["ClassID"].ToString();
                }

                Config.ExamWebserviceURL = Config.externalHostURL + "WebService/EbookExamService.asmx";
                Config.WebserviceURL = Config.externalHostURL + "WebService/SimService.asmx";

                if (GlobalSetting.ExternalInformation.ContainsKey("DefaultEnableSync"))
                {
                    // true.Equals is true only for a boxed bool true; the string "True" reads as
                    // false here.
                    Config.DefaultEnableSync = true.Equals(GlobalSetting.ExternalInformation["DefaultEnableSync"]);
                }
                if (GlobalSetting.ExternalInformation.ContainsKey("Language"))
                {
                    // The culture is applied immediately, falling back to zh-TW if ChangeCulture
                    // rejects it.
                    Config.Language = GlobalSetting.ExternalInformation["Language"].ToString();
                    Config.LanguageAlreadySet = true;
                    LanguageResource l = new LanguageResource();
                    try
                    {
                        l.ChangeCulture(Config.Language);
                    }
                    catch (Exception)
                    {
                        l.ChangeCulture("zh-TW");
                    }
                }


                if (
                    GlobalSetting.ExternalInformation.ContainsKey("EnableNoteSave"))
                {
                    // The opposite rule from DefaultEnableSync: only the exact string "True"
                    // enables the option, so a bool true or "true" reads as false.
                    Config.EnableNoteSave = ("True").Equals(GlobalSetting.ExternalInformation["EnableNoteSave"]);
                }
                if (
                    GlobalSetting.ExternalInformation.ContainsKey("EnableIRS"))
                {
                    Config.EnableIRS = ("True").Equals(GlobalSetting.ExternalInformation["EnableIRS"]);
                }
                // Both keys must be present. The opacity is used as given, not divided by 100 as
                // the query-string and [WaterMarkAlpha] values are.
                if (GlobalSetting.ExternalInformation.ContainsKey("watermarkString") && GlobalSetting.ExternalInformation.ContainsKey("WatermarkOpacity"))
                {
                    Config.watermarkString = GlobalSetting.ExternalInformation["watermarkString"].ToString();
                    Config.WatermarkOpacity = double.Parse(GlobalSetting.ExternalInformation["WatermarkOpacity"].ToString());
                    try
                    {
                        // The watermark is redrawn at once only when a motherboard view already
                        // exists; an error here is logged without ending the method.
                        if (ViewUtility.CurrentMotherboard != null)
                        {
                            ViewUtility.CurrentMotherboard.ImageSection.initailOnlineWatermark();
                        }
                    }
                    catch (Exception ee)
                    {
                        Utilities.Log("RequestExternalInformationResult call initailOnlineWatermark occour error" + ee.ToString());
                    }
                }

                if (GlobalSetting.ExternalInformation.ContainsKey("RoomID"))
                {
                    Config.RoomID = GlobalSetting.ExternalInformation["RoomID"].ToString();
                }
                // Written only when every step above finished without an exception.
                PlayFunction.CalvaVo.silverlightWirteLog("Load External Information Complete!!");
            }
            catch (Exception ee)
            {
                Utilities.Log("Load External Information occure error:" + ee.Message + ee.StackTrace);
            }

        }
        /// <summary>
        /// 整合的功能用來接收網頁端指定書碼路徑
        /// </summary>
        /// <param name="str"></param>
        public void SetData(String str)
        {
            // Each message starts with a tag, and the value is what follows it, cut off by the
            // tag's length: "[ROOMID]A12" gives "A12", with a tag length of 8. A tag must start at
            // index 0; unknown tags and "[Orientation]" are ignored. Each branch catches its own
            // exceptions.
            if (str.IndexOf("[BOOKNAME]") == 0)
            {
                try
                {
                    // "[BOOKNAME]" is 10 characters long.
                    string strtmp = str.Substring(10, str.Length - 10);
                    Config.currentBookName = strtmp;
                }
                catch (Exception ee)
                {
                    Utilities.Log("Load BOOKNAME occure error: data:" + str + " error: " + ee.Message + ee.StackTrace);
                }

            }
            else if (str.IndexOf("[ROOMID]") == 0)
            {
                try
                {
                    string strtmp = str.Substring(8, str.Length - 8);

                    Config.RoomID = strtmp;
                }
                catch (Exception ee)
                {
                    Utilities.Log(ee.Message + ee.StackTrace);
                }
            }
            else if (str.IndexOf("[LOGINID]") == 0)
            {
                try
                {
                    // "[LOGINID]" is 9 characters long.
                    string strtmp = str.Substring(9, str.Length - 9);

                    Config.LoginID = strtmp;
                }
                catch (Exception ee)
                {
                    Utilities.Log(ee.Message + ee.StackTrace);
                }
            }
            else if (str.IndexOf("[PASSWORD]") == 0)
            {
                try
                {
                    // "[PASSWORD]" is 10 characters; unlike the first three tags, failures here
                    // are not logged.
                    string strtmp = str.Substring(10, str.Length - 10);

                    Config.Password = strtmp;
                }
                catch (Exception ee)
                {

                }
            }
            else if (str.IndexOf("[departmentName]") == 0)
            {
                try
                {
                    // "[departmentName]" is 16 characters, the same length as "[WaterMarkAlpha]".
                    string strtmp = str.Substring(16, str.Length - 16);

                    Config.departmentName = strtmp;
                }
                catch (Exception ee)
                {

                }
            }
            else if (str.IndexOf("[IPAddress]") == 0)
            {
                try
                {
                    // "[IPAddress]" is 11 characters long.
                    string strtmp = str.Substring(11, str.Length - 11);

                    Config.IPAddress = strtmp;
                }
                catch (Exception ee)
                {

                }
            }
            else if (str.IndexOf("[WaterMarkAlpha]") == 0)
            {
                try
                {
                    string stringtmp = str.Substring(16, str.Length - 16);

                    // The value is a percentage: "[WaterMarkAlpha]40" gives 0.4, and a value that
                    // does not parse also gives 0.4.
                    Config.WatermarkOpacity = double.Parse(stringtmp) / 100;
                }
                catch (Exception ee)
                {
                    Config.WatermarkOpacity = 0.4;
                }
            }
            else if (str.IndexOf("[ISLOGIN]") == 0)
            {//for meeting hub use
                try
                {
                    string strtmp = str.Substring(9, str.Length - 9);
                    
                    // The comparison ignores case; any value other than "true" sets
                    // GlobalSetting.isLogin to false.
                    if (strtmp.ToLower() == "true")
                    {
                        GlobalSetting.isLogin = true;
                    }
                    else
                    {
                        GlobalSetting.isLogin = false;
                    }
                }
                catch (Exception ee)
                {

                }
            }
            else if (str.IndexOf("[LOGINACCOUNT]") == 0)
            {
                try
                {
                    // "[LOGINACCOUNT]" is 14 characters long.
                    string strtmp = str.Substring(14, str.Length - 14);

                    GlobalSetting.meetingHubAccount = strtmp;
                }
                catch (Exception ee)
                {

                }
            }
            else if (str.IndexOf("[Orientation]") == 0)
            {
            }
        }

        public void setExternalHostURL(String hostUrl)
        {
            // Only the host is stored; the web service addresses are not rebuilt here.
            Config.externalHostURL = hostUrl;
        }

        //外部定義 書碼路徑(index.xml,bookmark.xml ,moneysign.xml,sound,resource....等等.)
        public void SetBookPath(String bookpath)
        {
            // Derives the three book paths from bookpath, which must end in "/" because they are
            // appended directly. It then downloads index.xml and bookmark.xml in turn before
            // LoadXMLToeBook.
            try
            {
                Config.BaseUrl = bookpath;
                Config.CustomizeBookXMLPath = Config.BaseUrl + "index.xml";
                Config.CustomizeResourcePath = Config.BaseUrl + "Resource/";
                Config.CustomizeBookMarkXMLPath = Config.BaseUrl + "bookmark.xml";

                WebClient bookXMLClient = new WebClient();

                bookXMLClient.DownloadStringCompleted += (ss, ee) =>
                {
                    if (!String.IsNullOrEmpty(ee.Result))
                    {
                        Config.indexXDocument = XDocument.Parse(ee.Result);
                        WebClient bookmarkXMLClient = new WebClient();
                        bookmarkXMLClient.DownloadStringCompleted += (ss2, ee2) =>
                        {
                            try
                            {
                                if (!String.IsNullOrEmpty(ee2.Result))
                                    Config.bookmarkXDocument = XDocument.Parse(ee2.Result);
                            }
                            catch (Exception ee22)
                            {
                                Utilities.Log("Parse BookMarkXML occur error:" + ee22.Message + ee22.StackTrace);
                            }
                            LoadXMLToeBook(Config.indexXDocument);
                        };

                        bookmarkXMLClient.DownloadStringAsync(new Uri(Config.CustomizeBookMarkXMLPath));
                    }
                };

                bookXMLClient.DownloadStringAsync(new Uri(Config.CustomizeBookXMLPath));

            }
            catch (Exception ee)
            {
                // The catch covers only the path setup and the start of the download; exceptions
                // inside the completion handlers are raised later, outside it.
                MessageBox.Show("SetXMLContent error " + ee.ToString());
            }
        }
        //外部定義index.xml內容，之後再要求bookmark.xml
        public void SetXMLContent(String indexXmlStr, String bookpath, String Lang)
        {
            try
            {
                // Parses the index supplied by the page. The book is built later, by
                // SetBookmarkXMLContent, after the page has been asked for the bookmark file.
                indexXmlDocument = XDocument.Parse(indexXmlStr);
                Config.indexXDocument = indexXmlDocument;
                // The resource folder uses backslashes, as for a local folder: "C:\Books\B1" gives
                // "C:\Books\B1\Resource\".
                Config.CustomizeResourcePath = bookpath + "\\Resource\\";
                // Only zh-TW, zh-CN and en change Config.Language, but any non-empty Lang marks
                // the language as set.
                if (!string.IsNullOrEmpty(Lang))
                {
                    if (Lang == "zh-TW")
                        Config.Language = Lang;
                    else
                        if (Lang == "zh-CN")
                            Config.Language = Lang;
                        else
                            if (Lang == "en")
                                Config.Language = "en";


                    Config.LanguageAlreadySet = true;
                }
                HtmlPage.Window.Invoke("RequestBookmarkXMLContent","");
            }
            catch (Exception ee)
            {
                MessageBox.Show("SetXMLContent error " + ee.ToString());
            }
        }

        /// <summary>
        /// A parse error is shown, yet LoadXMLToeBook still runs because it sits after the try. The
        /// book then loads without bookmarks, or with any bookmark document already in Config.
        /// </summary>
        public void SetBookmarkXMLContent(String bookmarkXmlStr, String bookpath, String Lang)
        {
            try
            {
                //回傳-1表示沒有書籤檔
                if (bookmarkXmlStr != "-1")
                {
                    XDocument bookmarkmlss = XDocument.Parse(bookmarkXmlStr);
                    Config.bookmarkXDocument = bookmarkmlss; 
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("SetXMLContent error " + ee.ToString());
            }
            LoadXMLToeBook(Config.indexXDocument);

        }



        void LoadXMLToeBook(XDocument indexmlss)
        {
            // Book information is initialised from the index before the page exists.
            BookUtility.Instance.InitBookInfo(indexmlss);

            CalvaVo myPage = new CalvaVo();
            // BeginInvoke defers LoadPageContent until after this Loaded handler has returned; the
            // culture falls back to zh-TW if Config.Language is rejected.
            myPage.Loaded += (ss, ee) =>
            {
                myPage.Dispatcher.BeginInvoke(new delegateLoadPageContent(LoadPageContent), myPage);

                LanguageResource l = new LanguageResource();
                try
                {
                    l.ChangeCulture(Config.Language);
                }
                catch (Exception)
                {
                    l.ChangeCulture("zh-TW");
                }
            };
            // The page is registered with this controller and with PlayFunction before it is
            // shown, so PlayFunction.CalvaVo already points at it when LoadPageContent and
            // AutoPlay use it.
            myPage.SetController(this);// set the MainPage controller back to Control.            
            PlayFunction.SetPcCalvaVo(myPage);

            // The external and meeting-hub paths reuse the container that InitialApp already made
            // the root visual. The download and local paths left RootVisual unset, so a new
            // container is assigned here.
            if (Config.useExternalIndexXML || Config.UseExternalInformation)
            {
                ccontainer.SwitchControl(myPage);
            }else if (Config.meetingHubOnlineResource)
            {
                ccontainer.SwitchControl(myPage);
            }
            else
            {
                RootVisual = new UserControlContainer();
                ((UserControlContainer)RootVisual).SwitchControl(myPage);
            }
        }

        void initialLocationModeService()
        {

            if (Config.ApplicationRunningOn == LaunchFrom.Platform)  //遠端網系取得XML，下面分解網路位置程式編碼
            {
                if (string.IsNullOrEmpty(Config.RemoteWebAddress))
                {
                    String htmlUrl = HtmlPage.Document.DocumentUri.AbsoluteUri;
                    Config.RemoteWebAddress = htmlUrl.Substring(0, htmlUrl.LastIndexOf("/") + 1);
                }
            }
        }



        private delegate void delegateLoadPageContent(CalvaVo calvavo);

        public void OnLoadPageComplete(object sender, EventArgs e)
        {
            DispatcherTimer autoPlayTimer = new DispatcherTimer();
            // Uses a 100 ms interval, and AutoPlay stops the timer on its first tick.
            // LoadPageContent calls this method right after showing the password control, so the
            // timer does not wait for the password.
            autoPlayTimer.Interval =  new TimeSpan(0,0,0,0,100);
            autoPlayTimer.Tick += AutoPlay;

            // Learning and Operating hide the content grid and always start autoplay; other modes
            // start it only when AutoPlayAtStar is "1".
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                PlayFunction.CalvaVo.ContentGrid.Visibility = Visibility.Collapsed;
                autoPlayTimer.Start();
            }
            else
            {
                if (Config.AutoPlayAtStar == "1")
                    autoPlayTimer.Start();
            }
        }

        private void LoadPageContent(CalvaVo calvavo)
        {


#region 取得XML和其他版本資訊
            if (Config.DebugMessageBoxEnable)
                MessageBox.Show("Start LoadPageContent");

            // Expects a fixed root element with a Project child; the values read here are used by
            // later steps and by the expiry check.
            XDocument indexXDoc = Config.indexXDocument;

            XElement xe_Project = indexXDoc.Element("Dorsatro.EzSTEP")
                                           .Element("Project");

            Config.IndexXMLVersion = Data.GetSpecifiedXMLnodeValue(xe_Project, "Version");
            if(Data.GetSpecifiedXMLnodeValue(xe_Project, "OperationRecordVersion")!=null)
            {
                double version;
                // A value that does not parse leaves the version at 0.
                double.TryParse(Data.GetSpecifiedXMLnodeValue(xe_Project, "OperationRecordVersion"), out version);
                Config.OperationRecordVersion = version;
            }

            try
            {
                // Each watermark and identifier setting is copied only when the index has it, so
                // existing values stay otherwise; any error is shown and the method continues.
                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "CenterWatermark") != null)
                    GlobalSetting.CenterWatermark = Data.GetSpecifiedXMLnodeValue(xe_Project, "CenterWatermark");

                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "Watermark") != null)
                    GlobalSetting.Watermark = Data.GetSpecifiedXMLnodeValue(xe_Project, "Watermark");

                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkType") != null)
                    GlobalSetting.WatermarkType = Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkType");

                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkHorizontalAlignment") != null)
                    GlobalSetting.WatermarkHorizontalAlignment = Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkHorizontalAlignment");

                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkVerticalAlignment") != null)
                    GlobalSetting.WatermarkVerticalAlignment = Data.GetSpecifiedXMLnodeValue(xe_Project, "WatermarkVerticalAlignment");

                if (Data.GetSpecifiedXMLnodeValue(xe_Project, "Identifier") != null)
                    Config.Identifier = Data.GetSpecifiedXMLnodeValue(xe_Project, "Identifier");
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
#endregion

#region 版權宣告

            // An expired book hides the root visual, shows the message, asks the page to exit and
            // finally empties the page element silverlightControlHost; nothing else is loaded.
            if(IsEBookExpired() )
            {
                Application.Current.RootVisual.Visibility = Visibility.Collapsed;
                MessageBox.Show(Localization.eBookExpired);

                try
                {
                    HtmlPage.Window.Invoke("exitOK");
                }
                catch(Exception ee)
                {
                    Utilities.Log(ee.Message+ee.StackTrace);
                }

                HtmlPage.Window.Eval("document.getElementById(\"silverlightControlHost\").innerHTML =\"\""); 
            }
            else
            {
                    // Otherwise a collapsed password control is placed in grid row 1 of the layout
                    // root, and its OnPass handler continues with CheckIfNeedLoginFirst.
                    eBookPassword eb = new eBookPassword();
                    eb.Visibility = Visibility.Collapsed;
                    eb.OnPass += (ss,ee) => 
                    { 
                        CheckIfNeedLoginFirst(calvavo);
                     };
                    ((Panel)PlayFunction.CalvaVo.LayoutRoot).Children.Add(eb);

                    DropShadowEffect dse = new DropShadowEffect();
                    dse.Color = Colors.Black;
                    dse.Direction = -45;
                    dse.ShadowDepth = 25;
                    dse.BlurRadius = 6;
                    dse.Opacity = 0.3;
                    eb.Effect = dse;

                    eb.SetValue(Grid.RowProperty, 1);

                    // The plugin takes keyboard focus so the password control can receive typing.
                    System.Windows.Browser.HtmlPage.Plugin.Focus();

                    eb.Initial();
                    OnLoadPageComplete( null,null);
            }
#endregion
        }

        /// <summary>
        /// 當書使用者輸入密碼要登入時，先向服務器端取得MD5認證
        /// </summary>
        /// <param name="calvavo"></param>
        private void CheckIfNeedLoginFirst(CalvaVo calvavo)
        {
            // Without a reading-record address, content loads at once and the page is told "0".
            // Otherwise a SessionService address is built from the XAP's own scheme, host and
            // port, and the password hash is fetched before loading.
            if (Config.DebugMessageBoxEnable)
                MessageBox.Show("CheckIfNeedLoginFirst"); 

            if (!String.IsNullOrEmpty(Config.ReadRecWebserviceURL))//還要setsessionService之後才執行設定
            {
                #region 字串組合拆解檢查SessionService位置正確才繼續，否則apl-container會hang住導致Pending清單中有東西
                {
                    string strSessionService = string.Empty;

                    string patternReadingRecordsService = @"{0}://{1}:{2}/webservice/SessionService.asmx";

                    Uri uriReadingRecordsService = Application.Current.Host.Source;
                    if (!string.IsNullOrEmpty(uriReadingRecordsService.Host))
                        strSessionService = string.Format(patternReadingRecordsService,
                            uriReadingRecordsService.Scheme,
                            uriReadingRecordsService.Host,
                            uriReadingRecordsService.Port);

                    if (String.IsNullOrEmpty(strSessionService))
                    {
                        // With no service address, reading records are turned off by clearing the
                        // URL, content loads and the page is told "0".
                        Config.ReadRecWebserviceURL = string.Empty;
                        StartLoadContent(calvavo);
                        HtmlPage.Window.Invoke("NeedToSendReadRec", "0");
                        return;
                    }


                    EndpointAddress endpoint = new EndpointAddress(strSessionService);
                    var m_binding = new System.ServiceModel.BasicHttpBinding(
                        string.Equals(uriReadingRecordsService.Scheme, "https", StringComparison.OrdinalIgnoreCase)
                            ? System.ServiceModel.BasicHttpSecurityMode.Transport
                            : System.ServiceModel.BasicHttpSecurityMode.None);
                    SessionServiceSoapClient sessionproxy = new SessionServiceSoapClient(m_binding, endpoint);
                    sessionproxy.GetPwdCompleted += (Ss, ee) =>
                    {
                        string result = string.Empty;
                        if (ee.Error == null)
                        {
                            result = ((ee.Result ?? ""));
                        }
                        else
                        {

                        }

                        // A call error and a null or empty result are handled alike: reading
                        // records are turned off before content loads.
                        if (string.IsNullOrEmpty(result))
                        {
                            //取不到密碼時關閉閱讀記錄功能
                            Config.ReadRecWebserviceURL = string.Empty;
                            StartLoadContent(calvavo);
                            HtmlPage.Window.Invoke("NeedToSendReadRec", "0");
                        }
                        else
                        {
                            //初始化閱讀記錄物件
                            try
                            {
                                // If StartReadingRecord throws, the message is shown, but the hash
                                // is still stored and content still loads.
                                PlayFunction.StartReadingRecord();
                                HtmlPage.Window.Invoke("NeedToSendReadRec", "1");
                            }
                            catch (Exception tx)
                            {
                                MessageBox.Show(tx.Message);
                            }
                            PlayFunction.PracticingUserPwMD5 = result;
                            StartLoadContent(calvavo);
                        }
                    };
                    // Content loading waits for this asynchronous reply.
                    sessionproxy.GetPwdAsync();
                }
                #endregion
            }
            else
            {
                // Here the page is told "0" before content loads; in the failure paths above,
                // content loads first.
                HtmlPage.Window.Invoke("NeedToSendReadRec", "0");
                StartLoadContent(calvavo);
            }

            
 
        }




        void StartLoadContent(CalvaVo calvavo)
        {
            // With PreloadImages above zero, the preload path calls CalvaVo.LoadContent once its
            // images settle, and BookUtility.InitBookContent is not called. Otherwise
            // InitBookContent runs directly.
            if (Config.PreloadImages > 0) { PreLoadFirstImages(Config.PreloadImages, calvavo); return; }
            BookUtility.Instance.InitBookContent();


        }

        /// <summary>
        /// 這個部分負責將前幾頁(設定檔中指定的頁數)預先LOAD IMAGES DATA
        /// </summary>
        /// <param name="count"></param>
        /// <param name="cypg"></param>
        void PreLoadFirstImages(int count, CalvaVo cypg)
        {

            List<String> imgsrcarr = new List<String>();
            XDocument root = Config.indexXDocument;
            // Takes images from the first count procedure slices, with count cut to the number of
            // slices. Example: PreloadImages 5 and a book of 3 slices checks 3, and if 2 of them
            // hold an image section, 2 files are loaded.
            List<XElement> projectobjs = root.Root.Element("Project")
                                                  .Element("ProcedureSliceList")
                                                  .Elements("ProcedureSlice").ToList();


            PlayFunction.BookXMLList = projectobjs;//為了讀取到ImageSectionObject讀取Src或是BaseColor之類的屬性
            if (projectobjs.Count < count) count = projectobjs.Count;
            for (int j = 0; j < count; j++)
            {
                // Only the first matching image section of each slice counts, and slices without
                // one add nothing.
                var imagename = from secs in projectobjs[j].Descendants()
                                where secs.Name == "MotherboardSectionObject"
                                select secs;
                var files = from secs in imagename
                            where secs.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter"
                            select secs;
                if (files.Count() > 0)
                {
                    var firstfile = files.FirstOrDefault();
                    imgsrcarr.Add(firstfile.Attribute("ImageFileName").Value);
                }

            }
            
            // Each image settles once, on open or on failure, and LoadContent runs when the count
            // reaches the number of images. With 2 images, the first call returns at 1 and the
            // second proceeds. With no images, onSettled is called once directly.
            int settled = 0;
            Action onSettled = () =>
            {
                if (++settled < imgsrcarr.Count) return;

                cypg.LoadContent();

                // Full screen is requested only after the content load has been started.
                if (Config.DefaultFullScreen)
                {
                    ///處理全螢幕
                    Application.Current.Host.Content.IsFullScreen = true;
                }
            };
            if (imgsrcarr.Count == 0) onSettled();

            for (int i = 0; i < imgsrcarr.Count; i++)
            {
                String file = imgsrcarr[i];
                // temp and file are declared inside the loop, so each handler refers to its own
                // image and file name.
                BitmapImage temp = new BitmapImage();
                temp.ImageOpened += (ss, ee) =>
                {
                    // Only images that opened are recorded in ImagesPreLoaded; failed ones still
                    // count as settled.
                    cypg.ImagesPreLoaded.PreLoadedImages.Add(temp);
                    cypg.ImagesPreLoaded.PreLoadFileList.Add(file);

                    onSettled();

                };
                temp.ImageFailed += (ss, ee) => onSettled();

                // With a custom resource path, the URI from Config.GetResourceURI is treated as
                // absolute. Otherwise a leading "/" makes it relative to the XAP, and anything
                // else is absolute.
                var imgsrc = Config.GetResourceURI(file).ToString();
                //指定外部資源路徑時，使用完整的URL
                if (!String.IsNullOrEmpty(Config.CustomizeResourcePath))
                {
                    var imgsrc1 = new Uri(imgsrc, UriKind.Absolute);

                    temp.UriSource = imgsrc1;


                    //把Bitmap放進寬高為0的Image並加到LayoutRoot，讓圖片確實被載入
                    Image imageholder = new Image();
                    imageholder.Width = 0;
                    imageholder.Height = 0;
                    cypg.LayoutRoot.Children.Add(imageholder);
                    imageholder.Source = temp;


                }
                else
                {

                    temp.UriSource = imgsrc.Substring(0, 1) == "/" ? new Uri(imgsrc, UriKind.Relative) : new Uri(imgsrc, UriKind.Absolute);
                    //把Bitmap放進寬高為0的Image並加到LayoutRoot，讓圖片確實被載入
                    Image imageholder = new Image();
                    imageholder.Width = 0;
                    imageholder.Height = 0;
                    cypg.LayoutRoot.Children.Add(imageholder);
                    imageholder.Source = temp;
                }

            }
        }

        void Application_Exit(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the Version attribute of Project in PlayFunction.DocIndex and returns an empty
        /// string when Project or the attribute is missing.
        /// </summary>
        public string GetVersion()
        {
            String versionNo = "";
            XDocument bookIndex = PlayFunction.DocIndex;
            XElement xe_Project = bookIndex.Element("Dorsatro.EzSTEP").Element("Project");
            if (xe_Project != null)
            {
                if (xe_Project.Attribute("Version") != null)
                    versionNo = xe_Project.Attribute("Version").Value;

            }
            return versionNo;
        }


        /// <summary>
        /// Three independent checks can each mark the book expired: EndTrail, only when
        /// CanCheckExpire is "1"; ReadingDueDay, only when above zero; and a DaysToEvaluate trial
        /// counted from the first opening. EndTrail and ReadingDueDay are DateTime tick counts
        /// compared with the current local tick count.
        /// </summary>
        public bool IsEBookExpired()
        {
            //在config.cs。
            if (Config.IsExpireEnable == false)
                return false;
        
            // Local time in 100-nanosecond ticks; the value goes through a string and back to
            // long.
            string nowDate = System.DateTime.Now.Ticks.ToString();//目前的日期和換算成ticks

            long now_ticks = long.Parse( nowDate);



            string checkexpire = "0";
            string endDate = string.Empty;
            string readingdueday = string.Empty;
            string daystoevaluate = string.Empty;



            XDocument iddoc = Config.indexXDocument ;
            XElement xe_project = iddoc.Element("Dorsatro.EzSTEP").Element("Project");

            if(xe_project != null)
            {
                if (xe_project.Attribute("CanCheckExpire") != null)
                    checkexpire = xe_project.Attribute("CanCheckExpire").Value;

                if (xe_project.Attribute("EndTrail") != null)
                   endDate = xe_project.Attribute("EndTrail").Value;


                if (xe_project.Attribute("ReadingDueDay") != null)
                    readingdueday = xe_project.Attribute("ReadingDueDay").Value;



                if (xe_project.Attribute("DaysToEvaluate") != null)
                    daystoevaluate = xe_project.Attribute("DaysToEvaluate").Value;
                
                // LayoutDirection is copied as a side effect of the check, and the current value
                // is kept when the attribute is absent.
                Config.LayoutDirection = xe_project.Attribute("LayoutDirection") != null ? xe_project.Attribute("LayoutDirection").Value : Config.LayoutDirection;



          }


            bool isReachExpired = false;
            // Any exception, such as a non-numeric EndTrail in long.Parse or an isolated storage
            // error, is logged, and the result reached so far is returned. A bad EndTrail thus
            // returns false without the later checks running.
            try
            {
               
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();




                int iDaysToEvaluate = 0;
                // A missing or non-numeric DaysToEvaluate gives 0, which disables the trial check.
                if (!int.TryParse(daystoevaluate, out iDaysToEvaluate))
                    iDaysToEvaluate = 0;



                //狀態的基本寫作方式，true過期，false沒過期
                if (checkexpire == "1")  //過期檢查機制是否啟動
                {

                   
                            if (string.IsNullOrEmpty(endDate) == false)
                            {
                                // The book counts as expired only when the current ticks are
                                // strictly greater than EndTrail; equal values still pass.
                                long tempread = long.Parse(endDate);//設定的日期和轉換成tikes
                                if(now_ticks > tempread)
                                {
                                isReachExpired = true;
                                }
                            }

                    

                }



                if (string.IsNullOrEmpty(readingdueday) == false)
                {
                    long tempreadDue = long.Parse(readingdueday);
                    if (tempreadDue > 0)//只有大於0才有設定
                    {
                        if (now_ticks > tempreadDue)//過期檢查機制呢，拿目前時間和檢查的時間點相比。
                        {
                            isReachExpired = true;
                        }
                    }
                }





                //測試期限的功能，可以指定測試期限，起始點是開啟第一次書的時間
                if (iDaysToEvaluate > 0)
                {
                    DateTime startReadingDate = DateTime.Now;

                    // The start date is kept in isolated storage as a short date string; a missing
                    // or unparsable file is rewritten with today's date.
                    if (store.FileExists("StartReadingDate"))
                    {
                        string startReadingDateString = IsolatedStorageFileIO.GetFileContent(store, "StartReadingDate");
                        if (DateTime.TryParse(startReadingDateString, out startReadingDate) == false)
                        {

                     IsolatedStorageFileIO.SaveTxtToFile(store, "StartReadingDate", DateTime.Now.ToShortDateString());
                     startReadingDate = DateTime.Now;
                        }

                    }
                    else
                    {
                        IsolatedStorageFileIO.SaveTxtToFile(store, "StartReadingDate", DateTime.Now.ToShortDateString());
                        startReadingDate = DateTime.Now;
                    }



                    // Whole days since the stored date must exceed the limit: with DaysToEvaluate
                    // 30, day 30 is still allowed and day 31 expires.
                    TimeSpan readingPeriod = DateTime.Now - startReadingDate;
                    if (readingPeriod.Days > iDaysToEvaluate) isReachExpired = true;



                }


            }
            catch (Exception ee)
            {
                Utilities.Log("Load IsolatedStorageFile occur error:" + ee.Message + Environment.NewLine + ee.StackTrace);
            }

            return  isReachExpired;
            

        }

        // If an unhandled exception occurs, show an error message
        void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // In both branches the exception is marked handled, so the application keeps running;
            // with a debugger attached it breaks first.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; report it to the host page
                e.Handled = true;
                // BeginInvoke queues the report, so it runs after this handler has returned.
                Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
            }
            else
            {
                Debugger.Break();
                e.Handled = true;
            }
        }

        // Report error to the host page.
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                // Double quotes become single quotes and CRLF becomes a literal \n before the text
                // is passed to the page's Log function; any failure here is swallowed.
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                HtmlPage.Window.Invoke("Log", "Unhandled Error in Silverlight Application " + errorMsg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 從網址的查詢字串取得參數(名稱不分大小寫)
        /// </summary>
        /// <param name="context"></param>
        public string GetParameterFromURL(string context)
        {
            // The query string comes from the page's getQueryString function and is parsed only
            // once, with later calls using urlparams. A null or empty query leaves the cache
            // empty, so the page is asked again next time. Keys are lower-cased, and values stay
            // as received, without URL decoding.
            context = context.ToLower();
            string result = string.Empty;
            if (urlparams.Count == 0)
            {
                String urlqueryparameter = (string)HtmlPage.Window.Invoke("getQueryString");
                if (!String.IsNullOrEmpty(urlqueryparameter))
                {
                    if (urlqueryparameter.Substring(0, 1) == "?")
                        urlqueryparameter = urlqueryparameter.Substring(1);

                    string[] param = urlqueryparameter.Split('&');
                    foreach (string item in param)
                    {
                        if (item.Contains('='))
                        {
                            // Only the first "=" splits: "a=b=c" gives key "a" and value "b=c".
                            // Pairs without "=" or with an empty value, such as "x=", are skipped
                            // and so read as empty strings. A key repeated in the query string
                            // makes Dictionary.Add throw ArgumentException.
                            if (item.IndexOf('=') < item.Length - 1)
                            { //prevent last
                                int index = item.IndexOf('=');
                                String key = item.Substring(0, index);
                                key = key.ToLower();
                                String value = item.Substring(index + 1, item.Length - index - 1);

                                urlparams.Add(key, value);
                            }
                        }
                    }
                }
            }

            // An unknown name leaves result null, which is returned as an empty string.
            urlparams.TryGetValue(context, out result);
            if (result == null)
                result = String.Empty;

            return result == null ? String.Empty : result;
        }

        private string ThumbMakerUrl()
        {

            String makethumbURL = string.Empty;
            Uri uriMakeThumbDynamically = Application.Current.Host.Source;
            if (!string.IsNullOrEmpty(uriMakeThumbDynamically.Host))
            {
                if (uriMakeThumbDynamically.Scheme != "file" && uriMakeThumbDynamically.Scheme != "") //SCHEME OF THE SILVERLIGHT APPLICATION
                {
                    makethumbURL = "http://" + uriMakeThumbDynamically.Host + ":" + uriMakeThumbDynamically.Port + "/" + "DisplaySmallPicture.ashx";
                }
            }

            return makethumbURL;

        }

        void c_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null || e.Error.Message.IndexOf("NotFound") == -1)
            {
            }
        }

        public string GetLaunchMode()
        {
            // An empty "lchm" value means "normal"; other values pass through to the launch-mode
            // switch, where unknown ones also become Normal.
            String mode = GetParameterFromURL("lchm");
            return mode == "" ? "normal" : mode;
        }
        // 是否是合法方式進入
        private Boolean IsLeaglEntrance()
        {
            bool isEntrance = false;
            // The page name is taken without its query string. SPLAYER.HTML is accepted only in
            // Learning or Operating mode and EBOOK-PLUS.HTML always, while the test page is
            // accepted in every mode; all comparisons ignore case.
            string launchPageName = GetLaunchPageName();

            // 如果是從PlayerMode進入必需是learning mode 或是 operation mode
            if (launchPageName.ToUpper().Contains(strPlayerModeLaunchPageName.ToUpper()))
            {
                if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                    isEntrance = true;
                else
                    isEntrance = false;  // Normal 模式從 Splayer 中啟動 為非法啟動
            }
            else if (launchPageName.ToUpper().Contains(streBookModeLaunchPageName.ToUpper()))
            {
                isEntrance = true;
            }

            // 主要是為了 Debug Mode
            if (launchPageName.ToUpper().Contains(strDebugPageName.ToUpper()))
                isEntrance = true;


            return isEntrance;
        }

        /// <summary>
        /// Page names are compared upper-cased, so the casing here does not matter.
        /// </summary>
        private String strPlayerModeLaunchPageName = "SPLAYER.HTML";
        private String streBookModeLaunchPageName = "EBOOK-PLUS.HTML";
        private String strDebugPageName = "eBookTestPage.html";


        // 取得 eBook Silverlight Start在那個 Launch Page之下進入
        private string GetLaunchPageName()
        {
            //解析http://XXXXX/eBook-plus.html
            string strHtmlUrl = System.Windows.Browser.HtmlPage.Document.DocumentUri.AbsoluteUri;
     

            int symbolNumber = strHtmlUrl.IndexOf("?");
            if (symbolNumber > 0)
            {
                strHtmlUrl = strHtmlUrl.Substring(0, symbolNumber);
            }

            int startIndex = strHtmlUrl.LastIndexOf("\\") + 1; // 文件編號
            if (startIndex == 0)
            {
                startIndex = strHtmlUrl.LastIndexOf("/") + 1; // 文件編號
            }
            return strHtmlUrl.Substring(startIndex);

        }

        public void AutoPlay(object sender, EventArgs e)
        {
            // The loading window is hidden in every mode, not only in Learning and Operating.
            PlayFunction.CalvaVo.gridLoadingWindow.Visibility = System.Windows.Visibility.Collapsed;
            // sender is null when AutoPlay is called directly, so the timer is stopped only when
            // there is one.
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer != null)
                timer.Stop();

            PlayFunction.CalvaVo.ContentGrid.Visibility = Visibility.Visible;

            // Starts the controller that matches PlayFunction.OpMode; a controller of another
            // type, or another OpMode value, starts nothing.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    PresentationPlayFunctionsControl1 presentPlayControl = PlayFunction.PlayController as PresentationPlayFunctionsControl1;
                    if(presentPlayControl != null)
                        presentPlayControl.Play();
                    break;
                case OperationMode.Presentation2:
                    DoublePagePlayControl doublePlayControl = PlayFunction.PlayController as DoublePagePlayControl;
                    if(doublePlayControl != null)
                        doublePlayControl.Play();
                    break;
                case OperationMode.Practice:
                    PracticePlayFunctionsControl1 practicePlayControl = PlayFunction.PlayController as PracticePlayFunctionsControl1;
                    if(practicePlayControl != null)
                        practicePlayControl.Play();
                    break;

            }

            if(CalvaVo.buttonImageControl != null)
                CalvaVo.buttonImageControl.ChangeImage();

        }

        private SilverlightExecutingMode GetExecutingType()
        {

            // Out-of-browser returns before any page script is called.
            if (Application.Current.IsRunningOutOfBrowser)
                return SilverlightExecutingMode.OutOfBrowser;


            SilverlightExecutingMode seMode = SilverlightExecutingMode.Ie;

            //交由js解決browser string版本號差異導致的判斷錯誤問題
            string BrowserTypeValue = (string)HtmlPage.Window.Invoke("BrowserTypeValue");

            // BrowserTypeValue is checked first: a string containing both lower-case "safari" and
            // "mac" means Safari, whatever BrowserType says. Otherwise BrowserType is matched
            // exactly, and an unknown string keeps the Ie default.
            if (BrowserTypeValue.IndexOf("safari") != -1 && BrowserTypeValue.IndexOf("mac") != -1)
            {
                seMode = SilverlightExecutingMode.Safari;
            }
            else
            {
                string BrowserType = (string)HtmlPage.Window.Invoke("BrowserType");

                switch (BrowserType)
                {
                    case "IE":
                        seMode = SilverlightExecutingMode.Ie;
                        break;
                    case "FIREFOX":
                        seMode = SilverlightExecutingMode.FireFox;
                        break;
                    case "CHROME":
                        seMode = SilverlightExecutingMode.Chrome;
                        break;
                    case "OPERA":
                        seMode = SilverlightExecutingMode.Opera;
                        break;
                    case "SAFARI":
                        seMode = SilverlightExecutingMode.Safari;
                        break;
                    case "Other":
                        seMode = SilverlightExecutingMode.Other;
                        break;
                    default:
                        break;
                }

            }




            return seMode;
        }


        public void Release()
        {
            // Builds the replacement page before CalvaVo.ReleaseAllStatic runs, then wires it to
            // this controller and PlayFunction and swaps it into the root container. The cast
            // holds because InitialApp and LoadXMLToeBook only ever assign a UserControlContainer
            // to RootVisual.
            CalvaVo mv = new CalvaVo();


            CalvaVo.ReleaseAllStatic();


            mv.SetController(this);
            PlayFunction.SetPcCalvaVo(mv);
            ((UserControlContainer)RootVisual).SwitchControl(mv);





            // A full garbage collection is requested after the old page has been switched out.
            GC.Collect();
        }

       
        /// <summary>
        /// 動態換書用
        /// </summary>
        public void ReloadBook()
        {
            // Re-runs LoadPageContent on the current page through the dispatcher. It reads
            // Config.indexXDocument, so the new book's index must already be there;
            // BookUtility.InitBookInfo is not called on this path.
            PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new delegateLoadPageContent(LoadPageContent), PlayFunction.CalvaVo);
            LanguageResource l = new LanguageResource();
            try
            {
                l.ChangeCulture(Config.Language);
            }
            catch (Exception)
            {
                l.ChangeCulture("zh-TW");
            }

        }
    }
}
