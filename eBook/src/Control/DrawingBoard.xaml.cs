/*
 * A movable panel that sits on a Canvas and can be dragged by its bar, with corner images that
 * swap pictures on hover. The constructor loads eight bitmap sources, an Out and an In version for
 * each corner. The mouse-enter and mouse-leave handlers switch each corner between its pair.
 * Dragging runs in three steps. Button-down records the pointer and captures the mouse. Each move
 * adds the pointer's change to the control's Canvas.Top and Canvas.Left. Button-up releases the
 * capture and raises OnWindowMoved. The close button raises OnDrawingboardClosed, stores the
 * closed state in PlayFunction and refreshes a button image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Utility;
using eBook.Model;
namespace eBook.Control
{
    public partial class DrawingBoard : UserControl
    {
        /// <summary>
        /// Raised first by the close handler, before the closed state is stored.
        /// </summary>
        public EventHandler OnDrawingboardClosed;        
        /// <summary>
        /// Raised once per button release on the bar, not on each move, so listeners see only the
        /// final position of a drag.
        /// </summary>
        public EventHandler OnWindowMoved;
        public bool isDragger;

        Canvas CanvasBase;

        /// <summary>
        /// True only between button-down and button-up on the bar; MouseMove does nothing while it
        /// is false.
        /// </summary>
        public bool isMouseCaptured;
        /// <summary>
        /// The last pointer position, taken relative to the root visual through GetPosition(null).
        /// Each move measures from it and then overwrites it, so steps add up to the total drag.
        /// After release both positions are -1, and the next button-down replaces them before they
        /// are read.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        /// <summary>
        /// Exposes the named XAML elements LayoutRoot and DargingBar to outside code; the setters
        /// replace the generated field references.
        /// </summary>
        public Grid layoutRoot
        {
            get
            {
                return this.LayoutRoot;
            }
            set
            {
                this.LayoutRoot = value;
            }
        }
        public Grid dargingBar
        {
            get
            {
                return this.DargingBar;
            }
            set
            {
                this.DargingBar = value;
            }
        }
        /// <summary>
        /// Out sources are shown while the pointer is away from a corner and In sources while it is
        /// over it; initialImage fills all eight.
        /// </summary>
        public ImageSource TROutImageSource;
        public ImageSource TRInImageSource;
        public ImageSource TLOutImageSource;
        public ImageSource TLInImageSource;
        public ImageSource DROutImageSource;
        public ImageSource DRInImageSource;
        public ImageSource DLOutImageSource;
        public ImageSource DLInImageSource;
        /// <summary>
        /// InitializeComponent must run before initialImage and the handlers, because they use the
        /// named XAML elements it creates.
        /// </summary>
        public DrawingBoard(Canvas CanvasBase)
        {
            InitializeComponent();
            isDragger = false;
            this.CanvasBase = CanvasBase;
            initialImage();
        }
        public void initialImage()
        {
            // Relative component URIs resolve to image resources inside the eBook assembly; in
            // each pair the file with the _1 suffix becomes the In source.
            string url = "/eBook;component/Images/Q/DrawindBoardTR.png";
            TROutImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardTR_1.png";
            TRInImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardTL.png";
            TLOutImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardTL_1.png";
            TLInImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardDR.png";
            DROutImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardDR_1.png";
            DRInImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardDL.png";
            DLOutImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            url = "/eBook;component/Images/Q/DrawindBoardDL_1.png";
            DLInImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
        }
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            OnDrawingboardClosed(this, EventArgs.Empty);
            // The state is stored before ChangeImage runs, so the button image is refreshed after
            // the closed state is already recorded.
            PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;
            CalvaVo.buttonImageControl.ChangeImage();
        }
        #region Dragging the bar
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;

            // Select the element being moved.
            mouseVerticalPosition = args.GetPosition(null).Y;
            // The down position uses the same root-relative frame as MouseMove, so the deltas
            // there are measured consistently.
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            // Capturing keeps move and up events going to the bar even when a fast drag carries
            // the pointer outside it.
            grid.CaptureMouse();
        }
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            if (isMouseCaptured)
            {
                // Calculate the current position of the object.
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                // Example: the stored Y is 100, the pointer is now at Y 130 and Canvas.Top is 50.
                // Then deltaV is 30 and newTop is 80; the same holds horizontally with
                // Canvas.Left.
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);


                // Set new position of object.
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);
                // Update position global variables.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            isMouseCaptured = false;
            grid.ReleaseMouseCapture();
            // -1 marks that no drag is in progress; these values are not read until the next
            // button-down overwrites them.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
            OnWindowMoved(this, EventArgs.Empty);
        }
        #endregion
        #region Corner Image Mouse Event
        /// <summary>
        /// Each corner image has one enter handler and one leave handler, which set its In source
        /// and its Out source respectively.
        /// </summary>
        private void TLMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            TLMouseDrag.Source = TLInImageSource;
        }
        private void TLMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            TLMouseDrag.Source = TLOutImageSource;
        }
        private void DLMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            DLMouseDrag.Source = DLInImageSource;
        }
        private void DLMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            DLMouseDrag.Source = DLOutImageSource;
        }
        private void DRMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            DRMouseDrag.Source = DRInImageSource;
        }
        private void DRMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            DRMouseDrag.Source = DROutImageSource;
        }
        private void TRMouseDrag_MouseEnter(object sender, MouseEventArgs e)
        {
            TRMouseDrag.Source = TRInImageSource;
        }
        private void TRMouseDrag_MouseLeave(object sender, MouseEventArgs e)
        {
            TRMouseDrag.Source = TROutImageSource;
        }
         #endregion
    }
}
