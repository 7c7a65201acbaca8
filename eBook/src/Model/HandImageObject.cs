/*
 * A picture object that shows a half-transparent hand-hint image on a canvas. Position and size
 * are kept in _BoundaryPoint, and the OBJ_X/Y/W/H setters copy each change onto the Image's
 * Canvas.Left/Top, Width and Height. Initial sets the image path and an opacity of 0.5, and
 * DrawObject then creates a collapsed Image from those values. ReScaling scales the rectangle when
 * the parent size changes. The Image must already exist before any OBJ setter or ReScaling runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    public class HandImageObject:PictureObject
    {
        /// <summary>
        /// Stays null until DrawObject or the Image constructor sets it; until then the OBJ_
        /// setters and ReScaling throw.
        /// </summary>
        private Image obj = null;
        private double _opacity;
        
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }

        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }

        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
            }
        }

        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
            }
        }

        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }
        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Only stores the value. DrawObject reads it when it creates the Image, and later changes
        /// are not applied to it.
        /// </summary>
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
            }
        }

        /// <summary>
        /// Replacing the rectangle does not move or resize the Image; only the OBJ_ setters and
        /// ReScaling do that.
        /// </summary>
        public Rect BoundaryPoint
        {
            get
            {
                return _BoundaryPoint;
            }
            set
            {
                _BoundaryPoint = value;
            }
        }

        public HandImageObject()
        {
        }

        /// <summary>
        /// Wraps an existing Image. A later DrawObject call would replace obj and add a second
        /// child.
        /// </summary>
        public HandImageObject(Image img)
        {
            obj = img;
            this.Children.Add(obj);
        }

        public override void Initial()
        {
            base.Initial();
            _xFileName = "/eBook;component/Images/handhints.png";
            _opacity = 0.5;
        }

        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            _ParentWidth = w;
            _ParentHeight = h;
            try
            {
                // Each value becomes a fraction of the previous target size and is then multiplied
                // by the new parent size. For example, X = 100 on an 800-wide target rescaled to w
                // = 400 gives 100/800 × 400 = 50. A zero target size gives Infinity or NaN rather
                // than an exception.
                double ratio_height = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double ratio_width = _BoundaryPoint.Height / _InitialTargetSize.Height;

                double ratio_x = _BoundaryPoint.X / _InitialTargetSize.Width;
                double ratio_y = _BoundaryPoint.Y / _InitialTargetSize.Height;

                double x = _ParentWidth * ratio_x;
                double y = _ParentHeight * ratio_y;
                double height = _ParentHeight * ratio_width;
                double width = _ParentWidth * ratio_height;

                obj.Height = height;
                obj.Width = width;
                obj.SetValue(Canvas.LeftProperty, x);
                obj.SetValue(Canvas.TopProperty, y);
                _BoundaryPoint.X = x;
                _BoundaryPoint.Y = y;
                _BoundaryPoint.Width = width;
                _BoundaryPoint.Height = height;

                // Stores the new size so the next ReScaling measures from it.
                _InitialTargetSize.Width = w;
                _InitialTargetSize.Height = h;

            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void DrawObject()
        {
            obj = new Image();
            // With an empty file name the Image gets no source and keeps its default opacity.
            if (_xFileName != "")
            {
                string uri = _xFileName;
                BitmapImage bimg = new BitmapImage(new Uri(uri, UriKind.Relative));
                obj.Source = bimg;
                obj.Opacity = _opacity;
            }
            this.Children.Add(obj);

            obj.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
