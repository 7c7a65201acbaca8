/*
 * Resizes the drawing board when its edges or corners are dragged. While the mouse is not
 * captured, each move sorts the pointer into top/bottom and left/right bands of the origin
 * rectangle. While it is captured, the pointer's offset from the stored position is added to the
 * origin's edges and the result is applied to the board. The fields px, py, the stored mouse
 * position, origin and isMouseCaptured link the two phases; origin and isMouseCaptured are set
 * outside this method.
 */
using eBook.Utility;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Windows;
using System.Windows.Controls;
namespace eBook.Model
{
    public partial class WindowReSize
    {
        /// <summary>
        /// The cursor is chosen from px and py before they are updated below, so it reflects the
        /// band found on the previous move. Corner pairs are tested first, so a corner takes
        /// priority over a single edge.
        /// </summary>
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
            if (!this.isMouseCaptured)
            {
                this.mouseVerticalPosition = args.GetPosition(sender as FrameworkElement).Y;//update mouse position.
                this.mouseHorizontalPosition = args.GetPosition(sender as FrameworkElement).X;
                // Bands are measured against the size of origin, not the live element. Example:
                // with origin at 400 by 300, y up to 18 is Top and y from 275 is Bottom; x up to
                // 25 is Left and x from 375 is Right. Any other position is None.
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
                // If both bands are None at capture, dragging leaves the board unchanged.
                if (this.px != PositionCorner.None || this.py != PositionCorner.None)
                {
                    double offsetY = args.GetPosition(null).Y - this.mouseVerticalPosition;
                    double offsetX = args.GetPosition(null).X - this.mouseHorizontalPosition;
                    // Values start from origin, so an axis that is not being dragged keeps its
                    // original position and size.
                    double top = this.origin.Top, left = this.origin.Left, height = this.origin.Height, width = this.origin.Width;
                    if (this.py == PositionCorner.Top) //上下左右的控制
                    {
                        // The top edge moves by the offset and the height shrinks by the same
                        // amount, so the bottom stays fixed. Example: origin Y 100, height 300 and
                        // offset -20 give top 80 and height 320.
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

                    // A width under 120 or a height under 90 is not applied, so on that axis the
                    // board keeps its last applied size and position. The board and its LayoutRoot
                    // always receive the same values.
                    if (width >= 120)
                    {
                        PlayFunction.DrawingBoard.SetValue(Canvas.LeftProperty, left);
                        PlayFunction.DrawingBoard.Width = width;

                        PlayFunction.DrawingBoard.LayoutRoot.SetValue(Canvas.LeftProperty, left);
                        PlayFunction.DrawingBoard.LayoutRoot.Width = width;
                    }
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
    }
}
