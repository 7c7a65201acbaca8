using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using eBook.Model;
using eBook.Utility;
using eBook.Control;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using System.Windows.Browser;
using System.Windows.Interactivity;
using ExpressionBlendHelpCollection;
using WMMS;
using System.Windows.Automation;
using System.ServiceModel;
using eBook.Settings;
using System.Xml.Serialization;
using eBook.Resources;
using eBook.Buttons;

namespace eBook {
    public partial class CalvaVo : UserControl {
        public EventHandler SinglePageInit;
        [ScriptableMember]
        public int CurrentProjectSliceIndex {
            get {
                // This throws if the project for the current mode has not been assigned yet.
                IProject currentProject = this.GetCurrentProject();
                return currentProject.CurrentSliceIndex;
            }
        }
        public EventHandler DoublePageInit;
        [ScriptableMember]
        public IProject CurrentProject {
            get {
                return this.GetCurrentProject();
            }
        }
        [ScriptableMember]
        public int PreviousReadingSliceIndex {
            get {
                IProject previousProject = this.GetPreviousProject();
                // A null previous project gives slice 0 rather than throwing.
                if (previousProject != null)
                    return previousProject.CurrentSliceIndex;
                else
                    return 0;
            }
        }

        public EventHandler ExamModeInit;
        public EventHandler ContentLoaded;

        public FlipContent flipContent;
        ListBox lstThumbView;
        IList<WhiteboardObjectRecordList> whiteboardObjectRecordLists;
        private int _currentIndex;

        double borderWidth = 0.0;
        Color borderColor = Colors.Purple;
        public bool _isDirty = false;

        FloatableWindow floatWindowLineColorPicker = new FloatableWindow();
        FloatableWindow floatWindowWordColorPicker = new FloatableWindow();

        ColorPickerControl.ColorPicker lineColorPicker = new ColorPickerControl.ColorPicker();
        private bool isLineColorPickerFloatWindowOpened = false;

        private string strSaveAndExit = Localization.SaveAndExit;
        private string strExitAfterSave = Localization.ExitAfterSave;

        ColorPickerControl.ColorPicker wordColorPicker = new ColorPickerControl.ColorPicker();
        private bool isWordColorPickerFloatWindowOpened = false;

        /// <summary>
        /// Learning mode uses a single click and every other mode uses a double click.
        /// </summary>
        int clickCount = (Config.SelectedLaunchMode == LaunchMode.Learning) ? 1 : 2;
        /// <summary>
        /// These sizes are read once, when the field is created. If the host has not done layout
        /// yet they can still be 0.
        /// </summary>
        double originWidth = Application.Current.Host.Content.ActualWidth;
        double originHeight = Application.Current.Host.Content.ActualHeight;
        string hasMakeThumb = "0";
        private FloatableWindow visibleFloatWindow;
        bool isColorPickerMouseDown = false;
        private int hasMakedThumbCount = 0;
        private int TotalThumbPage = 0;
        public LayoutState layoutSate;
        IEnumerable<XElement> procedurelist = null;
        List<IProcedureSlice> procedureSliceList = null;
        Point clickPosition;
        public bool IsWideForm;
        bool isInitialing = false;
        Canvas downMotherBoard;
        public bool onDrawingBoard;
        public RichTextBox FocusItemRTB = null;
        double colorPickerClickedX;
        double colorPickerClickedY;
        double colorPickerX;
        double colorPickerY;
        double colorPickerW;
        double colorPickerH;
        bool isDragToolCaptureMouse = false;

        public static Canvas LeftMotherBoard;
        public static Canvas RightMotherBoard;
        public WhiteboardDrawingV2 WhiteboardDrawing;

        //$^ Global variable block
        public static string Device;
        public static string BookName;
        public static string ApplicationName;
        public static bool initialComplete = false;
        public static ToolBarV3 ToolBar;
        public static DrawBox DrawBox;
        public static ButtonImageControl buttonImageControl;

        public MediaElement MediaElement1;
        public MediaElement MediaElement2;
        public MediaElement MediaElement3;
        public MediaElement BgMusicMediaElement;
        public FetchRandomNumberControl fetchNumber;
        public SnapShotControl cb;
        public MyFavoriteList myFavorite;
        public MediaListControl mediaListControl;

        public EventHandler LoadPageComplete;

        public GlobalSetting EnvironmentSetting = new GlobalSetting();

