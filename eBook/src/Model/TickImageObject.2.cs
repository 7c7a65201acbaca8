/*
 * Draws a fixed-size tick image and places it over a target box whenever the page is rescaled.
 * Initial sets the image path and full opacity. DrawObject then creates the Image from those
 * values and adds it collapsed. ReScaling scales the box from the previous target size to the new
 * parent size and places a 50 by 50 tick on it. The OBJ_ position and size setters keep
 * _BoundaryPoint and the Image in step, so obj must already exist, from the Image constructor or
 * from DrawObject, before any of them is set.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using eBook.Object;

namespace eBook.Model
{
    public class TickImageObject : PictureObject
    {
        private Image obj;
        private double _opacity;

        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }
        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;
            }
        }
        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;
            }
        }
        public override double ClickedX
        {
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }
        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        /// <summary>
        /// This value is only read when DrawObject builds the image, so changing it afterwards does
        /// not affect an image that is already displayed.
        /// </summary>
        public double Opacity {
            get { return _opacity; }
            set { _opacity = value; }
        }

        public TickImageObject()
        {
        }

        public TickImageObject(Image img)
        {
            obj = img;
            this.Children.Add(obj);
        }

        /// <summary>
        /// Must run before DrawObject, because DrawObject reads _xFileName and _opacity.
        /// </summary>
        public override void Initial()
        {
            base.Initial();

            this._xFileName = "/eBook;component/Images/AnswerHook.png";
            this._opacity = 1;
            
        }

        /// <summary>
        /// Ratios are taken against the last target size and applied to the new size. For example,
        /// a box at X 200 in a target 800 wide moves to X 250 when w is 1000. A non-positive target
        /// size falls back to the new size, giving a ratio of 1, and a negative box size becomes
        /// 50.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            _ParentWidth = w;
            _ParentHeight = h;

            try
            {
                //failed when append new page
                if (this._InitialTargetSize.Width <= 0)
                {
                    this._InitialTargetSize.Width = w;
                }
                if (this._InitialTargetSize.Height <= 0)
                {
                    this._InitialTargetSize.Height = h;
                }
                if (this._BoundaryPoint.Width < 0){
                    this._BoundaryPoint.Width = 50;
                }
                if (this._BoundaryPoint.Height < 0)
                {
                    this._BoundaryPoint.Height = 50;
                }
                double rW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
                double rH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
                double rX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
                double rY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;
                double x = _ParentWidth * rX;
                double y = _ParentHeight * rY;
                double h2 = _ParentHeight * rH;
                double w2 = _ParentWidth * rW;

                double _X;
                double _Y;
                // The tick is always 50 by 50, whatever the size of the scaled box.
                double _Width = 50;
                double _Height = 50;

                // When the box is no wider than the tick, the tick's left edge goes 15 (0.3 of 50)
                // left of the box centre instead of 25. With x 100 and w2 40 that gives 105, while
                // a box 200 wide gives 175.
                if (_Width >= w2)
                {
                    _X = x + w2 / 2 - _Width *0.3;
                }
                else
                {
                    _X = x + w2 / 2 - _Width / 2;
                }

                // Vertically the tick is centred on the box whatever its height.
                if (_Height >= h2)
                {
                    _Y = y + h2 / 2 - _Height / 2;
                }
                else
                {
                    _Y = y + h2 / 2 - _Height / 2;
                }

                obj.Height = _Height;
                obj.Width = _Width;

                obj.SetValue(Canvas.LeftProperty, _X);
                obj.SetValue(Canvas.TopProperty, _Y);

                // The box is replaced by the tick's own rectangle and the target size by the new
                // size. The next call therefore rescales from this placement rather than from the
                // original box.
                _BoundaryPoint.X = _X;
                _BoundaryPoint.Y = _Y;
                _BoundaryPoint.Width = _Width;
                _BoundaryPoint.Height = _Height;

                this._InitialTargetSize.Width = w;
                this._InitialTargetSize.Height = h;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Creates a new Image on every call. The path set in Initial is a pack path, so it is
        /// loaded as a relative URI. The image is added collapsed, and nothing in this class makes
        /// it visible.
        /// </summary>
        public override void DrawObject()
        {


            obj = new Image();

            if (_xFileName != "")
            {
                string s = _xFileName;
                var bitmapimg = new BitmapImage(new Uri(s, UriKind.Relative));
                obj.Source = bitmapimg;
                obj.Opacity = _opacity;
            }

            this.Children.Add(obj);
            obj.Visibility = Visibility.Collapsed;
        }
    }
}
