/*
 * Runs a vertical toolbar whose buttons sit in wpBox, with an optional return button added at
 * construction. On each resize, SetLayout splits the height evenly among the buttons and sizes
 * gridbone to match. Clicking brdMovable without dragging slides CentrePanel out by gridbone's
 * width or back, and then swaps which of image and image1 shows. Dragging brdMovable moves
 * littleCanvas up or down instead, and the moving and hasMove flags shared by the mouse handlers
 * tell a click from a drag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Windows.Resources;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls.Primitives;
using GifImageLib;
using eBook.Buttons;
namespace eBook.Control
{
    public partial class iPadToolbarPanelRightSide : UserControl
    {
        /// <summary>
        /// Created by AddReturnButton; ReturnButtonImageSource needs it to exist.
        /// </summary>
        private ReturnButton ReturnButton;
        public ImageSource ReturnButtonImageSource
        {
            get { return ReturnButton.Image.Source; }
            set { ReturnButton.Image.Source = value; }
        }
        /// <summary>
        /// InitializeComponent must run first so wpBox exists for AddReturnButton; with DataContext
        /// set to the control itself, bindings in its markup resolve against its own properties.
        /// </summary>
        public iPadToolbarPanelRightSide()
        {
            InitializeComponent();
            this.DataContext = this;
            AddReturnButton();
            this.MouseLeftButtonUp += new MouseButtonEventHandler(iPadToolbarPanel_MouseLeftButtonUp);
            canvasTop.VerticalAlignment = Config.ToolBarDefaultAlignment;// 位置设为可调节

        }

        /// <summary>
        /// With ButtonGroup "ey" the work is saved in silent mode before exiting; any other group
        /// exits without saving here.
        /// </summary>
        private void bkBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Config.ButtonGroup == "ey")
            {
                PlayFunction.SilentSaveAndExitMode = true;
                PlayFunction.CalvaVo.SaveFunction();
            }
            PlayFunction.CalvaVo.CallToExit();
        }

        /// <summary>
        /// Layout errors are logged rather than thrown out of the event.
        /// </summary>
        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {

                SetLayout(e.NewSize.Height);
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }
       
        /// <summary>
        /// Shares the height evenly among the buttons, each at least 90 wide. Example: 600 high
        /// with 5 buttons gives 120 x 120 items and gridbone 140 wide. At 300 high, items are 60
        /// high and 90 wide, and gridbone is 110.
        /// </summary>
        private void SetLayout(double Height)
        {
            int ItemCount = wpBox.Children.Count;
            if (ItemCount == 0)
            {
                return;
            }
            double dHeight = Height;
            gridbone.Height = dHeight;

                double tmpvalue = dHeight / ItemCount;
                if (tmpvalue > 0)
                {
                    wpBox.ItemHeight = Math.Round(tmpvalue, 0);
                    wpBox.ItemWidth = (tmpvalue < 90 ? 90 : tmpvalue);//设置宽度
                    wpBox.ItemHeight = Math.Round(wpBox.ItemHeight, 0);
                    wpBox.ItemWidth = Math.Round(wpBox.ItemWidth, 0);
                }
                  // At zero height the item sizes stay as they were and gridbone becomes 20 wide;
                  // gridbone.Height is set above even then.
                  gridbone.Width = (tmpvalue > 0 ? wpBox.ItemWidth : tmpvalue) + 20;
        }
        /// <summary>
        /// This is the Canvas.Left that hides CentrePanel: the negative of gridbone's rendered
        /// width, for example -140 when it is 140 wide.
        /// </summary>
        public double closevalue
        {
            get { double value = -gridbone.ActualWidth; return value; }
        }

        private void wpBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ItemDistributeAllocation();
        }
        /// <summary>
        /// The height computed here only stays when wpBox is empty, giving 70, since SetLayout then
        /// returns early. With children, SetLayout overwrites it with LayoutRoot's height split
        /// over them and rounded.
        /// </summary>
        public void ItemDistributeAllocation()
        {
            double dHeight = wpBox.ActualHeight;
            double height = wpBox.Children.Count == 0 ? 70 : dHeight / wpBox.Children.Count;
            if (height > 0)
            {
                wpBox.ItemHeight = height;
            }
            SetLayout(LayoutRoot.ActualHeight);
            if (ReturnButton != null && this.wpBox.Children.Count > 0)
            {
                ReturnButton.TextLabel.Content = GlobalSetting.GetLocalizationString("ReturnButton");
            }
            
        }

        private void image1_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }
        private double offSetY;
        private bool moving = false;
        /// <summary>
        /// Records where in littleCanvas the press landed, so MouseMove keeps that point under the
        /// pointer.
        /// </summary>
        private void brdMovable_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //上下滑动
            moving = true;
            Point up = e.GetPosition(littleCanvas);
            offSetY = up.Y;
        }
        private bool isStoryboardPlaying = false;
        Storyboard mystoryboard;
        /// <summary>
        /// Runs when a toggle finishes: clears the flags so the next click can toggle, and swaps
        /// the images, so image showing pairs with CentrePanel at Left 0.
        /// </summary>
        void storyboard_Completed(object sender, EventArgs e)
        {
            isStoryboardPlaying = false;
            this.moving = false;
            hasMove = false;
            if (image.Visibility == System.Windows.Visibility.Visible)
            {
                image.Visibility = System.Windows.Visibility.Collapsed;
                image1.Visibility = System.Windows.Visibility.Visible;

            }
            else
            {
                image.Visibility = System.Windows.Visibility.Visible;
                image1.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        private bool hasMove = false;
        /// <summary>
        /// Only a click that did not drag toggles, and clicks during a running toggle are ignored.
        /// Example: with gridbone 140 wide and image showing, CentrePanel goes from Left 0 to -140
        /// over 300 ms; otherwise from -140 back to 0.
        /// </summary>
        private void brdMovable_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            moving = false;
            if (!hasMove)
            {
                if (mystoryboard != null && isStoryboardPlaying)
                {
                    return;
                }
                mystoryboard = new Storyboard();
                Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
                DoubleAnimation animation = new DoubleAnimation();
                mystoryboard.Children.Add(animation);
                if (image.Visibility == System.Windows.Visibility.Visible)
                {
                    animation.From = 0;
                    animation.To = closevalue;

                }
                else
                {
                    animation.From = closevalue;
                    animation.To = 0;
                }
                animation.Duration = duration;
                Storyboard.SetTarget(animation, CentrePanel);
                Storyboard.SetTargetProperty(animation, new PropertyPath("(Canvas.Left)"));
                mystoryboard.Begin();
                isStoryboardPlaying = true;
                mystoryboard.Completed += new EventHandler(storyboard_Completed);
            }
        }

        /// <summary>
        /// Top becomes the pointer's Y in the parent minus the grab offset; grabbed 10 in with the
        /// pointer at 250 gives Top 240. hasMove turns on whenever that Top exceeds 2, which stops
        /// the release from toggling.
        /// </summary>
        private void brdMovable_MouseMove(object sender, MouseEventArgs e)
        {
                if (moving)
                {
                    //左右滑动禁用

                    //上下滑动
                    Canvas parent = (Canvas)littleCanvas.Parent;
                    Point p = e.GetPosition(parent);
                    double currOffsetY = p.Y - offSetY;
                    if (currOffsetY > 2) hasMove = true;//判断闭合
                    littleCanvas.SetValue(Canvas.TopProperty, currOffsetY);
                }
        }
        /// <summary>
        /// Mouse-up bubbles from brdMovable to here after its own handler has read hasMove, so both
        /// flags can be cleared for the next press.
        /// </summary>
        private void iPadToolbarPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            moving = false;
            hasMove = false;
        }
        /// <summary>
        /// Builds the button once and adds it to wpBox only if Config.IsShowReturnButton is set and
        /// it is not already there, so repeated calls add no duplicate. Errors are logged, which
        /// can leave ReturnButton null.
        /// </summary>
        public void AddReturnButton()
        {
            try
            {
                if (ReturnButton == null)
                {
                    ReturnButton = new ReturnButton(null);
                    ReturnButton.IsMoveable = false;
                }
                if (Config.IsShowReturnButton)
                {
                    if (!wpBox.Children.Contains(ReturnButton.Button))
                    {
                        wpBox.Children.Add(ReturnButton.Button);
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.Log(string.Format("ShowiPadToolbarPanel AddReturnButton occur error : {0}",
                    ex.Message + Environment.NewLine + ex.StackTrace));
            }

        }
    }
}
