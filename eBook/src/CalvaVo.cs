/*
 * Finishes setting up the CalvaVo control once its project is available. It builds the optional
 * jump view, wires mouse, touch and 2D manipulation with inertia, creates the media elements,
 * applies the background and watermark, and publishes shared engines and animation controllers
 * through the static PlayFunction holder. Much of the later start-up is deferred through one-shot
 * DispatcherTimers of 200, 500 and 2000 ms: they start playback and background music, apply canvas
 * visibility, and replay synced "go" lists once layout has had time to run. Config flags are read
 * throughout, so the same routine serves several launch modes. initialComplete and
 * CanAcceptGotoCmd are set only after the pending go-to-page command has been replayed and the
 * Communication object has been attempted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using eBook.View;
using eBook.Control;
using eBook.Model;
using eBook.Model.Animation;
using eBook.Utility;
using System.Windows.Media.Effects;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using System.Windows.Input.Manipulations;
using Microsoft.Xna.Framework;

using eBook.Kinect;

using System.Windows.Resources;
using System.Net.NetworkInformation;
using System.ComponentModel;

using System.Windows.Media.Animation;

using System.Diagnostics;
using System.Windows.Browser;

namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        public void LoadContent()
        {
            // MessageBox.Show blocks until it is dismissed, so with this diagnostic flag on, all
            // of the loading below waits for the user.
            if (Config.DebugMessageBoxEnable)
                MessageBox.Show("Start LoadContent");

            // The jump view exists only under this flag. When a bookmark document was loaded, its
            // root element is handed to the view and buildPDFView runs before the view is added to
            // the visual tree.
            if (Config.newJumpScrollView)
            {
                switchJump = new SwitchJump();
                if (Config.bookmarkXDocument != null)
                {
                    switchJump.hasPDF = true;
                    switchJump.pdfXElement = Config.bookmarkXDocument.Root;
                    switchJump.buildPDFView();
                }
                LayoutRoot.Children.Add(switchJump);
                // In iPad style the view covers all three rows. Otherwise it spans the first two
                // rows and keeps a 58-pixel bottom margin, which leaves that strip of the layout
                // uncovered.
                if (Config.IsUsingiPadStyle)
                {
                    Grid.SetRow(switchJump, 0);
                    Grid.SetRowSpan(switchJump, 3);
                }
                else
                {
                    switchJump.Margin = new Thickness(0, 0, 0, 58);
                    Grid.SetRow(switchJump, 0);
                    Grid.SetRowSpan(switchJump, 2);
                }
                switchJump.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                // It starts collapsed, so it takes no space and no input until its Visibility is
                // changed.
                switchJump.Visibility = System.Windows.Visibility.Collapsed;
            }
            #region new manipulation method
            // Right-button press and release are hooked here together with the manipulation
            // pipeline that follows.
            this.MouseRightButtonDown += new MouseButtonEventHandler(CalvaVo_MouseRightButtonDown);
            this.MouseRightButtonUp += new MouseButtonEventHandler(CalvaVo_MouseRightButtonUp);
            // Touch manipulation flows through manipulationProcessor, which raises Started, Delta
            // and Completed. OnManipulationDelta is attached to both this processor and the
            // inertia processor, so live gestures and the glide after release share one delta
            // path.
            manipulationProcessor = new System.Windows.Input.Manipulations.ManipulationProcessor2D(SupportedManipulations);
            manipulationProcessor.Started += new EventHandler<System.Windows.Input.Manipulations.Manipulation2DStartedEventArgs>(OnManipulationStarted);
            manipulationProcessor.Delta += new EventHandler<System.Windows.Input.Manipulations.Manipulation2DDeltaEventArgs>(OnManipulationDelta);
            manipulationProcessor.Completed += new EventHandler<System.Windows.Input.Manipulations.Manipulation2DCompletedEventArgs>(OnManipulationCompleted);
            // Translation, rotation and expansion each decelerate at their own configured rate.
            // inertiaTimer calls OnTimerTick every 30 ms, about 33 times a second, and
            // OnInertiaCompleted handles the end of the glide.
            inertiaProcessor = new System.Windows.Input.Manipulations.InertiaProcessor2D
            {
                TranslationBehavior = { DesiredDeceleration = Deceleration },
                RotationBehavior = { DesiredDeceleration = AngularDeceleration },
                ExpansionBehavior = { DesiredDeceleration = ExpansionDeceleration }
            };
            inertiaProcessor.Delta += new EventHandler<System.Windows.Input.Manipulations.Manipulation2DDeltaEventArgs>(OnManipulationDelta);
            inertiaProcessor.Completed += new EventHandler<System.Windows.Input.Manipulations.Manipulation2DCompletedEventArgs>(OnInertiaCompleted);
            inertiaTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(30) };
            inertiaTimer.Tick += new EventHandler(OnTimerTick);
            // Touch-down and captured touch reports are routed to OnTouchDown and
            // OnCapturedTouchReported. Input is enabled right after the handlers are registered.
            TouchHelper.AddHandlers(this, new TouchHandlers
            {
                TouchDown = new EventHandler<TouchEventArgs>(OnTouchDown),
                CapturedTouchReported = new EventHandler<TouchReportedEventArgs>(OnCapturedTouchReported)
            });
            TouchHelper.EnableInput(true);
            #endregion
            // Three general MediaElements and one background-music MediaElement are added to
            // CanvasBase, so they already exist when Initial() runs.
            MediaElement1 = new MediaElement();
            CanvasBase.Children.Add(MediaElement1);
            MediaElement2 = new MediaElement();
            CanvasBase.Children.Add(MediaElement2);

            MediaElement3 = new MediaElement();
            CanvasBase.Children.Add(MediaElement3);

            BgMusicMediaElement = new MediaElement();
            CanvasBase.Children.Add(BgMusicMediaElement);
            Initial();

            #region Start
            CanvasBase.MouseMove += new MouseEventHandler(CanvasBase_MouseMove);
            CanvasBase.MouseLeave += new MouseEventHandler(CanvasBase_MouseLeave);
            DrawingBoardLink.MouseLeftButtonDown += new MouseButtonEventHandler(btnDrawingBoard_Click);
            #region background
            ImageBrush bgb = new ImageBrush();
            // The background path comes from Config.GetResourceURI. A result starting with "/" is
            // taken as a relative package path and anything else as absolute. For example,
            // "/eBook;component/BG.jpg" becomes a relative Uri, while a scheme-qualified location
            // becomes an absolute one.
            string picstr = Config.GetResourceURI("BG.jpg").ToString();
            Uri picuri;
            if (picstr.Substring(0, 1) == "/")
                picuri = new Uri(picstr, UriKind.Relative);
            else
                picuri = new Uri(picstr, UriKind.Absolute);
            // The bitmap brush is set as the LayoutRoot background, so it fills the whole control
            // behind all rows.
            bgb.ImageSource = new BitmapImage(picuri);
            LayoutRoot.Background = bgb;
            (bgb.ImageSource as BitmapImage).ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(delegate(object s, ExceptionRoutedEventArgs ev) {
                }
            );
            #endregion
            #endregion
            // The environment is reset to unit scale, zoom 1 and zero grid offset before the zoom
            // and shift controllers are created, so both start from a neutral transform.
            EnvironmentSetting.DefaultScaleX = 1;
            EnvironmentSetting.DefaultScaleY = 1;
            EnvironmentSetting.ContentZoom(1);
            EnvironmentSetting.DefaultGridTranslateTransformX = 0;
            EnvironmentSetting.DefaultGridTranslateTransformY = 0;

            // The zoom controller is bound to the toolbar slider. When an animation completes and
            // a play controller exists, the end value is clamped to at least 1 and reported. On
            // screen-sync version 1.6 or higher it goes through SendScaleAndScrollMotherBoard;
            // otherwise it is sent as page action 1013. For example, an end value of 0.8 is
            // reported as "1".
            PlayFunction.ZoomAnimationController = new ZoomAnimation(ToolBar.Slider);
            PlayFunction.ZoomAnimationController.AnimationComplete += new EventHandler((ss, ee) =>
            {
                ZoomAnimation za = ss as ZoomAnimation;
                if (PlayFunction.PlayController != null)
                {
                    // During a fling page turn the whole completion is skipped, including the
                    // follow-up scroll report further down.
                    if (isFlingTurningPage)
                        return;

                    try
                    {
                        // A failure converting or reporting EndValue is only logged. The second
                        // step after the try block still runs.
                        float scale = Convert.ToSingle(za.EndValue);
                        if (scale < 1f)
                            scale = 1f;

                        if (Config.scrrenSyncVersion >= 1.6)
                        {
                            SendScaleAndScrollMotherBoard(scale.ToString(), string.Empty);
                        }
                        else
                            PlayFunction.PlayController.ArisePageActionEvent
                                                    (1013, scale.ToString());
                    }
                    catch (Exception zoomEx)
                    {
                        Utilities.Log(zoomEx.Message + zoomEx.StackTrace);
                    }

                    // On newer sync versions a second call with both arguments empty follows the
                    // scale report. Older versions call CheckAndCorrectCurrentShifValue instead.
                    if (Config.scrrenSyncVersion >= 1.6)
                    {
                        SendScaleAndScrollMotherBoard(string.Empty, string.Empty);
                    }
                    else
                        CheckAndCorrectCurrentShifValue();
                }
            });
            // The shift controller moves gridTranslateTransform. Every completion runs
            // FlashRefreshMethod(false). On sync version 1.6 or higher it then reports, unless a
            // fling page turn is running or ButtonGroup is "ey".
            PlayFunction.ShiftAnimationController = new ShiftAnimation(gridTranslateTransform);
            PlayFunction.ShiftAnimationController.AnimationComplete += new EventHandler((SS, ee) =>
            {
                FlashRefreshMethod(false);

                if (Config.scrrenSyncVersion >= 1.6 )
                {

                    if (isFlingTurningPage || Config.ButtonGroup == "ey")
                        return;
                    
                    SendScaleAndScrollMotherBoard(string.Empty, string.Empty);

                }
            });

            RecoveryBack();

            // The PropertyChanged handler is attached before EnvironmentSetting becomes
            // ContentGrid's DataContext. From then on, the grid's bindings and this control both
            // track the same object.
            EnvironmentSetting.PropertyChanged += new PropertyChangedEventHandler(EnvironmentSetting_PropertyChanged);
            ContentGrid.DataContext = EnvironmentSetting;

            // ContentLoaded fires before the notes, text and search engines below are created.
            // Subscribers therefore see the control before those PlayFunction members are assigned
            // in this method.
            if (ContentLoaded != null)
                ContentLoaded(this, new EventArgs());

            // The loading overlay is hidden first, then Flash content is allowed to start and is
            // refreshed.
            gridLoadingWindow.Visibility = System.Windows.Visibility.Collapsed;
            FlashSolution.AllowFlashStart();
            FlashRefreshMethod(true);

            // The 5x5 RichTextBox is pushed fully outside the header's top-left corner by its
            // -5,-5 margin. It stays out of view yet can hold keyboard focus, so its KeyDown
            // handler receives key presses. Focus is requested here and again near the end of this
            // method.
            FocusItemRTB = new RichTextBox()
            {
                
                Height=5,
                Width=5,
                Margin = new Thickness(-5,-5,0,0),
                Name = "FocusItemRTB",
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Visibility = System.Windows.Visibility.Visible
            };

            gridHeader.Children.Add(FocusItemRTB);
            FocusItemRTB.Focus();

            // The focus handlers only write to debug output.
            FocusItemRTB.GotFocus += new RoutedEventHandler(delegate(object ssm, RoutedEventArgs ee) {
                
                Debug.WriteLine("GotFocus");
            
            });
            FocusItemRTB.LostFocus += new RoutedEventHandler(delegate(object ssm, RoutedEventArgs ee) {
                
                Debug.WriteLine("LostFocus");

            });

            FocusItemRTB.KeyDown += new KeyEventHandler(FocusItemRTB_KeyDown);
            

            #region Water Mark WaterMarkIMGRight
            // Watermark choice: a non-empty WallBackgroundSetting picks TrialBG_{setting}.png.
            // Otherwise the language-specific trial image is used, but only when the project has
            // CanCheckExpire "1" and a non-empty EndTrail. In every case both images start
            // collapsed.
            if (!string.IsNullOrEmpty(Config.WallBackgroundSetting))
            {
                WaterMarkIMGLeft.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(string.Format("/eBook;component/Images/TrialBG_{0}.png", Config.WallBackgroundSetting));
                WaterMarkIMGRight.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(string.Format("/eBook;component/Images/TrialBG_{0}.png", Config.WallBackgroundSetting));

                WaterMarkIMGLeft.Opacity = Config.WatermarkOpacity;
                WaterMarkIMGRight.Opacity = Config.WatermarkOpacity;

                WaterMarkIMGLeft.Visibility = Visibility.Collapsed;
                WaterMarkIMGRight.Visibility = Visibility.Collapsed;


                // For "Zallaria" the watermark sits behind content at ZIndex -100. Only the image
                // on the page-turn side is sized and placed, and it is visible only in
                // Presentation2 mode; the other side stays collapsed.
                if (!string.IsNullOrEmpty(Config.WallBackgroundSetting) && Config.WallBackgroundSetting == "Zallaria")
                {

                    Canvas.SetZIndex(WaterMarkIMGLeft, -100);
                    Canvas.SetZIndex(WaterMarkIMGRight, -100);


                    // Size: width 636 * 0.8 = 508.8 and height 70.6 * 2.5 * 0.8 = 141.2 pixels.
                    double scaleSize = 0.8;
                    if ((presentationProject as DefaultProject).PageTurnMode == "right")
                    {

                        if (PlayFunction.OpMode == OperationMode.Presentation2)
                            PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = System.Windows.Visibility.Visible;
                        else
                            PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = System.Windows.Visibility.Collapsed;

                        PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = System.Windows.Visibility.Collapsed;

                        WaterMarkIMGRight.Width = 636 * scaleSize;
                        WaterMarkIMGRight.Height = (70.6*2.5) * scaleSize;


                        // The image is centred vertically and starts 20 pixels right of the canvas
                        // centre. For example, a 1000x800 canvas gives top (800 - 141.2) / 2 =
                        // 329.4 and left 520. The same values go to Canvas.Left/Top and to Margin,
                        // so the image is placed whether its parent lays out by canvas coordinates
                        // or by margin.
                        double tval = (this.CanvasBase.ActualHeight - WaterMarkIMGRight.Height) / 2;
                        double lval = (this.CanvasBase.ActualWidth / 2) + 20;

                        Canvas.SetLeft(WaterMarkIMGRight, lval);
                        Canvas.SetTop(WaterMarkIMGRight, tval);

                        WaterMarkIMGRight.Margin = new Thickness(lval, tval, 0, 0);
                    }
                    else
                    {

                        if (PlayFunction.OpMode == OperationMode.Presentation2)
                            PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = System.Windows.Visibility.Visible;
                        else
                            PlayFunction.CalvaVo.WaterMarkIMGLeft.Visibility = System.Windows.Visibility.Collapsed;
                        PlayFunction.CalvaVo.WaterMarkIMGRight.Visibility = System.Windows.Visibility.Collapsed;

                        WaterMarkIMGLeft.Width = 636 * scaleSize;
                        WaterMarkIMGLeft.Height = (70.6 * 2.5) * scaleSize;

                        double tval = (this.CanvasBase.ActualHeight - WaterMarkIMGLeft.Height) / 2;
                        // Mirror case: the image ends 20 pixels left of the centre. With a
                        // 1000-wide canvas, left = 500 - 508.8 - 20 = -28.8, so part of it lies
                        // past the left edge.
                        double lval = (this.CanvasBase.ActualWidth / 2) - WaterMarkIMGLeft.Width - 20;

                        Canvas.SetLeft(WaterMarkIMGLeft, lval);
                        Canvas.SetTop(WaterMarkIMGLeft, tval);

                        WaterMarkIMGLeft.Margin = new Thickness(lval, tval, 0, 0);
                    }


                }
            }
            else
            {
                if ((CurrentProject as DefaultProject).CanCheckExpire == "1" && !string.IsNullOrEmpty((CurrentProject as DefaultProject).EndTrail))
                {
                    WaterMarkIMGLeft.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(string.Format("/eBook;component/Images/TrialBG_{0}.png", Config.Language));
                    WaterMarkIMGRight.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(string.Format("/eBook;component/Images/TrialBG_{0}.png", Config.Language));

                    WaterMarkIMGLeft.Opacity = Config.WatermarkOpacity;
                    WaterMarkIMGRight.Opacity = Config.WatermarkOpacity;

                    WaterMarkIMGLeft.Visibility = Visibility.Collapsed;
                    WaterMarkIMGRight.Visibility = Visibility.Collapsed;
                }
            }
            #endregion

            #region check exam mode
            // InitialModeForNormal "3" enters exam mode before the engines below are created.
            if (Config.InitialModeForNormal == "3")
            {
                ExamMode();
            } 
#endregion

            #region construct NotesListLoadingEngine.Initial()
            // The notes engine is built for the current project, initialised, and published
            // through PlayFunction, as are the text and search engines after it. Other views reach
            // them through that static holder.
            PlayFunction.NotesListLoadingEngine = new LoadNotesActivity(CurrentProject);

            PlayFunction.NotesListLoadingEngine.Initial();
            #endregion

            #region Text Controller
            PlayFunction.TextController = new TextEngine.TextController(this.CurrentProject);
            
            #endregion

            #region Search engine
            PlayFunction.SearchEngine = new SearchTextEngine(CurrentProject);

            PlayFunction.SearchEngine.Initial();
            PlayFunction.SearchEngine.IsAbleToSearch = true;
            
            // This branch disables buttons only when searching is unavailable and a toolbar
            // setting exists. It matches buttons by exact type, so only SearchTextButton instances
            // themselves are set to Disable and redrawn through SetButtonStatus.
            if (!PlayFunction.SearchEngine.IsAbleToSearch && PlayFunction.toolBarSetting != null)
            {
                foreach (ButtonBase bb in PlayFunction.toolBarSetting.Buttons)
                {
                    if (bb.GetType() == typeof(SearchTextButton))
                    {
                        bb.ButtonStatus = ButtonBase.BtnStatus.Disable;
                        bb.SetButtonStatus();
                    }
                        
                }
            }
            #endregion

            #region animation message view
            // The animation message view overlays everything, with ZIndex 30000 across all three
            // rows.
            AnimationMessageView amv = new AnimationMessageView();
            PlayFunction.AnimationMessageBox = amv;
            LayoutRoot.Children.Add(PlayFunction.AnimationMessageBox);

            Canvas.SetZIndex(PlayFunction.AnimationMessageBox, 30000);
            Grid.SetRowSpan(PlayFunction.AnimationMessageBox, 3);
            #endregion

            #region Kinect
            // With Config.IsUsingKinect, two Hand cursors are built. Each is 64x64 on both the
            // control and its LayoutRoot, receives 23 numbered loading frames through setImage in
            // order, and is put in normal() state. Each reports movement to the shared
            // OnHandPositionUpdated and spans two rows of LayoutRoot.
            if (Config.IsUsingKinect)
            {
                LeftHand = new Kinect.Hand();
                ((Kinect.Hand)LeftHand).Tag = "lefthand";



                LeftHand.Width = 64;
                LeftHand.LayoutRoot.Width = 64;
                LeftHand.Height = 64;
                LeftHand.LayoutRoot.Height = 64;


                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0001.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0002.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0003.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0004.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0005.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0006.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0007.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0008.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0009.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0010.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0011.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0012.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0013.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0014.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0015.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0016.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0017.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0018.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0019.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0020.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0021.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0022.png", UriKind.Relative)));
                ((Kinect.Hand)LeftHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_L0023.png", UriKind.Relative)));

               
                LeftHand.normal();
                ((Kinect.Hand)LeftHand).OnMove += new EventHandler(OnHandPositionUpdated);
                Grid.SetRowSpan(LeftHand, 2);
                LayoutRoot.Children.Add(LeftHand);

                #region RightHand
                // The right hand mirrors the left, using the R frame series. Its Tag "righthand"
                // distinguishes it from the left hand, which carries "lefthand".
                RightHand = new Kinect.Hand();
                ((Kinect.Hand)RightHand).Tag = "righthand";

                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0001.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0002.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0003.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0004.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0005.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0006.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0007.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0008.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0009.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0010.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0011.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0012.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0013.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0014.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0015.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0016.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0017.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0018.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0019.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0020.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0021.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0022.png", UriKind.Relative)));
                ((Kinect.Hand)RightHand).setImage(new BitmapImage(new Uri("/eBook;component/Images/HandAnimation/loading_R0023.png", UriKind.Relative)));

                
                RightHand.Width = 64;
                RightHand.LayoutRoot.Width = 64;
                RightHand.Height = 64;
                RightHand.LayoutRoot.Height = 64;
               
                
                RightHand.normal();
                ((Kinect.Hand)RightHand).OnMove += new EventHandler(OnHandPositionUpdated);
                Grid.SetRowSpan(RightHand, 2);
                LayoutRoot.Children.Add(RightHand);
                #endregion
            }
            #endregion

            // dt starts playback 2 s after being started. It hides the loading window and stops
            // itself, so it fires once. It then shows ContentGrid and calls Play on the
            // controller, cast to the type that matches PlayFunction.OpMode. Modes not listed in
            // the switch start nothing.
            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = new TimeSpan(0, 0, 0, 0, 2000);
            dt.Tick += new EventHandler(delegate(object sender, EventArgs ee) {
                PlayFunction.CalvaVo.gridLoadingWindow.Visibility = System.Windows.Visibility.Collapsed;
                (sender as DispatcherTimer).Stop();
                PlayFunction.CalvaVo.ContentGrid.Visibility = System.Windows.Visibility.Visible;
                                                                                                                                                              
                switch (PlayFunction.OpMode)
                {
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

                if (buttonImageControl != null)
                {
                    buttonImageControl.ChangeImage();
                }
            });

            // In Learning and Operating launch modes, content is hidden and dt always starts, so
            // the page appears together with playback. Other modes start dt only when
            // AutoPlayAtStar is "1" and ExpressModeAction did not return true.
            if (Config.SelectedLaunchMode == LaunchMode.Learning 
                || Config.SelectedLaunchMode== LaunchMode.Operating)
            {
                ContentGrid.Visibility = System.Windows.Visibility.Collapsed;
                dt.Start();
            }
            else
            {
                bool isExpressMode = false;
                if (Config.IsUsingExpressMode)
                {
                    //快速模式
                    testExpressActioninLoading = true;
                    isExpressMode = ExpressModeAction();
                    testExpressActioninLoading = false;
                }

                #region For StartAti
                if (Config.AutoPlayAtStar == "1" && !isExpressMode)
                {
                    dt.Start();
                }
            #endregion
            }
            // Background music starts once, 2 s later, only when AutoPlayAtStar is not "1" and the
            // project has AutoplayBackgroundMusic set.
            DispatcherTimer myDispatcherTimer1 = new DispatcherTimer();
            myDispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 0, 2000);
            myDispatcherTimer1.Tick += new EventHandler(delegate(object Sender, EventArgs e) 
            {
            PlayFunction.PlayController.PlayBackgroundMusic(true);
            (Sender as DispatcherTimer).Stop();
            });
            if (Config.AutoPlayAtStar != "1" && ((DefaultProject)CurrentProject).AutoplayBackgroundMusic)
            myDispatcherTimer1.Start();

            // ApplyCanvasVisibilityOnReady runs once after a 200 ms delay. The full-screen handler
            // below repeats the same delayed call after every full-screen change.
            DispatcherTimer myDispatcherTimer2 = new DispatcherTimer();
            myDispatcherTimer2.Interval = new TimeSpan(0, 0, 0, 0, 200);
            myDispatcherTimer2.Tick += new EventHandler(delegate(object Sender, EventArgs e) 
            {
            ApplyCanvasVisibilityOnReady();
            (Sender as DispatcherTimer).Stop();
            
            });
            myDispatcherTimer2.Start();

            
            // Each full-screen change creates a fresh one-shot timer and also refreshes the button
            // images immediately, without waiting for the delay.
            Application.Current.Host.Content.FullScreenChanged += new EventHandler(delegate(object ss, EventArgs ee) 
            {
                DispatcherTimer myDispatcherTimer3 = new DispatcherTimer();
                myDispatcherTimer3.Interval = new TimeSpan(0, 0, 0, 0, 200);
                myDispatcherTimer3.Tick += new EventHandler(delegate(object Sender, EventArgs e)
                {
                    ApplyCanvasVisibilityOnReady();
                    (Sender as DispatcherTimer).Stop();

                });
                myDispatcherTimer3.Start();

                if (buttonImageControl != null)
                {
                    buttonImageControl.ChangeImage();
                }
            });

            UpdateNoteMarksOnThumb();


            if (buttonImageControl != null)
                buttonImageControl.ChangeImage();

            #region Initial PlayState
            // The initial play state follows the same AutoPlayAtStar "1" test that decides whether
            // dt starts in the non-learning modes.
            if (Config.AutoPlayAtStar == "1")
                PlayFunction.InitialPlayState = PlayState.Playing;
            else
                PlayFunction.InitialPlayState = PlayState.Stopped;
            #endregion

            // Notes are loaded from PlayFunction.NoteXMLURL only when that URL is non-empty.
            if (!String.IsNullOrEmpty(PlayFunction.NoteXMLURL))
            {

                NotesListWindow.LoadNoteXml(PlayFunction.NoteXMLURL);
                
            }

            // A go-to-page request that arrived before loading finished is held in
            // PendingGotopageCommand, where -1 means none. It is replayed here and then reset to
            // -1 so it runs only once.
            if (PendingGotopageCommand != -1)
            {
                GoToPage(PendingGotopageCommand);
                PendingGotopageCommand = -1;
            }
                // A failure constructing Communication is written to debug output and the log,
                // then swallowed. eBookCommunication is not assigned and loading continues.
                try
                {
                    eBookCommunication = new Communication(this);
                }
                catch (Exception)
                {
                    Debug.WriteLine("[Communication] Initial or Connect Fail!");
                    Utilities.Log("[Communication] Initial or Connect Fail!");
                }
            
            // Both flags are set only after the pending page command has been replayed. Go-to
            // commands are accepted from this point on.
            initialComplete = true;
            CanAcceptGotoCmd = true;


            // 500 ms after load, if PlayListFunction.AllLinkedForGo is true, the synced list is
            // recounted and then played. The timer stops itself after one tick. The zoom-up
            // options below schedule identical one-shot ticks.
            DispatcherTimer LatencyTimer = new DispatcherTimer();
            LatencyTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            LatencyTimer.Tick += new EventHandler(delegate(object SsS, EventArgs ee)
            {
                if (PlayListFunction.AllLinkedForGo == true)
                {
                    PlayListFunction.Recount_from_SynGo();//recount . 
                    PlayListFunctionForOEP.Play_from_SynGo();//play
                }

                (SsS as DispatcherTimer).Stop();
                
                
            });
            LatencyTimer.Start();
            
            FocusItemRTB.Focus();

            // StartAtZoomUp zooms in immediately, refreshes button images, and schedules another
            // 500 ms synced-go replay.
            if (Config.StartAtZoomUp)
            {
                DispatcherTimer LatencyTimer2 = new DispatcherTimer();
                LatencyTimer2.Interval = new TimeSpan(0, 0, 0, 0, 500);
                LatencyTimer2.Tick += new EventHandler(delegate(object SsS, EventArgs ee)
                {
                    if (PlayListFunction.AllLinkedForGo == true)
                    {
                        PlayListFunction.Recount_from_SynGo();//recount . 
                        PlayListFunctionForOEP.Play_from_SynGo();//play
                    }

                    (SsS as DispatcherTimer).Stop();


                });

                UpZoom();
                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();
                LatencyTimer2.Start();
            }


            #region Tracking user motherboard OnPageIndexChangeStart()
            // The current procedure's motherboard is told that a page-index change is starting.
            // This happens only when the project is a DefaultProject and its motherboard is a
            // DefaultMotherboard.
            DefaultProject dp = null;
            dp = presentationProject as DefaultProject;
            if (dp != null)
            {
                DefaultMotherboard dm = dp.CurrentProcedure.Motherboard as DefaultMotherboard;
                if (dm != null)
                {
                    dm.onPageIndexChangeStart();
                }

            }
            #endregion
            // With saveNoteToExternal, the hosting page's RequestLoadNoteXML script function is
            // invoked through the HTML bridge.
            if (Config.saveNoteToExternal)
            {
                HtmlPage.Window.Invoke("RequestLoadNoteXML");
            }


            #region xxx20140108 printing event spotter
            // inPrintingGrid is a full-size overlay across three rows and starts collapsed. Its
            // filled child takes hit testing, so while it is shown, clicks with either button land
            // on this overlay's handlers rather than on the page beneath.
            inPrintingGrid = new Grid();
            inPrintingGrid.VerticalAlignment = VerticalAlignment.Stretch;
            inPrintingGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            Grid.SetRowSpan(inPrintingGrid, 3);
            this.LayoutRoot.Children.Add(inPrintingGrid);
            inPrintingGrid.Visibility = Visibility.Collapsed;
            inPrintingGrid.MouseLeftButtonDown += new MouseButtonEventHandler(inPrintingGrid_MouseLeftButtonDown);
            inPrintingGrid.MouseLeftButtonUp += new MouseButtonEventHandler(inPrintingGrid_MouseLeftButtonUp);
            inPrintingGrid.MouseRightButtonDown += new MouseButtonEventHandler(inPrintingGrid_MouseRightButtonDown);
            inPrintingGrid.MouseRightButtonUp += new MouseButtonEventHandler(inPrintingGrid_MouseRightButtonUp);

            // The fill layer is black at 0.6 opacity, dimming the page while still leaving it
            // visible.
            Grid fillColorGrid = new Grid();
            fillColorGrid.VerticalAlignment = VerticalAlignment.Stretch;
            fillColorGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            fillColorGrid.Background = new SolidColorBrush(Colors.Black);
            fillColorGrid.Opacity = 0.6;
            inPrintingGrid.Children.Add(fillColorGrid);

            // The message is white, 40 pt, and centred both ways on top of the fill layer.
            TextBlock messageBlock = new TextBlock();
            messageBlock.Text = "列印文件準備中，請稍候";
            messageBlock.FontSize = 40;
            messageBlock.Foreground = new SolidColorBrush(Colors.White);
            messageBlock.TextAlignment = TextAlignment.Center;
            messageBlock.HorizontalAlignment = HorizontalAlignment.Center;
            messageBlock.VerticalAlignment = VerticalAlignment.Center;
            inPrintingGrid.Children.Add(messageBlock);
            #endregion

            #region default scale
            // A default scale other than 1 is applied by moving the toolbar slider, followed by
            // resetDragingValue.
            if (Config.defaultScaleSize != 1)
            {
                ToolBar.Slider.Value = Config.defaultScaleSize;
                PlayFunction.resetDragingValue();

            }
            #endregion
            #region singlePageStartAtZoomUp
            // Portrait books only, where the original motherboard height exceeds its width. For
            // example, 768x1024 qualifies and 1024x768 does not. Such books zoom up at start and
            // replay the synced go list 500 ms later.
            if (Config.singlePageStartAtZoomUp)
            {
                if (((DefaultProject)CurrentProject).CurrentProcedure.Motherboard.OriginMotherboardHeight > ((DefaultProject)CurrentProject).CurrentProcedure.Motherboard.OriginMotherboardWidth)
                {
                    DispatcherTimer LatencyTimer2 = new DispatcherTimer();
                    LatencyTimer2.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    LatencyTimer2.Tick += new EventHandler(delegate(object SsS, EventArgs ee)
                    {
                        if (PlayListFunction.AllLinkedForGo == true)
                        {
                            PlayListFunction.Recount_from_SynGo();//recount . 
                            PlayListFunctionForOEP.Play_from_SynGo();//play
                        }

                        (SsS as DispatcherTimer).Stop();
                    });

                    UpZoom();
                    LatencyTimer2.Start();
                }
            }
            #endregion
            #region singlePageStartAtZoomUpFillWidth
            // Same portrait test as above, but the zoom is done through a ZoomUpFillWidth click.
            // If both flags are set, both zooms run in sequence.
            if (Config.singlePageStartAtZoomUpFillWidth)
            {
                if (((DefaultProject)CurrentProject).CurrentProcedure.Motherboard.OriginMotherboardHeight > ((DefaultProject)CurrentProject).CurrentProcedure.Motherboard.OriginMotherboardWidth)
                {
                    DispatcherTimer LatencyTimer2 = new DispatcherTimer();
                    LatencyTimer2.Interval = new TimeSpan(0, 0, 0, 0, 500);
                    LatencyTimer2.Tick += new EventHandler(delegate(object SsS, EventArgs ee)
                    {
                        if (PlayListFunction.AllLinkedForGo == true)
                        {
                            PlayListFunction.Recount_from_SynGo();//recount . 
                            PlayListFunctionForOEP.Play_from_SynGo();//play
                        }

                        (SsS as DispatcherTimer).Stop();
                    });

                    var zoomUpFillWidth = new ZoomUpFillWidth();
                    zoomUpFillWidth.click();
                    LatencyTimer2.Start();
                }
            }
            #endregion
            // The screenshot view takes CanvasLeft's current actual size, starts collapsed, and
            // sits above everything else in CanvasBase at ZIndex 1000000.
            screenShotGridView = new Model.ScreenShotGridView();
            screenShotGridView.Height = CanvasLeft.ActualHeight;
            screenShotGridView.Width = CanvasLeft.ActualWidth;
            screenShotGridView.Visibility = Visibility.Collapsed;
            CanvasBase.Children.Add(screenShotGridView);
            Canvas.SetZIndex(screenShotGridView, 1000000);

            // When the book's ExamInfo marks it as an exam, BookUtility enters exam mode.
            // Otherwise the operation state is set to Initial.
            if (BookInfoList.BookInfo.ExamInfo.IsExam)
            {
                BookUtility.Instance.EnterExamMode();
            }
            else
            {
                PlayFunction.OperactionState = PlayFunction.OperactionStates.Initial;
            }

            // For external learning records, the slice count, project name and current slice
            // description are gathered. A non-empty description is parsed as XML and only its text
            // is kept; for example, "<p>Intro</p>" becomes "Intro".
            if (Config.IsRecordByExternal)
            {
                //Report the book information
                int pagecount = CurrentProject.SliceCount;
                string bookId = CurrentProject.ProjectMetaData.Name;
                string pageTitle = CurrentProject.ProcedureList.ProcedureSlice[CurrentProjectSliceIndex].Description;

                if (!string.IsNullOrEmpty(pageTitle))
                {
                    pageTitle = System.Xml.Linq.XElement.Parse(pageTitle).Value;
                }

                // Login details and the host URL are copied into the recorder singleton. BookId
                // takes Config.currentBookName and BookName takes the project metadata name.
                SilverlightLearningRecord.LearningRecoder.Instance.LoginUserName = Config.LoginUserName;
                SilverlightLearningRecord.LearningRecoder.Instance.LoginEmail = Config.LoginUserEMail;
                SilverlightLearningRecord.LearningRecoder.Instance.LoginID = Config.LoginID;
                SilverlightLearningRecord.LearningRecoder.Instance.HostUrl = Config.externalHostURL;
                SilverlightLearningRecord.LearningRecoder.Instance.BookId = Config.currentBookName;
                SilverlightLearningRecord.LearningRecoder.Instance.BookName = bookId;
                SilverlightLearningRecord.LearningRecoder.Instance.PageCount = pagecount;
                // InitializeRecord is queued on the dispatcher, so it runs after LoadContent
                // returns rather than inside it.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(SilverlightLearningRecord.LearningRecoder.Instance.InitializeRecord);
            }
        }


    }
}
