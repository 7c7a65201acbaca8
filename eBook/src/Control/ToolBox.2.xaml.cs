/*
 * Implements a floating tool panel that the user drags by its bar and can close. Pressing the bar
 * captures the mouse and records the pointer position. Each later move shifts the panel's
 * Canvas.Left and Canvas.Top by how far the pointer moved since the last event. Releasing the
 * button ends capture, and closing collapses the panel, records the closed state in PlayFunction
 * and refreshes the shared button image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using eBook.SpecialPage;
using eBook.Buttons;
using eBook.Model;

namespace eBook.Control
{
    public partial class ToolBox : UserControl
    {
        /// <summary>
        /// isMouseCaptured is the flag that gates dragging; it is true only between a left-button
        /// press and release on the bar.
        /// </summary>
        public bool isDragger = false;
        private Canvas CanvasBase;
        public bool isMouseCaptured = false;
        public Double mouseVerticalPosition = 0.0;
        public Double mouseHorizontalPosition = 0.0;

        /// <summary>
        /// These properties expose the XAML-named root grid and drag bar to outside code; setters
        /// replace the field references, not the visual tree.
        /// </summary>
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

        public ToolBox()
        {
            InitializeComponent();
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            // The panel is only collapsed, not removed, so its position and state persist until it
            // is shown again.
            this.Visibility = Visibility.Collapsed;
            //關閉截圖工具
            PlayFunction.toolBoxState = Utility.ToolBox.ToolBoxClose;
            CalvaVo.buttonImageControl.ChangeImage();
        }

         //当mouse进入dragBar区域的时候就将mouse capture到容器，使得用鼠标拖动面板

        public void DargingBar_MouseLeftButtonDown(Object sender, MouseEventArgs args)
        {
            // These handlers expect a Grid sender, the drag bar; any other sender leaves
            // senderGrid null, and CaptureMouse would then throw.
            Grid senderGrid = sender as Grid;//get the grid(the dragBar) to do just have to restrict the canvas in container
            // GetPosition(null) measures from the application's root content rather than the panel
            // itself, so the stored values stay comparable while the panel moves.
            mouseVerticalPosition = args.GetPosition(null).Y;//get the 当前鼠标和container布局的顶部之间位置
            mouseHorizontalPosition = args.GetPosition(null).X;//get the 当前的mouse 和container布的左侧的水平位置
            isMouseCaptured = true;
            // Capturing keeps move events arriving even when the pointer leaves the bar during a
            // fast drag.
            senderGrid.CaptureMouse();
        }

        public void DargingBar_MouseMove(Object sender, MouseEventArgs args)
        {
            Grid senderGrid = sender as Grid;
            if (isMouseCaptured)
            {
                // Worked example: the stored pointer is (100,50) and the current pointer is
                // (112,45). That gives deltaH 12 and deltaV -5, so Left 200 becomes 212 and Top 80
                // becomes 75.
                Double deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                Double deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                Double newTop = deltaV + (Double)this.GetValue(Canvas.TopProperty);//calcuate the new top num
                Double newLeft = deltaH + (Double)this.GetValue(Canvas.LeftProperty);//caluate the new left num
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);
                //return the value to original value
                mouseVerticalPosition = args.GetPosition(null).Y;   // update
                mouseHorizontalPosition = args.GetPosition(null).X;

            }
        }
        public void DargingBar_MouseLeftButtonUp(Object sender, MouseEventArgs args)
        {
            Grid senderGrid = sender as Grid;
            isMouseCaptured = false;
            senderGrid.ReleaseMouseCapture();
            // A value of -1 marks that no drag is in progress; the next press overwrites it before
            // any move uses it.
            mouseVerticalPosition = -1.0;
            mouseHorizontalPosition = -1.0;
        }
                
               
    }
}
