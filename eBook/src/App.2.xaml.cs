/*
 * Runs startup for the application as hosted in a browser page. It reads query-string values
 * through page script, Base64-decodes the web service and thumbnail addresses into Config, maps
 * the "lchm" value to a LaunchMode, and copies InitParams into application resources and into
 * Config, GlobalSetting and recorder flags. Config.SelectedLaunchMode must be set before
 * IsLeaglEntrance runs, because that check reads it. When the style is "cy" and the entry page
 * passes the check, a CalvaVo becomes the root visual. Its Loaded handler queues LoadPageContent,
 * which waits for a password before loading content, and its LoadPageComplete event starts a
 * two-second timer that ends in AutoPlay.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;
using eBook.Utility;
using eBook.Control;
using eBook.Model;


namespace eBook
{
    public partial class App : Application
    {
        /// <summary>
        /// Launch page names used by IsLeaglEntrance, which upper-cases both sides, so the casing
        /// of these values and of the page address does not matter.
        /// </summary>
        private string strPlayerModeLaunchPageName = "SPLAYER.HTML";
        private string streBookModeLaunchPageName = "EBOOK-PLUS.HTML";
        private string strDebugPageName = "eBookTestPage.html";

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // GetLaunchMode is called here only for the debug output; it is called again below for
            // the value that is actually used.
            Debug.WriteLine("操作模式：" + GetLaunchMode());
            HtmlDocument doc = HtmlPage.Document;
            String webPageTitle = (String)(((ScriptObject)doc).GetProperty("Title"));
            // Decide program run on which application mode.
            String LCU_mode = GetLaunchMode();


            // Power Debug
            string DebugMesg = GetParameterFromURL("a");
            // Any non-empty value of the "a" query parameter is shown in a message box before the
            // rest of startup runs.
            if (DebugMesg != string.Empty)
                MessageBox.Show(DebugMesg);



            // Each value comes from the page's getQueryStringRegExp script function through
            // GetParameterFromURL, so these names must match what that script understands.
            string mid = GetParameterFromURL("MaterialID");
            string uid = GetParameterFromURL("LoginID");
            string enURL = GetParameterFromURL("wsURL");
            string strEBType = GetParameterFromURL("mode");

            string thumburl = GetParameterFromURL("thumburl");

            PlayFunction.PracticingUserID = uid;
            PlayFunction.MaterialID = mid;
            // wsURL and thumburl arrive Base64-encoded, and the decoded bytes are turned back into
            // text by ConvertToString. When thumburl is absent, the thumbnail address is derived
            // from the XAP host by ThumbMakerUrl instead.
            Config.WebserviceURL = Convert.FromBase64String(enURL).ConvertToString();
            if (!string.IsNullOrEmpty(thumburl))
                Config.MakeThumbDynamicallyURL = Convert.FromBase64String(thumburl).ConvertToString();
            else
                Config.MakeThumbDynamicallyURL = ThumbMakerUrl();

            // With no usable web service address the page's exitOK function is invoked, but
            // startup itself is not stopped and carries on with the steps below.
            if(String.IsNullOrEmpty(Config.WebserviceURL))
                ((ScriptObject)HtmlPage.Window).Invoke("exitOK");
            // Values other than "ezl" and "ezo" all end up as LaunchMode.Normal, including the
            // "normal" that GetLaunchMode substitutes for an empty parameter.
            switch (LCU_mode)
            {
                // ESP application launch normal mode.
                case "normal":
                    Config.SelectedLaunchMode = LaunchMode.Normal;
                    break;
                // ESP application launch learning mode.
                case "ezl":
                    Config.SelectedLaunchMode = LaunchMode.Learning;
                    break;
                // ESP application launch operating mode.
                case "ezo":
                    Config.SelectedLaunchMode = LaunchMode.Operating;
                    break;
                // The un-define launch mode will be set as normal mode.
                default:
                    Config.SelectedLaunchMode = LaunchMode.Normal;
                    break;
            }

            ((ScriptObject)doc).SetProperty("Title", (Config.ProjectVersion == "1") ? "ShineCue電子書" : "SimMAGIC");
            // VersionControl starts at 1 and keeps that value when there are no InitParams; an
            // "ExtMode" entry can replace it inside the loop.
            GlobalSetting.VersionControl = 1;

            if (e.InitParams != null)
            {
                GlobalSetting.VersionControl = 1;
                GlobalSetting.VersionControl = 2;
                // For each known key, an unrecognised value falls back to that key's default:
                // VersionControl 1, TBBGC "Q", ShowExamButton "0", BackgroundImageSelection "0"
                // and the recorder off.
                foreach (var k in e.InitParams)
                {
                    // Every init param becomes an application resource under its own key, whether
                    // or not one of the checks below recognises it.
                    this.Resources.Add(k.Key, k.Value);
                    
                    
                    if (k.Key == "ExtMode")
                    {
                        switch (k.Value)
                        {
                            case "1":
                                GlobalSetting.VersionControl = 1;
                                break;
                            case "2":
                                GlobalSetting.VersionControl = 2;
                                break;
                            default:
                                GlobalSetting.VersionControl = 1;
                                break;
                        }
                    }

                    if (k.Key == "TBBGC")
                    {
                        switch (k.Value)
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

                    // Show test button
                    if (k.Key == "SEBTN")
                    {
                        switch (k.Value)
                        {
                            case "0":
                                Config.ShowExamButton = "0"; //Hide ExamModeButton
                                break;
                            case "1":
                                Config.ShowExamButton = "1"; //Show ExamModeButton
                                break;
                            default:
                                Config.ShowExamButton = "0";
                                break;
                        }
                    }

                    // Control BackgroundImage if Available
                    if (k.Key == "LRGBGIMG")
                    {
                        switch (k.Value)
                        {
                            case "0":
                                Config.BackgroundImageSelection = "0"; //Disable Image if Available
                                break;
                            case "1":
                                Config.BackgroundImageSelection = "1"; //Enable Image if Available
                                break;
                            default:
                                Config.BackgroundImageSelection = "0";
                                break;
                        }
                    }
                    // Only this key is compared case-insensitively; the other keys must match
                    // exactly.
                    if (k.Key.ToUpper() == "ELCR")
                    {
                        switch(k.Value){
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

                    // This check runs once per init param, after the ELCR switch, so it overrides
                    // ELCR whenever it applies. Example: ELCR=0 with a non-empty wsURL and a mode
                    // other than "norecord" leaves the recorder enabled, while ELCR=1 with mode
                    // "norecord" leaves it disabled. The ELCR value stands only when mode is not
                    // "norecord" and wsURL is empty. The mode comparison ignores case.
                    if (strEBType.ToLower() == "norecord")
                        SingletonOperationRecorder.Instance.enable = false;
                    else if (!string.IsNullOrEmpty(enURL))
                        SingletonOperationRecorder.Instance.enable = true;
                }
            }
            

            // For Addressing the issue of Single Page Turn in eBook Learning
            if (Config.SelectedLaunchMode == LaunchMode.Operating || Config.SelectedLaunchMode == LaunchMode.Learning)
            {
                // Placed after the launch-mode switch because it reads Config.SelectedLaunchMode.
                Config.SinglePageTurn = "0";
            }
            // skin
            if (Config.StyleVersion == "cy" && IsLeaglEntrance())
            {
                // RootVisual is assigned only in this branch; if StyleVersion is not "cy" or the
                // entry page fails IsLeaglEntrance, no page is created at all.
                CalvaVo calvaVo = new CalvaVo();
                
                // OnLoadPageComplete starts the autoplay timer once the page reports that its
                // content has loaded.
                calvaVo.LoadPageComplete += new EventHandler(OnLoadPageComplete);
                // BeginInvoke defers LoadPageContent until after this Loaded handler has returned.
                calvaVo.Loaded += (s, ee) =>
                    {

                        // Load the basic content from ShareResouce.xaml and LanguageResources.xaml. 
                        calvaVo.Dispatcher.BeginInvoke(new delegateLoadPageContent(LoadPageContent), calvaVo);

                        // for multilanguage
                        eBook.Resources.LanguageResource languageResource = new eBook.Resources.LanguageResource();

                        // If ChangeCulture throws for Config.Language, the exception is caught and
                        // "zh-TW" is applied instead.
                        try
                        {

                            languageResource.ChangeCulture(Config.Language);

                        }
                        catch (Exception)
                        {
                            languageResource.ChangeCulture("zh-TW");
                        }

                    };

                this.RootVisual = calvaVo;
            }



            // for making RemoteWebAddress
             initialLocationModeService();           

            // 暫時先移到App init而不建立
            MyScriptableManagedType control = new MyScriptableManagedType();
            // Exposes a MyScriptableManagedType instance to page script under the name "xap".
            HtmlPage.RegisterScriptableObject("xap", control);

            Config.ApplicationExecutingMode = GetExecutingType();

            Debug.WriteLine("APP-Initial-Complete");
        }

        private void initialLocationModeService()
        {
            // making RemoteWebAddress
            if (Config.ApplicationRunningOn == LaunchFrom.Platform)
            {
                if (string.IsNullOrEmpty(Config.RemoteWebAddress)){
                    string str = HtmlPage.Document.DocumentUri.AbsoluteUri;
                       Config.RemoteWebAddress = str.Substring(0, str.LastIndexOf("/")+1);
                }
            }
        }

        public void OnLoadPageComplete(object sender, EventArgs e)
        {
            // The timer ticks after 2000 ms, and AutoPlay stops it on its first tick, so it fires
            // once.
            DispatcherTimer showindextimer = new DispatcherTimer();
            showindextimer.Interval = new TimeSpan(0, 0, 0, 0, 2000);
            showindextimer.Tick += new EventHandler(AutoPlay);
            //與影音同步自動操作
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                (Application.Current.RootVisual as CalvaVo).ContentGrid.Visibility = Visibility.Collapsed;
                // In Learning and Operating modes the content grid is hidden and autoplay always
                // starts; in Normal mode it starts only when Config.AutoPlayAtStar is "1".
                showindextimer.Start();

            }
            else
            {
                if (Config.AutoPlayAtStar == "1")
                    showindextimer.Start();
            }
        }

        private delegate void delegateLoadPageContent(CalvaVo calvavo);

        private void LoadPageContent(CalvaVo calvavo)
        {
            // Content is not loaded until the password window raises OnPass; the entered password
            // is stored in PlayFunction.LoadingBookIndexPassword before CalvaVo.LoadContent runs.
            PasswordWindow pwW = new PasswordWindow();
            pwW.OnPass += (ss, ee) =>
            {
                PlayFunction.LoadingBookIndexPassword = pwW.Password;
                calvavo.LoadContent();
            };
            pwW.Initial();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With a debugger attached, e.Handled stays false and the exception is left to the
        /// runtime.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. For production applications, this should be set to false.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        /// <summary>
        /// Backslashes are doubled first, then double quotes become single quotes and CRLF becomes
        /// a literal \n. This lets the text sit inside the double-quoted JavaScript string given to
        /// Eval, which throws it as an Error in the page. Doing the backslash step later would
        /// double the backslash of the inserted \n. Any failure here is swallowed.
        /// </summary>
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 共用method
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetParameterFromURL(string context)
        {
            string strKeyValue = string.Empty;
            strKeyValue = (string)((ScriptObject)HtmlPage.Window).Invoke("getQueryStringRegExp", context);
            return strKeyValue;
        }

        /// <summary>
        /// 服務中輔助動態縮圖行程
        /// </summary>
        /// <returns></returns>
        private string ThumbMakerUrl()
        {
            string strURL = string.Empty;
            Uri xapuri = Application.Current.Host.Source;
            if (!string.IsNullOrEmpty(xapuri.Host))
            {
                strURL = string.Format("http://{0}:{1}/DisplaySmallPicture.ashx", xapuri.Host, Convert.ToString(xapuri.Port));
            }
            return strURL;
        }

        public string GetLaunchMode()
        {
            // An empty "lchm" value is reported as "normal"; any other value is returned unchanged
            // for the switch in Application_Startup.
            string str = GetParameterFromURL("lchm");
            return (str == "") ? "normal" : str;
        }

        /// <summary>
        /// Config.ApplicationRunningOn
        /// </summary>
        /// <returns></returns>
        public LaunchFrom GetRunningOnMode()
        {
            LaunchFrom lchFromMode = LaunchFrom.LocalFile;
            String str = HtmlPage.Document.DocumentUri.AbsoluteUri;
            if (str.ToLower().Contains("file:///"))
                lchFromMode = LaunchFrom.LocalFile;
            else if (str.ToLower().Contains("http://") || str.ToLower().Contains("https://"))
                lchFromMode = LaunchFrom.Platform;
            return lchFromMode;
        }
        /// <summary>
        /// 開啟網頁的進入點是不是在正確的page
        /// </summary>
        /// <returns></returns>
        private bool IsLeaglEntrance()
        {
            // Takes the text after the last backslash, or after the last slash when there is none;
            // any query string stays attached, which the Contains tests tolerate. Example:
            // ".../splayer.html?lchm=ezl" passes only because the launch mode is Learning, and
            // with Normal it fails. The test page name passes in every mode.
            bool bResult = false;
            String str = HtmlPage.Document.DocumentUri.AbsoluteUri;
            int pos = (str.LastIndexOf(@"\")+1);
            if (pos == 0)//for web, network
                pos = (str.LastIndexOf(@"/") + 1);

            String strCurrentPage = str.Substring(pos);
            if (strCurrentPage.ToUpper().Contains(strPlayerModeLaunchPageName.ToUpper()))
            {
                if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                {
                    bResult = true;
                }
                else
                    bResult = false;
            }
            else if (strCurrentPage.ToUpper().Contains(streBookModeLaunchPageName.ToUpper()))
            {
                bResult = true;
            }

            if (strCurrentPage.ToUpper().Contains(strDebugPageName.ToUpper()))
                bResult = true;
            return bResult;
        }

        public void AutoPlay(object sender, EventArgs e)
        {
            // Only Learning and Operating hide the loading window here. The timer is stopped
            // before the play controller starts, so the tick runs only once.
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating)
                (Application.Current.RootVisual as CalvaVo).gridLoadingWindow.Visibility = Visibility.Collapsed;
            (sender as DispatcherTimer).Stop();
            (Application.Current.RootVisual as CalvaVo).ContentGrid.Visibility = Visibility.Visible;
            //與影音同步自動操作
            switch (PlayFunction.OpMode)
            {
                // The controller is cast to the type that matches PlayFunction.OpMode; other
                // OpMode values start nothing.
                case OperationMode.Presentation:
                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Play();
                    break;
                case OperationMode.Presentation2:
                    (PlayFunction.PlayController as DoublePagePlayControl).Play();
                    break;
                case OperationMode.Practice:
                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).Play();
                    break;
            }
            // buttonImageControl is a static member of CalvaVo and is refreshed only when it
            // exists.
            if (CalvaVo.buttonImageControl != null)
                CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// 取得執行模式
        /// </summary>
        /// <returns></returns>
        private SilverlightExecutingMode GetExecutingType()
        {
            // Out-of-browser is checked first, so the BrowserType page script is invoked only in a
            // browser. Names are matched exactly, with "Other" the only mixed-case one, and any
            // unmatched string keeps the Ie default.
            if (Application.Current.IsRunningOutOfBrowser)
                return SilverlightExecutingMode.OutOfBrowser;
            else
            {
                String strBrowserType =(String)((ScriptObject)HtmlPage.Window).Invoke("BrowserType");
                SilverlightExecutingMode ExecMode = SilverlightExecutingMode.Ie;

                switch (strBrowserType)
                {
                    case "IE":
                        ExecMode = SilverlightExecutingMode.Ie;
                        break;
                    case "FIREFOX":
                        ExecMode = SilverlightExecutingMode.FireFox;
                        break;
                    case "CHROME":
                        ExecMode = SilverlightExecutingMode.Chrome;
                        break;
                    case "OPERA":
                        ExecMode = SilverlightExecutingMode.Opera;
                        break;
                    case "SAFARI":
                        ExecMode = SilverlightExecutingMode.Safari;
                        break;
                    case "Other":
                        ExecMode = SilverlightExecutingMode.Other;
                        break;
                }
                return ExecMode;
            }
            

        }
    }
}
