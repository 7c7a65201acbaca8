using eBook.Utility;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Windows;
using System.Windows.Controls;
namespace eBook.Model
{
    /// <summary>
    /// Lets the user resize the drawing board by dragging an edge or corner of any element passed
    /// to addUI. A drag always resizes PlayFunction.DrawingBoard and its LayoutRoot, whichever
    /// element was hovered.
    /// </summary>
    public class WindowReSize
    {
        public List<UIElement> UIList;
        public FrameworkElement Child;
        private List<double> oW, oH,    //原本元件的W,H
                             oX, oY;    //原本元件的X,L
        public Utility.PositionCorner px, py; //Position X Y，是設定 - -*碰到 上 下 時要出現那些cursor

        public Rect origin;

        public bool isMouseCaptured;//mouse目前是否被擷取 (按下左鍵時才會被擷取，放開左鍵後結束擷取)
        public double mouseVerticalPosition;    //上次擷取時滑鼠Y的位置
        public double mouseHorizontalPosition;  //滑鼠X的位置

        public WindowReSize()
        {
            UIList = new List<UIElement>();
            origin = new Rect();
            oW = new List<double>();
            oH = new List<double>();
            oX = new List<double>();
            oY = new List<double>();
            this.isMouseCaptured = false;
        }
        public void addUI(UIElement ui)
        {
            this.UIList.Add(ui);
            ui.MouseEnter += new MouseEventHandler(MouseEnter);
            ui.MouseLeave += new MouseEventHandler(MouseLeave);
        }
        private void MouseEnter(object sender, MouseEventArgs args)
        {
            // Handlers are hooked only while no drag is running, so a drag that started on one
            // element is not picked up by another.
            if (!this.isMouseCaptured)
            {
                (sender as UIElement).MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDown);
                (sender as UIElement).MouseMove += new MouseEventHandler(MouseMove);
                (sender as UIElement).MouseLeftButtonUp += new MouseButtonEventHandler(MouseLeftButtonUp);

                // Refreshes the bounds on entry so the edge zones in MouseMove match the element's
                // current size.
                origin.X = (double)(sender as FrameworkElement).GetValue(Canvas.LeftProperty);
                origin.Y = (double)(sender as FrameworkElement).GetValue(Canvas.TopProperty);
                origin.Width = (sender as FrameworkElement).Width;
                origin.Height = (sender as FrameworkElement).Height;
            }
        }
        private void MouseLeave(object sender, MouseEventArgs args)
        {
            // During a drag the handlers stay attached, so leaving the element mid-drag does not
            // stop the resize.
            if (!this.isMouseCaptured)
            {
                (sender as UIElement).MouseLeftButtonDown -= new MouseButtonEventHandler(MouseLeftButtonDown);
                (sender as UIElement).MouseMove -= new MouseEventHandler(MouseMove);
                (sender as UIElement).MouseLeftButtonUp -= new MouseButtonEventHandler(MouseLeftButtonUp);
            }
            // The cursor is reset even during a drag; MouseMove sets it again on the next move.
            PlayFunction.resizeCursor = ResizeCursor.None;
        }
        void MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // Snapshot of the bounds at press time; every drag offset is applied to these values,
            // not to the live size.
            this.origin.X = (double)(sender as FrameworkElement).GetValue(Canvas.LeftProperty);
            this.origin.Y = (double)(sender as FrameworkElement).GetValue(Canvas.TopProperty);
            this.origin.Width = (sender as FrameworkElement).ActualWidth;
            this.origin.Height = (sender as FrameworkElement).ActualHeight;
            // A drag starts only if the last MouseMove put the pointer in an edge zone.
            if (this.px != PositionCorner.None || this.py != PositionCorner.None)
            {
                this.saveChildSize();   //storage UIs before changed size.
                this.isMouseCaptured = true;
                // Root coordinates (null) are used because the element itself moves while it is
                // dragged.
                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
                // A Canvas is not captured; any other sender is cast to UserControl for capture.
                if (!(sender is Canvas))
                    (sender as UserControl).CaptureMouse();
            }
        }
        void MouseMove(object sender, MouseEventArgs args)
        {
            //show different cursor when mouse on the corner.
            if (this.py == PositionCorner.Top && this.px == PositionCorner.Left) //upper left
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeNWSE;
            }
            else if (this.py == PositionCorner.Bottom && this.px == PositionCorner.Left) //bottom left
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeNESW;
            }
            else if (this.py == PositionCorner.Top && this.px == PositionCorner.Right) //upper right
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeNESW;
            }
            else if (this.py == PositionCorner.Bottom && this.px == PositionCorner.Right) //bottom right
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeNWSE;
            }
            else if (this.px == PositionCorner.Right || this.px == PositionCorner.Left) //left or right
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeWE;
            }
            else if (this.py == PositionCorner.Top || this.py == PositionCorner.Bottom) //top or bottom
            {
                PlayFunction.resizeCursor = ResizeCursor.SizeNS;
            }
            else
            {
                PlayFunction.resizeCursor = ResizeCursor.None;
            }
            // Zones are only recomputed while not dragging, so the edge chosen at press stays
            // fixed for the whole drag.
            if (!this.isMouseCaptured)
            {
                this.mouseVerticalPosition = args.GetPosition(sender as FrameworkElement).Y;//update mouse position.
                this.mouseHorizontalPosition = args.GetPosition(sender as FrameworkElement).X;
                // Top and left are tested first. With a height of 300 the bottom zone is y >= 275;
                // with a width of 400 the right zone is x >= 375.
                if (mouseVerticalPosition <= 18) //top edge
                {
                    this.py = PositionCorner.Top;
                }
                else if (mouseVerticalPosition >= origin.Height - 25) //bottom edge
                {
                    this.py = PositionCorner.Bottom;
                }
                else
                {
                    this.py = PositionCorner.None;
                }
                if (mouseHorizontalPosition <= 25) //left edge
                {
                    this.px = PositionCorner.Left;
                }
                else if (mouseHorizontalPosition >= origin.Width - 25) //right edge
                {
                    this.px = PositionCorner.Right;
                }
                else
                {
                    this.px = PositionCorner.None;
                }
            }
            else//isMouseCaptured is true.
            {
                if (this.px != PositionCorner.None || this.py != PositionCorner.None)
                {
                    // Offsets are measured from the press point, so each move recomputes from
                    // origin and errors do not add up.
                    double offsetY = args.GetPosition(null).Y - this.mouseVerticalPosition;
                    double offsetX = args.GetPosition(null).X - this.mouseHorizontalPosition;
                    double top = this.origin.Top, left = this.origin.Left, height = this.origin.Height, width = this.origin.Width;
                    if (this.py == PositionCorner.Top) //上下左右的控制
                    {
                        // Top moves and height shrinks by the same amount, so the bottom edge
                        // stays put. For example, Y 100 and height 300 dragged down 20 give top
                        // 120 and height 280.
                        top = offsetY + this.origin.Y;
                        height = this.origin.Height - offsetY;
                    }
                    else if (this.py == PositionCorner.Bottom)
                    {
                        height = this.origin.Height + offsetY;
                    }

                    if (this.px == PositionCorner.Left)
                    {
                        left = offsetX + this.origin.X;
                        width = this.origin.Width - offsetX;
                    }
                    else if (this.px == PositionCorner.Right)
                    {
                        width = this.origin.Width + offsetX;
                    }

                    // Below 120 wide, left and width are both left unchanged. Otherwise a
                    // left-edge drag would keep moving the board without shrinking it.
                    if (width >= 120)
                    {
                        PlayFunction.DrawingBoard.SetValue(Canvas.LeftProperty, left);
                        PlayFunction.DrawingBoard.Width = width;

                        // LayoutRoot gets the same position and size as the board so the two stay
                        // aligned.
                        PlayFunction.DrawingBoard.LayoutRoot.SetValue(Canvas.LeftProperty, left);
                        PlayFunction.DrawingBoard.LayoutRoot.Width = width;
                    }
                    // The minimum height is 90, applied to top and height together for the same
                    // reason as width.
                    if (height >= 90)
                    {
                        PlayFunction.DrawingBoard.SetValue(Canvas.TopProperty, top);
                        PlayFunction.DrawingBoard.Height = height;

                        PlayFunction.DrawingBoard.LayoutRoot.SetValue(Canvas.TopProperty, top);
                        PlayFunction.DrawingBoard.LayoutRoot.Height = height;
                    }
                }
            }
        }
        /// <summary>
        /// Records each LayoutRoot child's size and position; index i in every list belongs to
        /// child i. Every child is assumed to be a FrameworkElement.
        /// </summary>
        void saveChildSize()
        {
            #region storing

            oW.Clear();
            oH.Clear();
            oX.Clear();
            oY.Clear();
            foreach (UIElement ui in (PlayFunction.DrawingBoard.LayoutRoot).Children)
            {
                FrameworkElement fe = ui as FrameworkElement;
                oW.Add(fe.Width);
                oH.Add(fe.Height);
                oX.Add((double)fe.GetValue(Canvas.LeftProperty));
                oY.Add((double)fe.GetValue(Canvas.TopProperty));
            }

            #endregion
        }
        void MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            if (this.isMouseCaptured)
            {
                this.isMouseCaptured = false;
                (sender as UIElement).ReleaseMouseCapture();
                // -1 marks that no drag is in progress.
                this.mouseVerticalPosition = -1;
                this.mouseHorizontalPosition = -1;
            }
        }
    }
}