        public CalvaVo() {
            this.InitializeComponent();

            this.gridLoadingWindow.Visibility = System.Windows.Visibility.Visible;
            UCPleaseWaitScreen ucPleaseWait = new UCPleaseWaitScreen();
            gridLoadingWindow.Children.Add(ucPleaseWait);
            PageBall.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void LoadContent() {
            MediaElement1 = new MediaElement();
            CanvasBase.Children.Add(MediaElement1);
            MediaElement2 = new MediaElement();
            CanvasBase.Children.Add(MediaElement2);
            MediaElement3 = new MediaElement();
            CanvasBase.Children.Add(MediaElement3);
            BgMusicMediaElement = new MediaElement();
            CanvasBase.Children.Add(BgMusicMediaElement);

            this.Initial();

            this.CanvasBase.MouseMove += new MouseEventHandler(CanvasBase_MouseMove);
            this.CanvasBase.MouseLeave += new MouseEventHandler(CanvasBase_MouseLeave);
            this.DrawingBoardLink.MouseLeftButtonDown += new MouseButtonEventHandler(btnDrawingBoard_Click);

            System.Windows.Media.ImageBrush backGround = new ImageBrush();
            var temp = Config.GetResourceURI("BG.jpg").ToString();
            // A leading "/" marks a path inside the package, so it is made relative. Anything else
            // is treated as a full absolute URI, and a string that is neither throws here.
            Uri source = temp.Substring(0, 1) == "/" //XmlResourceConst.url_resource_base 必須以 / 開始
                       ? new Uri(temp, UriKind.Relative)
                       : new Uri(temp, UriKind.Absolute);
            backGround.ImageSource = new BitmapImage(source);
            (backGround.ImageSource as BitmapImage).ImageFailed += (s, e) => { MessageBox.Show(source.ToString() + " Load failed."); };
            this.LayoutRoot.Background = backGround;

            EnvironmentSetting.DefaultScaleX = 1;
            EnvironmentSetting.DefaultScaleY = 1;
            // Zoom is reset to level 0 before PropertyChanged is subscribed, so this first change
            // does not rebuild the content transform. RecoveryBack runs first as well, under the
            // same rule.
            EnvironmentSetting.ContentZoom(0); //already inherit INotifyPropertyChanged
            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;
            RecoveryBack();
            EnvironmentSetting.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(EnvironmentSetting_PropertyChanged);
            // The DataContext is bound last, so ContentGrid bindings see the defaults set above.
            this.ContentGrid.DataContext = EnvironmentSetting;

            if (ContentLoaded != null)
                ContentLoaded(this, EventArgs.Empty);

            // In Learning and Operating modes the loading screen stays visible here, and it is
            // left for other code to hide it.
            if (Config.SelectedLaunchMode != LaunchMode.Learning && Config.SelectedLaunchMode != LaunchMode.Operating)
                 this.gridLoadingWindow.Visibility = System.Windows.Visibility.Collapsed;
                   
            //eBook Expired code
            if (((DefaultProject)(this.CurrentProject)).CheckTrial())
            {
                // The root visual is hidden before the blocking message box so that no page
                // content shows behind the expiry notice.
                Application.Current.RootVisual.Visibility = Visibility.Collapsed;
                MessageBox.Show(Localization.eBookExpired);
                HtmlPage.Window.Invoke("exitOK");
                // Emptying the host element's markup removes the plugin from the page, so the
                // return below is the last code this instance runs.
                HtmlPage.Window.Eval("document.getElementById(\"silverlightControlHost\").innerHTML =\"\"");
                return;
            }

            eBook.Utility.FlashSolution.AllowFlashStart();

            FlashRefreshMethod(true);
            
           
            #region
            // A 5x5 rich text box with a -5 margin sits just outside the visible area. It exists
            // only to hold keyboard focus, so that key presses reach LayoutRoot's KeyDown handler
            // without a visible control taking the input.
            FocusItemRTB = new RichTextBox()
            {
                Height = 5,
                Width = 5,
                Margin = new Thickness(-5, -5, 0, 0),
                Name = "FocusItemRTB",
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Visibility = System.Windows.Visibility.Visible
            };
            gridHeader.Children.Add(FocusItemRTB);
            // The section holds one empty red run, so the box starts with no text and typing into
            // it shows nothing on the page.
            FocusItemRTB.Xaml = StringExtensions.MarginFilter("<Section xml:space='preserve' HasTrailingParagraphBreakOnPaste='False' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><Paragraph  FontFamily='Portable User Interface' Foreground='#FFFF0000' FontWeight='Normal' FontStyle='Normal' FontStretch='Normal' TextAlignment='Left'><Run FontSize='12' Text='' /></Paragraph></Section>");
            // Focus has to be set after the box is added to gridHeader; a control that is not yet
            // in the visual tree cannot take focus.
            FocusItemRTB.Focus();
            LayoutRoot.KeyDown += new KeyEventHandler(FocusItemRTB_KeyDown);
            #endregion
            if (LoadPageComplete != null)
                LoadPageComplete(this, EventArgs.Empty);
            
        }

        /// <summary>
        /// Page turning only happens in the two presentation modes, and every other operation mode
        /// ignores the arrow keys. If PlayController is not the type the mode expects, the cast
        /// gives null and the call throws.
        /// </summary>
        private void FocusItemRTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Right)
            {
                switch (PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        (PlayFunction.PlayController as PresentationPlayFunctionsControl1).nextPage();
                        break;
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).nextPage();
                        break;
                }
            }
            else if (e.Key == Key.Left)
            {
                switch (PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        (PlayFunction.PlayController as PresentationPlayFunctionsControl1).prevPage();
                        break;
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).prevPage();
                        break;
                }
            }
        }

        /// <summary>
        /// Clearing both static document fields makes later code reload the document configuration
        /// and index.
        /// </summary>
        public static void ReleaseDoc()
        {
            PlayFunction.DocConfig = null;
            PlayFunction.DocIndex = null;
        }

        /// <summary>
        /// A new transform group is built on every change, whichever property raised it. Scaling is
        /// always about CenterX/CenterY, so changing only the center moves the content on screen.
        /// </summary>
        private void EnvironmentSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            TransformGroup tg = new TransformGroup();
            ScaleTransform st = new ScaleTransform()
            {
                ScaleX = EnvironmentSetting.ScaleX,
                ScaleY = EnvironmentSetting.ScaleY,
                CenterX = EnvironmentSetting.CenterX,
                CenterY = EnvironmentSetting.CenterY
            };
            tg.Children.Add(st);
            this.ContentGrid.RenderTransform = tg;
        }

        /// <summary>
        /// Nothing happens unless InteractiveProcedureSliceEventTrigger is exactly "0". Only
        /// hotspots nested directly inside an ImageSection or a LightableKeyboardSection on the
        /// current motherboard are searched.
        /// </summary>
        void Motherboard_KeyDown(object sender, KeyEventArgs e)
        {
            IProject currentProject = this.GetCurrentProject();
            if (Config.InteractiveProcedureSliceEventTrigger == "0")
            {
                IProcedureSlice currentProcedure = (currentProject as DefaultProject).CurrentProcedure;
                if (currentProcedure is InteractiveProcedureSlice)
                {
                    foreach (UIElement LightImport in ((Canvas)currentProcedure.Motherboard).Children)
                    {
                        if (LightImport is ImageSection)
                        {
                            foreach (UIElement hotspot in ((Canvas)LightImport).Children)
                            {
                                if (hotspot is InteractiveTouchRectangleObject)
                                {
                                    InteractiveTouchRectangleObject n = hotspot as InteractiveTouchRectangleObject;
                                    if (n.TxtBox != null)
                                    {
                                        // In Practice mode focus goes to the first empty hotspot
                                        // text box found. Each later empty box takes focus in
                                        // turn, so the last empty one ends up focused.
                                        if (n.TxtBox.Text.Length == 0 && PlayFunction.OpMode == OperationMode.Practice)
                                        {
                                            n.TxtBox.Focus();
                                        }
                                    }

                                }
                            }

                        }
                    }
                }


                if (currentProcedure is KeyboardProcedureSlice)
                {
                    Boolean keyboardLight = false;
                    foreach (UIElement LightableKeyboard in ((Canvas)currentProcedure.Motherboard).Children)
                    {
                        if (LightableKeyboard is LightableKeyboardSection)
                        {
                            foreach (UIElement hotspot in ((Canvas)LightableKeyboard).Children)
                            {
                                if (hotspot is LightableKeyboardButtonObject)
                                {
                                    LightableKeyboardButtonObject n = hotspot as LightableKeyboardButtonObject;
                                    // Keys are matched by comparing KeyCode to the Key enum name,
                                    // for example "A" or "Enter". Every button with a matching
                                    // code is lit, so duplicate codes light more than one button.
                                    if (n.KeyCode == e.Key.ToString())
                                    {
                                        keyboardLight = true;
                                        (currentProcedure.Motherboard as DefaultMotherboard).WhiteboardObjectActionEvent(n, EventArgs.Empty);
                                    }
                                }
                            }
                        }
                    }

                    // When no button matches, the action event is raised with a null sender. The
                    // motherboard is expected to clear its highlight in that case.
                    if (!keyboardLight)
                    {
                        (currentProcedure.Motherboard as DefaultMotherboard).WhiteboardObjectActionEvent(null, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Practice maps to practiceProject, and every other mode, including unknown ones, falls
        /// back to presentationProject.
        /// </summary>
        public IProject GetCurrentProject()
        {
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                case OperationMode.Presentation2:
                case OperationMode.Demo1:
                case OperationMode.Demo2:
                case OperationMode.Vectorium:
                case OperationMode.Preclass:
                    return CalvaVo.presentationProject;
                case OperationMode.Practice:
                    return CalvaVo.practiceProject;
                default:
                    return CalvaVo.presentationProject;
            }
        }
        /// <summary>
        /// This uses the same mapping as GetCurrentProject, but keyed on PreviousOpMode.
        /// </summary>
        public IProject GetPreviousProject()
        {
            switch (PlayFunction.PreviousOpMode)
            {
                case OperationMode.Presentation:
                case OperationMode.Presentation2:
                case OperationMode.Demo1:
                case OperationMode.Demo2:
                case OperationMode.Vectorium:
                case OperationMode.Preclass:
                    return CalvaVo.presentationProject;
                case OperationMode.Practice:
                    return CalvaVo.practiceProject;
                default:
                    return CalvaVo.presentationProject;
            }
        }

    }
}
