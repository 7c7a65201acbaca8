/*
 * Holds the player's settings as static state: the static constructor fills the fields from the
 * GlobalSetting document in PlayFunction.DocConfig, or from fixed fallbacks when that document is
 * null, and the public fields and properties stay open for other code to read and change. Path
 * helpers join the configured folder names into package-relative paths, local file paths or web
 * addresses, choosing by whether the hosting page came from a file or over HTTP. The URI helpers
 * look inside the application package first and only then build an external address. Because the
 * static constructor runs on first use of any member, PlayFunction.DocConfig must be loaded before
 * Config is first touched.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Resources;
using eBook.Model;
using eBook.Control;

namespace eBook.Utility
{
    public class Config
    {
        /// <summary>
        /// 書本的XmlFile的檔名 
        /// </summary>
        static string bookXMLFileName = "index.xml";

        /// <summary>
        /// 書本資料的目錄路徑
        /// </summary>
        public static string bookPathName = "Book";

        /// <summary>
        /// 圖片資源檔的目錄路徑
        /// </summary>
        static string bookSourcePathName = "Resource";

        /// <summary>
        /// 圖片縮小圖資源檔的目錄路徑
        /// </summary>
        static string bookThumbPathName = "Thumb";

        /// <summary>
        /// LoadDefaultValue falls back to the same "cy" when the StyleVersion attribute is missing
        /// or no settings document exists.
        /// </summary>
        static string styleVersion = "cy";

        static string versionControl = "";

        /// <summary>
        /// Starts empty; LoadDefaultValue gives it "Q" both when the Tbbgc attribute is missing
        /// and, in the no-document branch, when it is still empty.
        /// </summary>
        static string tbbgc = "";

        /// <summary>
        /// Stays empty only when the document has a GlobalSetting root but no Setting element; both
        /// other paths give "1".
        /// </summary>
        static string showExamButton = "";

        static string backgroundImageSelection = "";

        /// <summary>
        /// 觸發事件為 0滑鼠放開 1滑鼠按下 2滑鼠於上方 3滑鼠離開 4滑鼠拖拉
        /// </summary>
        static string interactiveProcedureSliceEventTrigger = "";

        /// <summary>
        /// Kept as text: LoadDefaultValue copies the attribute unparsed, so a non-numeric value is
        /// not caught here.
        /// </summary>
        static string lastReadingIndex = "0";

        /// <summary>
        /// The initial "2" lasts only when there is no Setting element; a missing attribute and the
        /// no-document branch both give "0".
        /// </summary>
        static string noticeLoadLastReadingIndex = "2";

        public static string RemoteWebAddress = "";

        static string ThumbScale = "2";

        /// <summary>
        /// 本XML設定裡的值為1者 才有參數之 Attribute 與 值
        /// </summary>
        public static int RightTopButton = 1;

        static string singlePageTurn = "";

        static string userLoginIn = "0";

        static string differentSetting = "0";    //0-一般 1-個別

        public static string ToolbarLayout = "1";   //1-預設 2-學習 3-導覽

        /// <summary>
        /// LoadDefaultValue reads no attribute for this; only the no-document branch assigns it,
        /// with the same "1".
        /// </summary>
        public static string AutoLoadLastSetting = "1";

        public static string SaveToExternal = "1";

        public static string LoadFromExternal = "1";

        public static bool UsingTransform = false;

        public static string ProjectVersion = "0";

        public static bool OverPage = false;
        
        public static string IntroFileName = "aaaaaaaaa.aaa";
        
        public static string CanShowOperationModeInTitle = "1";
        
        /// <summary>
        /// The initial "1" survives only without a Setting element; a missing attribute and the
        /// no-document branch both give "2".
        /// </summary>
        public static string InitialModeForNormal = "1";
        
        public static string Language = "zh-TW";
        
        public static string AutoPlayAtStar = "0";

        /// <summary>
        /// Chooses the web branch of GetThumbFilePathByName; it is private and nothing in this
        /// class writes it after the initializer, so web thumbnails are requested from
        /// MakeThumbDynamicallyURL.
        /// </summary>
        private static LoadingThumbMethod makeThumbMethod = LoadingThumbMethod.LoadThumbDynamicUsingAshx;

        public static bool TransparentInteractiveTouchRectangle = false;
        public static bool AskLoginBeforeOperation = false;
        public static bool ReportScoreAfterOperation = false;

        /// <summary>
        /// 動態生成縮圖URL (*.ashx) 亦可為 IIS增益模組URL
        /// </summary>
        public static string MakeThumbDynamicallyURL { get; set; }

        /// <summary>
        /// Webservice的URL
        /// </summary>
        public static string WebserviceURL { get; set; }
       
        public static bool SaftyTransfer = false;

        /// <summary>
        /// 取得圖片的資料夾
        /// </summary>
        public static string BookSourcePathName
        {
            get
            {
                return bookSourcePathName;
            }
        }

        /// <summary>
        /// 取得檔案資源絕對路徑
        /// </summary>
        /// <param name="resFileName">檔案名稱</param>
        public static string GetResourceFilePathByName(string resFileName)
        {
            string s = string.Empty;

            // 讀取不同來源的資料, 而有不同的path組合

            // 來源為本機檔案
            if (ApplicationRunningOn == LaunchFrom.LocalFile)
            {
                // Uses the folder of the application package (Host.Source), not of the hosting
                // page, and leaves bookPathName out; e.g. a package at C:\ebook\app.xap and
                // "p1.png" give C:\ebook\Resource\p1.png.
                s = System.IO.Path.GetDirectoryName(Application.Current.Host.Source.LocalPath) + "\\" + bookSourcePathName + "\\" + resFileName;
            }
            // 來源為Web
            else if (ApplicationRunningOn == LaunchFrom.Platform)
            {
                s = RemoteWebAddress + bookSourcePathName + "\\" + resFileName;
            }
            return s;
        }

        /// <summary>
        /// 取得圖片縮圖的絕對路徑
        /// </summary>
        /// <param name="resFileName">檔案名稱</param>
        public static string GetThumbFilePathByName(string resFileName)
        {
            string s = string.Empty;

            // 讀取不同來源的資料, 而有不同的path組合
            // 來源為本機檔案
            if (ApplicationRunningOn == LaunchFrom.LocalFile)
            {
                // Same shape as the local resource path but in the Thumb folder, e.g.
                // C:\ebook\Thumb\p1.png.
                s = System.IO.Path.GetDirectoryName(Application.Current.Host.Source.LocalPath) + "\\" + bookThumbPathName + "\\" + resFileName;
            }
            // 來源為Web
            else if (ApplicationRunningOn == LaunchFrom.Platform)
            {
                // On the web a thumbnail either comes from a ready-made Thumb folder or is
                // requested from MakeThumbDynamicallyURL with the full-size resource address.
                if (makeThumbMethod == LoadingThumbMethod.LoadFromExistThumb)
                {
                    s = RemoteWebAddress + bookThumbPathName + "\\" + resFileName;
                }
                else if (makeThumbMethod == LoadingThumbMethod.LoadThumbDynamicUsingAshx)
                {
                    // With no service URL set, the method returns an empty string.
                    if (!string.IsNullOrEmpty(MakeThumbDynamicallyURL))
                    {
                        s = string.Format(MakeThumbDynamicallyURL + "?p={0}", GetResourceFilePathByName(resFileName).Replace("\\", "/"));
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// 取得程式從何處啟動
        /// </summary>
        /// <returns>LaunchFrom 列舉型別</returns>
        public static LaunchFrom ApplicationRunningOn
        {
            // Recomputed on every read from the hosting page's address; the test is a
            // case-insensitive substring match, and any scheme other than file, http or https
            // falls back to LocalFile.
            get
            {
                LaunchFrom t = LaunchFrom.LocalFile;
                string source = HtmlPage.Document.DocumentUri.AbsoluteUri;
                if (source.ToLower().Contains("file:///"))
                {
                    t = LaunchFrom.LocalFile;
                }
                else if (source.ToLower().Contains("http://") || source.ToLower().Contains("https://"))
                {
                    t = LaunchFrom.Platform;
                }
                return t;
            }
        }

        static bool isLoadThumbFirst = false;
        public static bool IsLoadThumbFirst
        {
            get
            {
                // Reports true only when the flag is set and a thumbnail service URL exists; an
                // empty MakeThumbDynamicallyURL forces false whatever the stored flag says.
                if (String.IsNullOrEmpty(MakeThumbDynamicallyURL))
                    return false;
                else
                    return isLoadThumbFirst;
            }
            set
            {
                isLoadThumbFirst = value;
            }
        }

        static SilverlightExecutingMode applicationExecutingMode;
        /// <summary>
        /// Silverlight目前是處於"線上"或"離線"狀態
        /// </summary>
        public static SilverlightExecutingMode ApplicationExecutingMode
        {
            get { return applicationExecutingMode; }
            set { applicationExecutingMode = value; }
        }

        /// <summary>
        /// 靜態建構子
        /// </summary>
        static Config()
        {
            // Static field initializers, including those declared further down the class, run
            // before this body, so they never overwrite what LoadDefaultValue writes here.
            LoadDefaultValue();
        }

        /// <summary>
        /// 由GlobalSetting.xml設定值
        /// </summary>
        private static void LoadDefaultValue()
        {
            // 先由 GlobalSetting.xml 來讀取一些設定
            XDocument xdoc = PlayFunction.DocConfig;
            // A null document takes the fixed fallback block below; with a document, a missing
            // GlobalSetting root makes the chained Element call throw NullReferenceException.
            if (xdoc != null)
            {
                // set values in GlobalSetting
                XElement xel = xdoc.Element("GlobalSetting").Element("Setting");
                // When the root exists but has no Setting element, nothing here runs and every
                // field keeps its initializer; the fallback block is skipped too, because xdoc is
                // not null.
                if (xel != null)
                {
                    // Each setting follows one rule: a missing attribute gives the default after
                    // the colon, while a present attribute is used as written, even when it is
                    // empty.
                    bookXMLFileName = xel.Attribute("BookXMLFileName") == null ? "index.xml" : xel.Attribute("BookXMLFileName").Value;                            
                    bookPathName = xel.Attribute("BookPathName") != null ? xel.Attribute("BookPathName").Value : "Book" ;
                    bookSourcePathName = xel.Attribute("BookSourcePathName") != null ? xel.Attribute("BookSourcePathName").Value : "Resource";
                    showExamButton = xel.Attribute("ShowExamButton") != null ? xel.Attribute("ShowExamButton").Value : "1";
                    styleVersion = xel.Attribute("StyleVersion") != null ? xel.Attribute("StyleVersion").Value : "cy";

                    backgroundImageSelection = xel.Attribute("BackgroundImageSelection") != null ? xel.Attribute("BackgroundImageSelection").Value : "0";   // 預設為0 則使用原有的圖片大小
                    interactiveProcedureSliceEventTrigger = xel.Attribute("InteractiveProcedureSliceEventTrigger") != null ? xel.Attribute("InteractiveProcedureSliceEventTrigger").Value : "1";
                    singlePageTurn = xel.Attribute("SinglePageTurn") != null ? xel.Attribute("SinglePageTurn").Value : "1";
                    tbbgc = xel.Attribute("Tbbgc") != null ? xel.Attribute("Tbbgc").Value : "Q";
                    versionControl = xel.Attribute("VersionControl") != null ? xel.Attribute("VersionControl").Value : "1";
                    lastReadingIndex = xel.Attribute("LastReadingIndex") != null ? xel.Attribute("LastReadingIndex").Value : "0";
                    noticeLoadLastReadingIndex = xel.Attribute("NoticeLoadLastReadingIndex") != null ? xel.Attribute("NoticeLoadLastReadingIndex").Value : "0";
                    userLoginIn = xel.Attribute("UserLoginIn") != null ? xel.Attribute("UserLoginIn").Value : "0";
                    differentSetting = xel.Attribute("DifferentSetting") != null ? xel.Attribute("DifferentSetting").Value : "0";
                    ToolbarLayout = xel.Attribute("ToolbarLayout") != null ? xel.Attribute("ToolbarLayout").Value : "1";
                    SaveToExternal = xel.Attribute("SaveToExternal") != null ? xel.Attribute("SaveToExternal").Value : "1";
                    LoadFromExternal = xel.Attribute("LoadFromExternal") != null ? xel.Attribute("LoadFromExternal").Value : "1";
                    // bool.Parse accepts only "true" or "false" in any letter case; "1", "0" or an
                    // empty value throw FormatException, which escapes the static constructor so
                    // every later use of Config throws TypeInitializationException.
                    UsingTransform = xel.Attribute("UsingTransform") != null ? bool.Parse(xel.Attribute("UsingTransform").Value) : false;
                    ProjectVersion = xel.Attribute("ProjectVersion") != null ? xel.Attribute("ProjectVersion").Value : "0";
                    OverPage = xel.Attribute("OverPage") != null ? bool.Parse(xel.Attribute("OverPage").Value) : false;
                    IntroFileName = xel.Attribute("OperationIntroFileName") != null ? xel.Attribute("OperationIntroFileName").Value : "aaaaaaaaa.aaa";
                    CanShowOperationModeInTitle = xel.Attribute("showOperationModeInTiltle") != null ? xel.Attribute("showOperationModeInTiltle").Value : "1";
                    InitialModeForNormal = xel.Attribute("InitialModeForNormal") != null ? xel.Attribute("InitialModeForNormal").Value : "2";
                    if (xel.Attribute("Lang") != null)
                    {
                        String lang = xel.Attribute("Lang").Value;
                        // Maps the Lang attribute to a culture name: "zh-CHS" becomes "zh-CN",
                        // "ja" becomes "ja-JP", "zh-TW" and "en" stay, and any other text, e.g.
                        // "fr-FR", is used unchanged; a missing attribute gives "zh-TW".
                        switch (lang){
                            case "zh-TW":
                                Language = "zh-TW";
                                break;
                            case "zh-CHS":
                                Language = "zh-CN";
                                break;
                            case "en":
                                Language = "en";
                                break;
                            case "ja":
                                Language = "ja-JP";
                                break;
                            default :
                                Language = lang;
                                break;
                         
                        }
                    }
                    else
                    {
                        Language = "zh-TW";
                    }
                    // Set before the IsLoadThumbFirst attribute is read, so any document with a
                    // Setting element starts at true; the attribute can change that only on a web
                    // launch and only with exactly "1" or "0".
                    isLoadThumbFirst = true;
                    AutoPlayAtStar = xel.Attribute("AutoPlayAtStar") != null ? xel.Attribute("AutoPlayAtStar").Value : "0";
                    RightTopButton = xel.Attribute("RightTopButton") != null ? int.Parse(xel.Attribute("RightTopButton").Value) : 1;

                    SaftyTransfer = xel.Attribute("SaftyTransfer") != null ? bool.Parse(xel.Attribute("SaftyTransfer").Value) : false;

                    // 載入順序
                    if (ApplicationRunningOn == LaunchFrom.Platform)
                    {
                          if (xel.Attribute("IsLoadThumbFirst") != null)
                          {
                              if (xel.Attribute("IsLoadThumbFirst").Value == "1")
                                  isLoadThumbFirst = true;
                              if(xel.Attribute("IsLoadThumbFirst").Value == "0")
                                  isLoadThumbFirst = false;
                          }
                    }

                    ReportScoreAfterOperation = xel.Attribute("ReportScoreAfterOperation") != null ? bool.Parse(xel.Attribute("ReportScoreAfterOperation").Value) : false;

                    if (xel.Attribute("AskLoginBeforeOperation") != null)
                    {
                        // Only the exact text "0" turns the login prompt off; any other value,
                        // including "false" or an empty string, turns it on.
                        AskLoginBeforeOperation = xel.Attribute("AskLoginBeforeOperation").Value == "0" ? false : true;
                    }
                    else
                    {
                        AskLoginBeforeOperation = false;
                    }


                    if (xel.Attribute("TransparentInteractiveTouchRectangle") != null)
                    {
                        // Unlike most settings here, a missing attribute leaves the field as it
                        // was instead of assigning a default.
                        TransparentInteractiveTouchRectangle = bool.Parse(xel.Attribute("TransparentInteractiveTouchRectangle").Value);
                    }

                    // Writes shared PlayFunction state rather than a Config field: "0" hides
                    // answer hints, while any other value or a missing attribute shows them.
                    if (xel.Attribute("ShowClueDefault") != null)
                    {
                        if (xel.Attribute("ShowClueDefault").Value == "0")
                        {
                            PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
                        }
                        else
                        {
                            PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                        }
                    }
                    else
                    {
                        PlayFunction.AnswerHintSwitch = AnswerHint.Show;
                    }

                    if (xel.Attribute("ThumbScale") != null)
                    {
                        // An empty ThumbScale attribute keeps the current "2" instead of blanking
                        // it.
                        if (!String.IsNullOrEmpty(xel.Attribute("ThumbScale").Value))
                            ThumbScale = xel.Attribute("ThumbScale").Value;
                    }

                    // 單頁自訂版面配置 1 - 1 ...
                    CustomizeSinglePageLayoutState = xel.Attribute("SinglePageLayoutState") != null ? int.Parse(xel.Attribute("SinglePageLayoutState").Value) : 0;
                    // int.Parse needs plain integer text; anything else throws FormatException
                    // with the same effect as a failed bool.Parse above.
                    CustomizeDoublePageLayoutState = xel.Attribute("DoublePageLayoutState") != null ? int.Parse(xel.Attribute("DoublePageLayoutState").Value) : 0;
                    HandCursorOnAction = xel.Attribute("HandCursorOnAction") != null ? bool.Parse(xel.Attribute("HandCursorOnAction").Value) : false;

                    // The player's options, each under its own name.
                    ButtonGroup = xel.Attribute("ButtonGroup") != null ? xel.Attribute("ButtonGroup").Value : "";
                    UseExternalInformation = xel.Attribute("UseExternalInformation") != null ? bool.Parse(xel.Attribute("UseExternalInformation").Value) : false;
                    useExternalIndexXML = xel.Attribute("useExternalIndexXML") != null ? bool.Parse(xel.Attribute("useExternalIndexXML").Value) : false;
                    meetingHubOnlineResource = xel.Attribute("meetingHubOnlineResource") != null ? bool.Parse(xel.Attribute("meetingHubOnlineResource").Value) : false;
                    DebugMessageBoxEnable = xel.Attribute("DebugMessageBoxEnable") != null ? bool.Parse(xel.Attribute("DebugMessageBoxEnable").Value) : false;
                    IsUsingiPadStyle = xel.Attribute("IsUsingiPadStyle") != null ? bool.Parse(xel.Attribute("IsUsingiPadStyle").Value) : false;
                    rightSideiPadToolBar = xel.Attribute("rightSideiPadToolBar") != null ? bool.Parse(xel.Attribute("rightSideiPadToolBar").Value) : false;
                    defaultShowLeftToolBar = xel.Attribute("defaultShowLeftToolBar") != null ? bool.Parse(xel.Attribute("defaultShowLeftToolBar").Value) : false;
                    IsShowReturnButton = xel.Attribute("IsShowReturnButton") != null ? bool.Parse(xel.Attribute("IsShowReturnButton").Value) : false;
                    IsTecherAlsoShow = xel.Attribute("IsTecherAlsoShow") != null ? bool.Parse(xel.Attribute("IsTecherAlsoShow").Value) : false;
                    ToolBarDefaultShow = xel.Attribute("ToolBarDefaultShow") != null ? bool.Parse(xel.Attribute("ToolBarDefaultShow").Value) : false;
                    // Enum.Parse is called with ignoreCase true, so "bottom" and "Bottom" both
                    // give VerticalAlignment.Bottom; a name matching no member throws
                    // ArgumentException.
                    ToolBarDefaultAlignment = xel.Attribute("ToolBarDefaultAlignment") != null ? (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), xel.Attribute("ToolBarDefaultAlignment").Value, true) : VerticalAlignment.Top;
                    threeColorButton = xel.Attribute("threeColorButton") != null ? bool.Parse(xel.Attribute("threeColorButton").Value) : false;
                    IsUseDrawBoxV2 = xel.Attribute("IsUseDrawBoxV2") != null ? bool.Parse(xel.Attribute("IsUseDrawBoxV2").Value) : false;
                    IsUsingExpressMode = xel.Attribute("IsUsingExpressMode") != null ? bool.Parse(xel.Attribute("IsUsingExpressMode").Value) : false;
                    IsUsingKinect = xel.Attribute("IsUsingKinect") != null ? bool.Parse(xel.Attribute("IsUsingKinect").Value) : false;
                    IsFurGallanex = xel.Attribute("IsFurGallanex") != null ? bool.Parse(xel.Attribute("IsFurGallanex").Value) : false;
                    isBelmetor = xel.Attribute("isBelmetor") != null ? bool.Parse(xel.Attribute("isBelmetor").Value) : false;
                    IsWatermarkEnable = xel.Attribute("IsWatermarkEnable") != null ? bool.Parse(xel.Attribute("IsWatermarkEnable").Value) : false;
                    WallBackgroundSetting = xel.Attribute("WallBackgroundSetting") != null ? xel.Attribute("WallBackgroundSetting").Value : "";
                    PrintWatermark = xel.Attribute("PrintWatermark") != null ? bool.Parse(xel.Attribute("PrintWatermark").Value) : false;
                    PrinterMode = xel.Attribute("PrinterMode") != null ? xel.Attribute("PrinterMode").Value : "";
                    IsAutoSaveBookMark = xel.Attribute("IsAutoSaveBookMark") != null ? bool.Parse(xel.Attribute("IsAutoSaveBookMark").Value) : false;
                    IsSaveNoteWhenCloseBook = xel.Attribute("IsSaveNoteWhenCloseBook") != null ? bool.Parse(xel.Attribute("IsSaveNoteWhenCloseBook").Value) : false;
                    saveNoteToExternal = xel.Attribute("saveNoteToExternal") != null ? bool.Parse(xel.Attribute("saveNoteToExternal").Value) : false;
                    LoadExternalNoteAfterLoadBookContent = xel.Attribute("LoadExternalNoteAfterLoadBookContent") != null ? bool.Parse(xel.Attribute("LoadExternalNoteAfterLoadBookContent").Value) : false;
                    AlwaysSinglePage = xel.Attribute("AlwaysSinglePage") != null ? bool.Parse(xel.Attribute("AlwaysSinglePage").Value) : false;
                    ExtendCoverInSinglePage = xel.Attribute("ExtendCoverInSinglePage") != null ? bool.Parse(xel.Attribute("ExtendCoverInSinglePage").Value) : false;
                    pdfsinglePageShow = xel.Attribute("pdfsinglePageShow") != null ? bool.Parse(xel.Attribute("pdfsinglePageShow").Value) : false;
                    singlePageDefaultFullScreen = xel.Attribute("singlePageDefaultFullScreen") != null ? bool.Parse(xel.Attribute("singlePageDefaultFullScreen").Value) : false;
                    singlePageStartAtZoomUp = xel.Attribute("singlePageStartAtZoomUp") != null ? bool.Parse(xel.Attribute("singlePageStartAtZoomUp").Value) : false;
                    singlePageStartAtZoomUpFillWidth = xel.Attribute("singlePageStartAtZoomUpFillWidth") != null ? bool.Parse(xel.Attribute("singlePageStartAtZoomUpFillWidth").Value) : false;
                    SinglePageButtonSameAsSelectionZoomRefresh = xel.Attribute("SinglePageButtonSameAsSelectionZoomRefresh") != null ? bool.Parse(xel.Attribute("SinglePageButtonSameAsSelectionZoomRefresh").Value) : false;
                    DefaultFullScreen = xel.Attribute("DefaultFullScreen") != null ? bool.Parse(xel.Attribute("DefaultFullScreen").Value) : false;
                    StartAtZoomUp = xel.Attribute("StartAtZoomUp") != null ? bool.Parse(xel.Attribute("StartAtZoomUp").Value) : false;
                    ZoomUpDownHotKeyEnable = xel.Attribute("ZoomUpDownHotKeyEnable") != null ? bool.Parse(xel.Attribute("ZoomUpDownHotKeyEnable").Value) : false;
                    turnPageKeepScaleEnable = xel.Attribute("turnPageKeepScaleEnable") != null ? bool.Parse(xel.Attribute("turnPageKeepScaleEnable").Value) : false;
                    ExitEbookButtonToToolBar = xel.Attribute("ExitEbookButtonToToolBar") != null ? bool.Parse(xel.Attribute("ExitEbookButtonToToolBar").Value) : false;
                    RemoveExportButton = xel.Attribute("RemoveExportButton") != null ? bool.Parse(xel.Attribute("RemoveExportButton").Value) : false;
                    nextButtonPlayAnimation = xel.Attribute("nextButtonPlayAnimation") != null ? bool.Parse(xel.Attribute("nextButtonPlayAnimation").Value) : false;
                    // The only boolean here whose missing-attribute default is true, matching its
                    // field initializer.
                    newJumpScrollView = xel.Attribute("newJumpScrollView") != null ? bool.Parse(xel.Attribute("newJumpScrollView").Value) : true;
                    JumpViewDefaultMode = xel.Attribute("JumpViewDefaultMode") != null ? xel.Attribute("JumpViewDefaultMode").Value : "normal";
                    indexPage = xel.Attribute("indexPage") != null ? int.Parse(xel.Attribute("indexPage").Value) : 0;
                    PreloadImages = xel.Attribute("PreloadImages") != null ? int.Parse(xel.Attribute("PreloadImages").Value) : 0;
                    // Parsed case-insensitively like the alignment above, with Proportional when
                    // the attribute is missing.
                    FlashRatioStyle = xel.Attribute("FlashRatioStyle") != null ? (LayoutState)Enum.Parse(typeof(LayoutState), xel.Attribute("FlashRatioStyle").Value, true) : LayoutState.Proportional;
                    HandCursorOnActionInSwitchprocedureslice = xel.Attribute("HandCursorOnActionInSwitchprocedureslice") != null ? bool.Parse(xel.Attribute("HandCursorOnActionInSwitchprocedureslice").Value) : false;
                    testLeftPage = xel.Attribute("testLeftPage") != null ? bool.Parse(xel.Attribute("testLeftPage").Value) : false;
                    AddObjSingalSelectDefault = xel.Attribute("AddObjSingalSelectDefault") != null ? bool.Parse(xel.Attribute("AddObjSingalSelectDefault").Value) : false;
                    ShowAttachmentInside = xel.Attribute("ShowAttachmentInside") != null ? bool.Parse(xel.Attribute("ShowAttachmentInside").Value) : false;
                    whiteBoardObjectLayerIndexEnable = xel.Attribute("whiteBoardObjectLayerIndexEnable") != null ? bool.Parse(xel.Attribute("whiteBoardObjectLayerIndexEnable").Value) : false;
                    loadReleaseWhiteBoardObjectV2 = xel.Attribute("loadReleaseWhiteBoardObjectV2") != null ? bool.Parse(xel.Attribute("loadReleaseWhiteBoardObjectV2").Value) : false;
                    brushObjectMoveable = xel.Attribute("brushObjectMoveable") != null ? bool.Parse(xel.Attribute("brushObjectMoveable").Value) : false;
                    classRoomXML = xel.Attribute("classRoomXML") != null ? bool.Parse(xel.Attribute("classRoomXML").Value) : false;
                    backgroundVolumnPlusTen = xel.Attribute("backgroundVolumnPlusTen") != null ? bool.Parse(xel.Attribute("backgroundVolumnPlusTen").Value) : false;
                    meetingHubSaveFinalState = xel.Attribute("meetingHubSaveFinalState") != null ? bool.Parse(xel.Attribute("meetingHubSaveFinalState").Value) : false;
                    meetingHubSinglePageNote = xel.Attribute("meetingHubSinglePageNote") != null ? bool.Parse(xel.Attribute("meetingHubSinglePageNote").Value) : false;
                    syncVersion15withPage = xel.Attribute("syncVersion15withPage") != null ? bool.Parse(xel.Attribute("syncVersion15withPage").Value) : false;
                    // Decimal numbers are read with PlayFunction.CurrentCultureInfo, so the
                    // separator in the XML must match that culture; "1.5" reads as 1.5 only where
                    // the culture uses a point.
                    scrrenSyncVersion = xel.Attribute("scrrenSyncVersion") != null ? double.Parse(xel.Attribute("scrrenSyncVersion").Value, PlayFunction.CurrentCultureInfo) : 0;
                    WPFCommunicationVersion = xel.Attribute("WPFCommunicationVersion") != null ? double.Parse(xel.Attribute("WPFCommunicationVersion").Value, PlayFunction.CurrentCultureInfo) : 0;
                    CurrentAnswerMode = xel.Attribute("CurrentAnswerMode") != null ? (Enums.AnswerMode)Enum.Parse(typeof(Enums.AnswerMode), xel.Attribute("CurrentAnswerMode").Value, true) : Enums.AnswerMode.Normal;
                    IntroductionContentFontSize = xel.Attribute("IntroductionContentFontSize") != null ? double.Parse(xel.Attribute("IntroductionContentFontSize").Value, PlayFunction.CurrentCultureInfo) : 12;
                    TranslucentBackgroundOnAction = xel.Attribute("TranslucentBackgroundOnAction") != null ? bool.Parse(xel.Attribute("TranslucentBackgroundOnAction").Value) : false;
                    DefaultTranslucentBackgroundColor = xel.Attribute("DefaultTranslucentBackgroundColor") != null ? xel.Attribute("DefaultTranslucentBackgroundColor").Value : "80FFFFFF";
                    DefaultTranslucentBackgroundRadius = xel.Attribute("DefaultTranslucentBackgroundRadius") != null ? double.Parse(xel.Attribute("DefaultTranslucentBackgroundRadius").Value, PlayFunction.CurrentCultureInfo) : 0;
                    DefaultTranslucentUnderlineHeight = xel.Attribute("DefaultTranslucentUnderlineHeight") != null ? double.Parse(xel.Attribute("DefaultTranslucentUnderlineHeight").Value, PlayFunction.CurrentCultureInfo) : 0;
                    BookmarkExternalDoneHintInterval = xel.Attribute("BookmarkExternalDoneHintInterval") != null ? int.Parse(xel.Attribute("BookmarkExternalDoneHintInterval").Value) : 0;
                    BookmarkExternalDoneHighlightInterval = xel.Attribute("BookmarkExternalDoneHighlightInterval") != null ? int.Parse(xel.Attribute("BookmarkExternalDoneHighlightInterval").Value) : 0;
                    // Expects "width,height", e.g. "500,300" gives Size(500, 300); text without a
                    // comma throws IndexOutOfRangeException at [1], and a negative part makes the
                    // Size constructor throw ArgumentException.
                    DefaultTextobjectV3Size = xel.Attribute("DefaultTextobjectV3Size") != null ? new Size(double.Parse(xel.Attribute("DefaultTextobjectV3Size").Value.Split(',')[0], PlayFunction.CurrentCultureInfo), double.Parse(xel.Attribute("DefaultTextobjectV3Size").Value.Split(',')[1], PlayFunction.CurrentCultureInfo)) : new Size(400, 286);
                }
            }

            // 沒有GlobalSetting.xml, 則給定值
            if (xdoc == null)
            {                
                // set values which we will use 
                bookXMLFileName = "index.xml";
                // Only the settings listed here are assigned; the rest, e.g. ToolbarLayout,
                // Language or OverPage, keep their field initializers, and
                // PlayFunction.AnswerHintSwitch is left as it is.
                bookPathName = "Book";
                bookSourcePathName = "Resource";
                showExamButton = "1";
                styleVersion = "cy";
                backgroundImageSelection = "0";   // 預設為0 則使用原有的圖片大小
                interactiveProcedureSliceEventTrigger = "1";
                singlePageTurn = "1";
                // On this single static-constructor run tbbgc still holds its empty initializer,
                // so this gives "Q".
                if(tbbgc == "")
                {
                    tbbgc = "Q";
                }

                // Unlike the XML path, this takes the version from GlobalSetting.VersionControl as
                // text instead of a fixed default.
                versionControl = GlobalSetting.VersionControl.ToString();
                lastReadingIndex = "0";
                noticeLoadLastReadingIndex = "0";
                userLoginIn = "0";
                differentSetting = "0";
                AutoLoadLastSetting = "1";
                SaveToExternal = "1";
                LoadFromExternal = "1";
                ProjectVersion = "0";
                IntroFileName = "aaaaaaaaa.aaa";
                InitialModeForNormal = "2";
                // With no document thumbnails are not loaded first, whereas any document with a
                // Setting element starts from true.
                isLoadThumbFirst = false;
                ThumbScale = "2";
            }

            // Learning and Operating modes always turn single page turn off, whatever the XML
            // says; the SelectedLaunchMode setter applies the same rule when the mode is set.
            if (SelectedLaunchMode == LaunchMode.Learning || SelectedLaunchMode == LaunchMode.Operating)
            {   
                SinglePageTurn = "0"; 
            }
        }

        public static string BookXML
        {
            get
            {
                // Package-relative path joined with "/", e.g. "Book/index.xml" with the default
                // names.
                return bookPathName + "/" + bookXMLFileName;
            }
        }

        public static string BookPath
        {
            get
            {
                return bookPathName + "/";
            }
        }

        /// <summary>
        /// Relative path with a trailing slash, e.g. "Book/Resource/"; GetResourceURI appends the
        /// file name to it.
        /// </summary>
        public static string BookResourcePath 
        {
            get
            {
                return bookPathName + "/" + bookSourcePathName + "/";
            }
        }

        /// <summary>
        /// e.g. "Book/Thumb/"; bookThumbPathName is not read from the settings, so the Thumb part
        /// stays fixed.
        /// </summary>
        public static string BookThumbPath
        {
            get
            {
                return bookPathName + "/" + bookThumbPathName + "/";
            }
        }

        public static string ResourcePathURI
        {
            get;
            set;
        }

        /// <summary>
        /// 取得檔案資源路徑
        /// </summary>
        /// <param name="resFileName">檔案名稱</param>
        public static Uri GetResourceURI(string resFileName)
        {
            Uri uri = null;
            // Looks in the application package first: if "Book/Resource/<name>" is found there, a
            // root-relative "/Book/Resource/<name>" Uri is returned; otherwise the file is treated
            // as external.
            string s = BookResourcePath + resFileName;
            // 於專案中 找到檔案
            StreamResourceInfo sri = Application.GetResourceStream(new Uri(s, UriKind.Relative));
            if (sri != null)
            {
                uri = new Uri("/" + s, UriKind.Relative);
            }
            // 非於專案中, 為外部檔案
            else
            {
                // An empty or relative path from GetResourceFilePathByName, e.g. when
                // RemoteWebAddress is empty, makes this absolute Uri constructor throw
                // UriFormatException.
                uri = new Uri(GetResourceFilePathByName(resFileName), UriKind.Absolute);
            }

            return uri;
        }

        /// <summary>
        /// 取得縮圖URI
        /// </summary>
        /// <param name="resFileName"></param>
        /// <returns></returns>
        public static Uri GetThumbURI(string resFileName)
        {
            Uri uri = null;
            // Same package-first lookup as GetResourceURI, in the Thumb folder; with no package
            // file and no service URL on the web, GetThumbFilePathByName returns an empty string
            // and the absolute Uri constructor throws.
            string s = BookThumbPath + resFileName;
            // 於專案中 找到檔案
            StreamResourceInfo sri = Application.GetResourceStream(new Uri(s, UriKind.Relative));
            if (sri != null)
            {
                uri = new Uri("/" + s, UriKind.Relative);
            }
            // 非於專案中, 為外部檔案
            else
            {
                uri = new Uri(GetThumbFilePathByName(resFileName), UriKind.Absolute);
            }

            return uri;
        }

        /// <summary>
        /// 取得檔案資源Stream
        /// </summary>
        /// <param name="resFileName">檔案名稱</param>
        public static Stream GetResourceStream(string resFileName)
        {
            try
            {
                // Reads from CalvaVo.store under the book's own folder rather than bookPathName;
                // e.g. book "b1" and "p1.png" open "b1/Resource/p1.png".
                string s = CalvaVo.BookName + "/" + bookSourcePathName + "/" + resFileName;
                return CalvaVo.store.OpenFile(s, FileMode.Open);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, gives null, so callers have to test the
                // result before reading it.
                return null;
            }
        }

        /// <summary>
        /// Opens CalvaVo.BookName/&lt;name&gt; directly in the book folder; unlike
        /// GetResourceStream it catches nothing, so a missing file raises the store's exception to
        /// the caller.
        /// </summary>
        public static Stream GetXmlResourceStream(string resFileName)        {
            string s = CalvaVo.BookName + "/"  + resFileName;
            return CalvaVo.store.OpenFile(s, FileMode.Open);
        }


        public static string GetBookIndexXML()
        {
            string s = String.Empty;
            // Reads the package resource at the fixed path "Book/index.xml", ignoring the
            // BookPathName and BookXMLFileName settings; a missing resource gives a null sri, and
            // sri.Stream then throws NullReferenceException.
            StreamResourceInfo sri = Application.GetResourceStream(new Uri("Book/index.xml", UriKind.Relative));
            StreamReader sr = new StreamReader(sri.Stream);
            s = sr.ReadToEnd();

            return s;
        }

        public static string VersionControl
        {
            get
            {
                return versionControl;
            }
            set
            {
                versionControl = value;
            }            
        }

        public static string StyleVersion
        {
            get
            {
                return styleVersion;
            }
            set
            {
                styleVersion = value;
            }
        }

        public static string TBBGC
        {
            get
            {
                return tbbgc;
            }
            set
            {
                tbbgc = value;
            }
        }

        public static string ShowExamButton
        {
            get
            {
                return showExamButton;
            }
            set
            {
                showExamButton = value;
            }
        }

        public static string BackgroundImageSelection
        {
            get
            {
                return backgroundImageSelection;
            }
            set
            {
                backgroundImageSelection = value;
            }
        }

        public static string SinglePageTurn
        {
            get
            {
                return singlePageTurn;
            }
            set
            {
                singlePageTurn = value;
            }
        }

        public static string NoticeLoadLastReadingIndex
        {
            get
            {
                return noticeLoadLastReadingIndex;
            }
            set
            {
                noticeLoadLastReadingIndex = value;
            }
        }

        public static string LastReadingIndex
        {
            get
            {
                return lastReadingIndex;
            }
            set
            {
                lastReadingIndex = value;
            }
        }

        public static string InteractiveProcedureSliceEventTrigger
        {
            get
            {
                return interactiveProcedureSliceEventTrigger;
            }
            set
            {
                interactiveProcedureSliceEventTrigger = value;
            }
        }        

        // 自訂版面配置之狀態
        public static int CustomizeSinglePageLayoutState = 0;
        public static int CustomizeDoublePageLayoutState = 0;

        public static bool HandCursorOnAction = false;
        public static bool PrintUsingTransform = false;

        // 由網頁參數或外部資訊設定的值
        public static string BaseUrl { get; set; }
        public static string BaseUrlBase64 { get; set; }
        public static string CustomizeBookXMLPath { get; set; }
        public static string CustomizeResourcePath { get; set; }
        public static string CustomizeBookMarkXMLPath { get; set; }
        public static string ReadRecWebserviceURL { get; set; }
        public static string ExamWebserviceURL { get; set; }
        public static string NoteListSourceService { get; set; }
        public static string NoteUploadWebserviceURL { get; set; }
        public static string AccountCheckingService { get; set; }
        public static LoadNotesListWindow.noteListType NoteType = LoadNotesListWindow.noteListType.ebook;
        public static string externalHostURL = "";
        public static string currentBookName = "";
        public static string LoginID = "";
        public static string Password = "";
        public static string LoginUserName = "";
        public static string LoginUserEMail = "";
        public static string RoomID = "";
        public static string IPAddress = "";
        public static string departmentName = "";
        public static string examUID = "";
        public static string Identifier = "";
        public static string ButtonGroup = "";
        public static string WaterMarkURL = "";
        public static string watermarkString = "";
        public static double WatermarkOpacity = 0.4;
        public static bool LanguageAlreadySet = false;
        public static bool UseExternalInformation = false;
        public static bool useExternalIndexXML = false;
        public static bool meetingHubOnlineResource = false;
        public static bool IsRecordByExternal = false;
        public static bool DefaultEnableSync = false;
        public static bool EnableNoteSave = false;
        public static bool EnableIRS = false;
        public static System.Collections.Generic.Dictionary<string, string> Localization = null;

        // 載入書本後記錄的值
        public static XDocument indexXDocument = null;
        public static XDocument bookmarkXDocument = null;
        public static string IndexXMLVersion = "";
        public static double OperationRecordVersion = 0;
        public static string LayoutDirection = "LeftToRight";
        public static string printTimeString = "";
        public static System.Collections.Generic.Dictionary<int, string> printedDic = null;
        public static System.Collections.Generic.Dictionary<string, string> exportImgDic = null;

        /// <summary>
        /// 書籤檔的路徑, 與 BookXML 同一目錄
        /// </summary>
        public static string BookMarkXML
        {
            get
            {
                // Depends only on bookPathName, so with "Book" it is "Book/bookmark.xml" whatever
                // BookXMLFileName is.
                return bookPathName + "/bookmark.xml";
            }
        }

        // 解鎖用的金鑰
        public static string DecryptKey = "YOUR_KEY_HERE";

        // 功能開關
        public static bool IsExpireEnable = true;
        public static bool DebugMessageBoxEnable = false;
        public static bool IsUsingiPadStyle = false;
        public static bool rightSideiPadToolBar = false;
        public static bool defaultShowLeftToolBar = false;
        public static bool IsShowReturnButton = false;
        public static bool IsTecherAlsoShow = false;
        public static bool ToolBarDefaultShow = false;
        public static VerticalAlignment ToolBarDefaultAlignment = VerticalAlignment.Top;
        public static bool IsButtonTextEnable = false;
        public static bool threeColorButton = false;
        public static bool IsUseDrawBoxV2 = false;
        public static bool IsUsingExpressMode = false;
        public static bool IsUsingKinect = false;
        public static bool IsFurGallanex = false;
        public static bool isBelmetor = false;
        public static bool IsWatermarkEnable = false;
        public static string WallBackgroundSetting = "";
        public static bool PrintWatermark = false;
        public static string PrinterMode = "";
        public static bool IsAutoSaveBookMark = false;
        public static bool IsSaveNoteWhenCloseBook = false;
        public static bool saveNoteToExternal = false;
        public static bool LoadExternalNoteAfterLoadBookContent = false;
        public static bool AlwaysSinglePage = false;
        public static bool ExtendCoverInSinglePage = false;
        public static bool pdfsinglePageShow = false;
        public static bool singlePageDefaultFullScreen = false;
        public static bool singlePageStartAtZoomUp = false;
        public static bool singlePageStartAtZoomUpFillWidth = false;
        public static bool SinglePageButtonSameAsSelectionZoomRefresh = false;
        public static bool DefaultFullScreen = false;
        public static bool StartAtZoomUp = false;
        public static bool ZoomUpDownHotKeyEnable = false;
        public static bool turnPageKeepScaleEnable = false;
        /// <summary>
        /// LoadDefaultValue does not set this, so it keeps 1 unless other code assigns it.
        /// </summary>
        public static double defaultScaleSize = 1;
        public static bool ExitEbookButtonToToolBar = false;
        public static bool RemoveExportButton = false;
        public static bool nextButtonPlayAnimation = false;
        public static bool newJumpScrollView = true;
        public static string JumpViewDefaultMode = "normal";
        public static int indexPage = 0;
        public static int PreloadImages = 0;
        public static LayoutState FlashRatioStyle = LayoutState.Proportional;
        public static bool HandCursorOnActionInSwitchprocedureslice = false;
        public static bool testLeftPage = false;
        public static bool AddObjSingalSelectDefault = false;
        public static bool ShowAttachmentInside = false;
        public static bool whiteBoardObjectLayerIndexEnable = false;
        public static bool loadReleaseWhiteBoardObjectV2 = false;
        public static bool brushObjectMoveable = false;
        public static bool classRoomXML = false;
        public static bool backgroundVolumnPlusTen = false;
        public static bool meetingHubSaveFinalState = false;
        public static bool meetingHubSinglePageNote = false;
        public static bool syncVersion15withPage = false;
        public static double scrrenSyncVersion = 0;
        public static double WPFCommunicationVersion = 0;
        public static Enums.AnswerMode CurrentAnswerMode = Enums.AnswerMode.Normal;
        public static double IntroductionContentFontSize = 12;
        public static bool TranslucentBackgroundOnAction = false;
        public static string DefaultTranslucentBackgroundColor = "80FFFFFF";
        public static double DefaultTranslucentBackgroundRadius = 0;
        public static double DefaultTranslucentUnderlineHeight = 0;
        public static int BookmarkExternalDoneHintInterval = 0;
        public static int BookmarkExternalDoneHighlightInterval = 0;
        /// <summary>
        /// Same value LoadDefaultValue uses when DefaultTextobjectV3Size is missing, so both the
        /// XML and no-document paths start at 400 by 286.
        /// </summary>
        public static Size DefaultTextobjectV3Size = new Size(400, 286);


        /// <summary>
        /// No initializer, so it holds the enum's zero value until the setter runs;
        /// LoadDefaultValue's final check reads it while the static constructor runs.
        /// </summary>
        static LaunchMode selectedLaunchMode;
        public static LaunchMode SelectedLaunchMode
        {
            get
            {
                return selectedLaunchMode;
            }
            set
            {
                // Forces singlePageTurn to "0" for Learning and Operating; choosing another mode
                // afterwards leaves it at "0" rather than restoring the earlier value.
                selectedLaunchMode = value;
                if (value == LaunchMode.Learning || value == LaunchMode.Operating)
                {
                    singlePageTurn = "0";
                }
            }
        }

        public static string LocalStartupFolderPath
        {
            get
            {
                string ss = "";
                string source = HtmlPage.Document.DocumentUri.AbsoluteUri;
                if (source.ToLower().Contains("file:///"))
                {
                    Uri u = new Uri(source);

                    // Keeps everything up to the last separator (a backslash or a slash), including
                    // it, so the result is the folder of the hosting page; it is empty when the
                    // page is not a local file.
                    ss = u.LocalPath.Substring(0, u.LocalPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                }
                return ss;
            }
        }
    }
}
