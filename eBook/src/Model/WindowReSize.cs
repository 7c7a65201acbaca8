/*
 * Drives mouse-based resizing for UI elements registered through addUI. Entering an element
 * attaches button and move handlers and records its canvas bounds in origin; leaving detaches them
 * unless a drag is in progress. A left press starts a drag only when px or py is not None: it
 * snapshots each DrawingBoard child's size and position, stores the pointer position and captures
 * the mouse. Releasing clears isMouseCaptured and the stored pointer position.
 */
using System;
using System.Windows ;
using System.Windows.Controls ;
using System.Windows.Input ;
using eBook.Utility;
using System.Collections.Generic;

namespace eBook.Model
{
    public partial class WindowReSize
    {
        /// <summary>
        /// Parallel snapshot lists filled by saveChildSize: index i of each list belongs to the
        /// i-th child of the DrawingBoard layout root.
        /// </summary>
        private List<double> oW = new List<double>();
        private List<double> oH = new List<double>();
        private List<double> oX = new List<double>();
        private List<double> oY = new List<double>();

        public List<UIElement> UIList ;
        public FrameworkElement Child ;
        /// <summary>
        /// Handle in use on each axis; a press starts a drag only when at least one is not
        /// PositionCorner.None.
        /// </summary>
        public PositionCorner px ;
        public PositionCorner py ;
        public Rect origin = new Rect();
        /// <summary>
        /// True from a press on a handle until button up; while set, enter and leave neither attach
        /// nor detach handlers.
        /// </summary>
        public bool isMouseCaptured ;
        public double mouseVerticalPosition ;
        /// <summary>
        /// Pointer position relative to the root (GetPosition(null)) at the press, and -1 after
        /// release.
        /// </summary>
        public double mouseHorizontalPosition ;

        public WindowReSize()
        {
            this.UIList = new List<UIElement>();
            this.isMouseCaptured = false;
        }

        /// <summary>
        /// Each call adds another subscription, so registering one element twice runs its enter and
        /// leave handlers twice.
        /// </summary>
        public void addUI(UIElement ui)
        {
            this.UIList.Add(ui);
            ui.MouseEnter += new MouseEventHandler(MouseEnter);
            ui.MouseLeave += new MouseEventHandler(MouseLeave);
        }

        private void MouseEnter(object sender, MouseEventArgs args)
        {
            if (!this.isMouseCaptured)
            {
                (sender as UIElement).MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDown);
                (sender as UIElement).MouseMove += new MouseEventHandler(MouseMove);
                (sender as UIElement).MouseLeftButtonUp += new MouseButtonEventHandler(MouseLeftButtonUp);
                this.origin.X = (double)(sender as FrameworkElement).GetValue(Canvas.LeftProperty);
                this.origin.Y = (double)(sender as FrameworkElement).GetValue(Canvas.TopProperty);
                this.origin.Width = (sender as FrameworkElement).Width;
                this.origin.Height = (sender as FrameworkElement).Height;
            }
        }

        private void MouseLeave(object sender, MouseEventArgs args)
        {
            // During a captured drag the handlers stay attached, so button up still reaches
            // MouseLeftButtonUp after the pointer leaves; the resize cursor is reset either way.
            if (!this.isMouseCaptured)
            {
                (sender as UIElement).MouseLeftButtonDown -= new MouseButtonEventHandler(MouseLeftButtonDown);
                (sender as UIElement).MouseMove -= new MouseEventHandler(MouseMove);
                (sender as UIElement).MouseLeftButtonUp -= new MouseButtonEventHandler(MouseLeftButtonUp);
            }
            PlayFunction.resizeCursor = ResizeCursor.None;
        }

        private void MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            this.origin.X = (double)(sender as FrameworkElement).GetValue(Canvas.LeftProperty);
            this.origin.Y = (double)(sender as FrameworkElement).GetValue(Canvas.TopProperty);
            // ActualWidth/ActualHeight give the rendered size at the press, unlike the
            // Width/Height read on enter.
            this.origin.Width = (sender as FrameworkElement).ActualWidth;
            this.origin.Height = (sender as FrameworkElement).ActualHeight;

            if (this.px != PositionCorner.None || this.py != PositionCorner.None)
            {
                this.saveChildSize();
                this.isMouseCaptured = true;
                this.mouseVerticalPosition = args.GetPosition(null).Y;
				this.mouseHorizontalPosition = args.GetPosition(null).X;
				// Canvas senders are not captured; any other sender is cast to UserControl to
				// capture the mouse.
				if (!(sender is Canvas))
					(sender as UserControl).CaptureMouse();
            }
		}

        private void saveChildSize()
        {
            this.oW.Clear();
            this.oH.Clear();
            this.oX.Clear();
            this.oY.Clear();
            // Width and Height are read as set, so children without an explicit size record NaN.
            foreach (FrameworkElement a in PlayFunction.DrawingBoard.LayoutRoot.Children)
            {
                this.oW.Add(a.Width);
                this.oH.Add(a.Height);
                this.oX.Add((double)a.GetValue(Canvas.LeftProperty));
                this.oY.Add((double)a.GetValue(Canvas.TopProperty));
            }
        }

        private void MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            // Only a captured drag is ended; a button up without a prior handle press does
            // nothing.
            if (this.isMouseCaptured)
            {
                this.isMouseCaptured = false;
                UserControl control = sender as UserControl;
                if (control != null)
                    control.ReleaseMouseCapture();
                this.mouseVerticalPosition = -1;
                this.mouseHorizontalPosition = -1;
            }
        }
    }
}
