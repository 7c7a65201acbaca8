/*
 * Fits the motherboard canvas and its whiteboard objects to a given width and height inside a
 * border, and forwards priority-change events from its objects to PlayFunction. initialScaling
 * resets the stored bounds to start at the origin and has each WhiteboardObjectBase child rescale
 * itself to match.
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
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Control;
using eBook.Utility;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using GifImageLib;
using System.Windows.Printing;
using eBook.Resources;
using System.Windows.Media.Imaging;
using SLMitsuControls;

namespace eBook.Model
{
    /// <summary>
    /// Default Motherboard Canvas
    /// Position: (0.0)
    /// Size: Same as its parent Slice Canvas
    /// </summary>
    public partial class DefaultMotherboard : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// below aimed to correct wrong original bounds attribute
        /// </summary>
        private void initialScaling(double width, double height, double borderWidth)
        {
            double offSetX = 0, offSetY = 0;
            // A zero or negative width or height leaves position, size, bounds and children
            // unchanged.
            if (width > 0 && height > 0)
            {
                // Negating the bounds origin makes the later offset ratios zero, so the canvas
                // ends up at the origin plus the border.
                offSetX = 0 - _Bounds.X;
                offSetY = 0 - _Bounds.Y;
                // scale ratio
                double ScaleWidth = _Bounds.Width / _Bounds.Width;
                // With non-zero bounds, both scale ratios are 1, so the scaled size equals the
                // requested size.
                double ScaleHeight = _Bounds.Height / _Bounds.Height;
                // offset ratio
                double OffsetWidth = (_Bounds.X + offSetX) / _Bounds.Width;
                double OffsetHeight = (_Bounds.Y + offSetY) / _Bounds.Height;
                double ScaledWidth = width * ScaleWidth;
                double ScaledHeight = height * ScaleHeight;
                double ScaledOffsetX = width * OffsetWidth;
                double ScaledOffsetY = height * OffsetHeight;
                width = ScaledWidth;
                height = ScaledHeight;
                // Example: width 800, height 600 and border 2 give Left=Top=2, Width=796 and
                // Height=596, with bounds (0,0,800,600).
                SetValue(System.Windows.Controls.Canvas.LeftProperty, ScaledOffsetX + borderWidth);
                SetValue(System.Windows.Controls.Canvas.TopProperty, ScaledOffsetY + borderWidth);
                Width = ScaledWidth - borderWidth * 2;
                Height = ScaledHeight - borderWidth * 2;
                _Bounds.X = ScaledOffsetX;
                _Bounds.Y = ScaledOffsetY;
                _Bounds.Width = ScaledWidth;
                _Bounds.Height = ScaledHeight;
                foreach (UIElement child in this.Children)
                {
                    // Children receive the full scaled size and the original negated origin, not
                    // the border-reduced size.
                    if (child is WhiteboardObjectBase) { ((WhiteboardObjectBase)child).ReScaling(ScaledWidth, ScaledHeight, offSetX, offSetY); }
                }
            }
        }

        public virtual void ChangeObjectPriority(object sender, EventArgs e)
        {
            // Senders that are not WhiteboardObjectBase are ignored.
            var obj = sender as WhiteboardObjectBase;

            if (obj != null)
            {
                PlayFunction.ChangeObjectPriority(this, obj);
            }
        }
    }
}
