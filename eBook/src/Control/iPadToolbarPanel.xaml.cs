/*
 * A vertical toolbar that sizes its buttons to share the panel height, can be dragged up and down
 * by its movable handle, and slides sideways open or closed when the handle is clicked without
 * dragging. Size changes run SetLayout, which sets item sizes and the column width that also
 * serves as the slide distance. Press, move and release on the handle share the moving, offSetY
 * and hasMove fields; a release with no drag calls handleMovable, which animates CentrePanel's
 * Canvas.Left and, on completion, swaps image and image1 so their visibility records the current
 * side and next direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Buttons;

namespace eBook.Control
{
    public partial class iPadToolbarPanel : UserControl
    {
        /// <summary>
        /// ReturnButtonImageSource needs this set, which only happens in AddReturnButton when
        /// Config.IsShowReturnButton is true.
        /// </summary>
        private ReturnButton ReturnButton;
        /// <summary>
        /// True between a press on the handle and the next release; MouseMove drags only while it
        /// is set.
        /// </summary>
        private bool moving = false;
        /// <summary>
        /// Vertical position of the press inside littleCanvas, subtracted during the drag so the
        /// grab point stays under the pointer.
        /// </summary>
        private double offSetY;

        public ImageSource ReturnButtonImageSource
        {
            get{
            return ReturnButton.Image.Source;
            }
            set
            {
                ReturnButton.Image.Source = value;
            }
        }
        public bool IsLoadCompleted
        {
            get;
            set;
        }

        /// <summary>
        /// When true together with IsLoadCompleted and Config.defaultShowLeftToolBar, the next
        /// SetLayout calls handleMovable once and clears this flag.
        /// </summary>
        public bool IsNeedReset
        {
            get;
            set;
        }
        Storyboard mystoryboard;

        private bool isStoryboardPlaying = false;
        
        /// <summary>
        /// Set when a drag places the toolbar with its top past 2, so the release that follows is
        /// not treated as a click that slides the panel.
        /// </summary>
        private bool hasMove = false;
        /// <summary>
        /// iPad Toolbar
        /// </summary>
        public iPadToolbarPanel()
        {
            InitializeComponent();

            this.DataContext = this;

            // 加入回到原本頁面按鈕
            AddReturnButton();

            this.MouseLeftButtonUp += new MouseButtonEventHandler(iPadToolbarPanel_MouseLeftButtonUp);

            // 取Config  VerticalAlignment值
            this.canvasTop.VerticalAlignment = Config.ToolBarDefaultAlignment;
            

        }
        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //互動學習記錄中被縮小時出現錯誤
            try
            {
                SetLayout(e.PreviousSize.Height, e.NewSize.Height);
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Splits the height evenly among the buttons. For example, 600 high with 6 buttons gives
        /// items 100 by 100 and a column 120 wide. 400 high with 8 buttons gives items 50 high,
        /// widened to 90, and a column 110 wide.
        /// </summary>
        private void SetLayout(double PrevHeight, double Height)
        {

            int ItemCount = this.wpBox.Children.Count;
            // With no buttons there is nothing to divide, and the height division below would be
            // by zero.
            if (ItemCount == 0)
            {
                return;
            }

            //設定高度
            double FixedHeight = Height;
            gridbone.Height = FixedHeight;

           

            //依照工具列大小及按鈕數量計算每個按鈕的大小
            double ImageWidthHeight = FixedHeight / ItemCount;
            //設定最小值為90
            if (ImageWidthHeight > 0)
            {
                wpBox.ItemHeight = Math.Round(ImageWidthHeight, 0);
                wpBox.ItemWidth = ImageWidthHeight < 90 ? 90 : ImageWidthHeight;
                wpBox.ItemHeight = Math.Round(wpBox.ItemHeight, 0);
                wpBox.ItemWidth = Math.Round(wpBox.ItemWidth, 0);
            }

            //設定容器大小
          
            gridbone.Width = (ImageWidthHeight > 0 ? wpBox.ItemWidth : ImageWidthHeight) + 20;
            // A negative left margin equal to the column width places ShiftGrid one full column to
            // the left.
            ShiftGrid.Margin = new Thickness( -gridbone.Width,0, 0, 0);
            

            if (IsLoadCompleted && Config.defaultShowLeftToolBar && IsNeedReset)
            {
                IsNeedReset = false;

                handleMovable();
            }
        }
        /// <summary>
        /// Current rendered width of the column, used as the distance the slide animation travels;
        /// it is 0 until layout has run.
        /// </summary>
        public double closevalue 
        {
            get 
            {
                double value = gridbone.ActualWidth ;
                return value; 
            }
        }

        private void wpBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ItemDistributeAllocation();
        }

        public void ItemDistributeAllocation()
        {
            double Height = this.wpBox.ActualHeight;
            double ItemHeight = 70.0; //預設70

            if (this.wpBox.Children.Count > 0 && Height > 0)
            {
                // Each item gets an equal share of the current height, e.g. 560 high with 8
                // buttons gives 70; an empty panel or zero height keeps the 70 default.
                ItemHeight = Height / this.wpBox.Children.Count;
            }

            this.wpBox.ItemHeight = ItemHeight;

            //更新 Layout
            this.SetLayout(this.LayoutRoot.ActualWidth, this.LayoutRoot.ActualHeight);
            
            if (this.ReturnButton != null && this.wpBox.Children.Count > 0)
            {
                // The label is read from the localization strings on each redistribution, so it
                // shows the current localized text after each resize.
                this.ReturnButton.TextLabel.Content = GlobalSetting.GetLocalizationString("ReturnButton");
            }
        }

        private void image1_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            Utilities.Log(e.ErrorException.StackTrace);
        }

        private void brdMovable_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            moving = true;
            Point pt = e.GetPosition(littleCanvas);

            offSetY = pt.Y;
        }

        private void storyboard_Completed(object sender, EventArgs e)
        {
            isStoryboardPlaying = false;
            moving = false;
            hasMove = false;

            // The swap makes the other image visible, and handleMovable reads image's visibility
            // to choose the next direction.
            if (image.Visibility == Visibility.Visible)
            {
                image.Visibility = Visibility.Collapsed;
                image1.Visibility = Visibility.Visible;
            }
            else
            {
                image.Visibility = Visibility.Visible;
                image1.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 當按下動態按鈕時，會做向左、向右的動作
        /// </summary>
        private void brdMovable_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            moving = false;
            handleMovable();
        }
        public void handleMovable()
        {
            //因為有點擊、向上、向下的動作，而有點擊的動作時也會觸發此方法，所以我利用hasMove來判斷
            if (!hasMove)
            {

                //利用Storyboard作動態效果
                if (mystoryboard != null && isStoryboardPlaying)
                {
                    return;

                }
                mystoryboard = new Storyboard();
                Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
                DoubleAnimation myDoubleAnimation = new DoubleAnimation();
                mystoryboard.Children.Add(myDoubleAnimation);
                // While image is visible the panel slides from 0 to closevalue, otherwise back to
                // 0; e.g. with a 120 wide column (100 wide items plus 20) Canvas.Left moves from 0
                // to 120 over 300 ms.
                if (image.Visibility == Visibility.Visible)
                {
                    myDoubleAnimation.From = 0.0;
                    myDoubleAnimation.To = closevalue;
                }
                else
                {
                    myDoubleAnimation.From = closevalue;
                    myDoubleAnimation.To = 0.0;
                }
                myDoubleAnimation.Duration = duration;
                Storyboard.SetTarget(myDoubleAnimation, CentrePanel);
                Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(Canvas.Left)"));
                mystoryboard.Begin();
                isStoryboardPlaying = true;
                mystoryboard.Completed += new EventHandler(storyboard_Completed);



            }

        }
        /// <summary>
        /// 滑鼠移動
        /// </summary>
        private void brdMovable_MouseMove(object sender, MouseEventArgs e)
        {
            //當事件為“移動”
            if (moving)
            {
                // 取當前物件的父Canvas
                Canvas ParentCanvas = (Canvas)littleCanvas.Parent;
                // 取當前物件的父Cancas位置
                Point Mouse = e.GetPosition(ParentCanvas);

                // 計算出新的Top位置
                double top = Mouse.Y - offSetY;
                // hasMove is set as soon as the new top exceeds 2, e.g. mouse Y 150 with offSetY
                // 30 gives top 120 and marks a drag.
                if (top > 2)
                    hasMove = true;
                littleCanvas.SetValue(Canvas.TopProperty, top);
            }
        }
        /// <summary>
        /// 不管滑鼠在哪個地方釋放鍵盤都會回復判斷
        /// </summary>
        private void iPadToolbarPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            moving = false;
            hasMove = false;
        }

        /// <summary>
        /// 加入回到原本頁面按鈕
        /// </summary>
        public void AddReturnButton()
        {
            try
            {
                if (Config.IsShowReturnButton)
                {
                    // 若為null,則實體化
                    if (ReturnButton == null)
                    {
                        ReturnButton = new ReturnButton(null);
                        ReturnButton.IsMoveable = false;
                    }

                    // 加入Control Collection
                    if (wpBox.Children.Contains(ReturnButton.Button))
                    {
                        wpBox.Children.Remove(ReturnButton.Button);
                    }
                    wpBox.Children.Add(ReturnButton.Button);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the constructor that calls this still
                // completes.
                Utilities.Log(string.Format("ShowiPadToolbarPanel AddReturnButton occur error : {0}",
                    ex.Message + Environment.NewLine + ex.StackTrace));
            }
        }
    }
}
