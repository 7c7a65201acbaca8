/*
 * Tool panel control that can be closed and dragged around its parent Canvas by a grip grid. A
 * drag works in three steps. Mouse-down records the pointer position and captures the mouse. Each
 * move shifts Canvas.Top and Canvas.Left by the pointer delta and records the new position.
 * Mouse-up releases the capture and resets the stored position to -1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.Model;
using eBook.Buttons;
using eBook.Resources;

namespace eBook.Control
{
    public partial class ToolBox : UserControl
    {
        // Constructor
        public ToolBox()
        {
            InitializeComponent();
            isDragger = false;
        }

        #region variable

        public Grid layoutRoot
        {
            get { return LayoutRoot; }
            set { LayoutRoot = value; }
        }

        public Grid dargingBar
        {
            get { return DargingBar; }
            set { DargingBar = value; }
        }
        

        //Canvas已滑出
        public bool isDragger;
        private Canvas CanvasBase;
        public bool isMouseCaptured;

        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        #endregion
        /// <summary>
        /// Closing records ToolBoxClose in the shared PlayFunction state and asks the button image
        /// control to change its image.
        /// </summary>
        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            eBook.Model.PlayFunction.toolBoxState = Utility.ToolBox.ToolBoxClose;
            CalvaVo.buttonImageControl.ChangeImage();
        }



        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            // Positions are taken relative to the root by GetPosition(null), so the deltas do not
            // depend on this control's own movement.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            grid.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            if (isMouseCaptured)
            {
                double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;

                // Example: top 100 and a pointer moving from y=50 to y=60 give a new top of 110.
                double newTop = deltaV + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = deltaH + (double)this.GetValue(Canvas.LeftProperty);

                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid grid = sender as Grid;
            isMouseCaptured = false;
            grid.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }



    }
}
