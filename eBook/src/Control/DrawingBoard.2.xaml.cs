/*
 * Code-behind for a floating drawing board that can be dragged. initialImage loads an out and an
 * in image for each corner, and the corner enter and leave handlers swap between them. A drag runs
 * through three handlers: button down records the pointer and captures the mouse, each move shifts
 * Canvas.Top and Canvas.Left, and button up releases the capture and raises OnWindowMoved. Closing
 * raises OnDrawingboardClosed and updates PlayFunction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using eBook.Model;

namespace eBook.Control
{
    public partial class DrawingBoard : UserControl
    {
        /// <summary>
        /// This must be assigned before the close button is clicked, because CloseBoard_Click
        /// invokes it directly.
        /// </summary>
        public EventHandler OnDrawingboardClosed;
        /// <summary>
        /// Raised when the left button is released on the drag bar; it is invoked directly, so it
        /// needs a handler.
        /// </summary>
        public EventHandler OnWindowMoved;
        public Boolean isDragger;
        private Canvas CanvasBase;

        /// <summary>
        /// True only between left button down and up on the drag bar; MouseMove ignores the pointer
        /// while it is false.
        /// </summary>
        public Boolean isMouseCaptured = false;
        /// <summary>
        /// The last pointer position relative to the root, from which each move's delta is taken;
        /// it is set to -1 after release.
        /// </summary>
        public Double mouseVerticalPosition;
        public Double mouseHorizontalPosition;
        /// <summary>
        /// Pairs of corner images, all filled by initialImage: the In image is shown while the
        /// pointer is over a corner and the Out image after it leaves.
        /// </summary>
        public ImageSource TROutImageSource = null;
        public ImageSource TRInImageSource = null;
        public ImageSource TLOutImageSource = null;
        public ImageSource TLInImageSource = null;
        public ImageSource DROutImageSource = null;
        public ImageSource DRInImageSource = null;
        public ImageSource DLOutImageSource = null;
        public ImageSource DLInImageSource = null;


        /// <summary>
        /// The corner images are loaded right after InitializeComponent has created the XAML parts.
        /// </summary>
        public DrawingBoard(Canvas CanvasBase)
        {
            InitializeComponent();
            this.isDragger = false;
            this.CanvasBase = CanvasBase;
            initialImage();
        }

        /// <summary>
        /// Each corner's In image has the same name as its Out image with an _1 suffix; all are
        /// relative resource paths in the eBook assembly.
        /// </summary>
        public void initialImage() 
        {
            string sourceStr = "/eBook;component/Images/Q/DrawindBoardTR.png";
            TROutImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardTR_1.png";
            TRInImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardTL.png";
            TLOutImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardTL_1.png";
            TLInImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardDR.png";
            DROutImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardDR_1.png";
            DRInImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardDL.png";
            DLOutImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            sourceStr = "/eBook;component/Images/Q/DrawindBoardDL_1.png";
            DLInImageSource = new BitmapImage(new Uri(sourceStr, UriKind.Relative));
            
        }

        #region layout
        public Grid layoutRoot
        {
            get { return this.LayoutRoot; }
            set { this.LayoutRoot = value; }
        }
        public Grid dargingBar
        {
            get { return this.DargingBar; }
            set { this.DargingBar = value; }
        }
        #endregion

        #region 按鈕事件
        //關閉畫板
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised before the state changes, so handlers still see the previous
            // DrawingBoardState.
            OnDrawingboardClosed(this, EventArgs.Empty);
            PlayFunction.DrawingBoardState = Utility.DrawingBoardState.DrawingBoardClose;
            // ChangeImage is called after the state is updated, so it runs against the closed
            // value.
            CalvaVo.buttonImageControl.ChangeImage();
        }
        #endregion

        #region 拖曳
        /// <summary>
        /// 拖曳功能 : 按下拖曳按鈕
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // The handler expects the sender to be a Grid.
            Grid aa = sender as Grid;
            // Positions are taken relative to the root (null argument), the same frame that
            // MouseMove uses, so the deltas stay consistent.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;

            isMouseCaptured = true;
            // Capturing the mouse keeps move and button-up events arriving even if the pointer
            // leaves the bar during a fast drag.
            aa.CaptureMouse();
        }
        /// <summary>
        /// 滑鼠移動 : 才在按鈕上移動
        /// </summary>
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid aa = sender as Grid;
            if (isMouseCaptured)
            {
                // For example, a pointer moving from (100, 50) to (112, 47) gives a deltaH of 12
                // and a deltaV of -3.
                Double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                Double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                // The delta is added to the board's current attached position; with that example,
                // Left 200 and Top 80 become 212 and 77.
                Double newTop = deltaV + (Double)this.GetValue(Canvas.TopProperty);
                Double newLeft = deltaH + (Double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                // The stored point advances with every move, so each delta is measured from the
                // previous move rather than from the button-down point.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }
        /// <summary>
        /// 放開按鍵
        /// </summary>
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid aa = sender as Grid;
            // Clearing the flag stops later MouseMove events from moving the board.
            isMouseCaptured = false;
            aa.ReleaseMouseCapture();

            // -1 marks that no drag is active; the values are overwritten on the next button down.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;

            // Raised once per drag, after the final position has been set.
            OnWindowMoved(this, EventArgs.Empty);
        }
        /// <summary>
        /// float window左上角點上有反映
        /// </summary>
        private void TLMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Swaps in the In image while the pointer is over the top-left corner; MouseLeave puts
            // the Out image back.
            this.TLMouseDrag.Source = TLInImageSource;
        }

        private void TLMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            this.TLMouseDrag.Source = TLOutImageSource;
        }
        /// <summary>
        /// float window左下角點上有反映
        /// </summary>
        private void DLMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            this.DLMouseDrag.Source = DLInImageSource;
        }

        private void DLMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            this.DLMouseDrag.Source = DLOutImageSource;
        }
        /// <summary>
        /// float window右下角點上有反映
        /// </summary>
        private void DRMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            this.DRMouseDrag.Source = DRInImageSource;
        }

        private void DRMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            this.DRMouseDrag.Source = DROutImageSource;
        }
        /// <summary>
        /// float window右上角點上有反映
        /// </summary>
        private void TRMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            // The top-right corner follows the same In/Out swap as the other three corners.
            this.TRMouseDrag.Source = TRInImageSource;
        }

        private void TRMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            this.TRMouseDrag.Source = TROutImageSource;
        }
        #endregion
    }
}
