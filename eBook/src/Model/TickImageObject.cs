/*
 * Shows a fixed 50×50 tick image centred over an area given in _BoundaryPoint, following
 * PictureObject's rescaling flow but with its own Image. Initial sets the resource path and full
 * opacity, DrawObject loads that path as a relative bitmap and adds the Image collapsed, and
 * ReScaling turns the area into the tick's position. Its position and size setters update only the
 * box and the Image, and do not raise DirtyEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    /// <summary>
    /// This can be used for binding to the position of other objects.
    /// Generally this can be used as the tick image for a QuestionObject.
    /// </summary>
    public class TickImageObject:PictureObject
    {
         /// <summary>
         /// Hides the base class's public obj, so the members written here work on this field and
         /// not on PictureObject.obj.
         /// </summary>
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
         /// Only stores _opacity; DrawObject copies it to the Image when it loads a source.
         /// </summary>
         public double Opacity
         {
             get { return _opacity; }
             set { _opacity = value; }
         }

        /// <summary>
        /// Leaves this class's obj null until DrawObject runs.
        /// </summary>
        public TickImageObject() { }
        public TickImageObject(Image img)
        {
            obj = img;
            this.Children.Add(obj);
        }
       public override void Initial ()
        {
 	         base.Initial ();
             // The path is set after base.Initial, so it replaces whatever base.Initial leaves in
             // _xFileName.
             _xFileName = "/eBook;component/Images/AnswerHook.png";
             _opacity = 1;
        }
       public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            _ParentWidth = w;
            _ParentHeight = h;          
            try
            {
                // Non-positive target sizes are replaced by the current parent size, so on the
                // first call the ratios are taken against w and h. Negative box sizes become 50.
                if (_InitialTargetSize.Width <= 0)
                {
                    _InitialTargetSize.Width = w;
                }
                if (_InitialTargetSize.Height <= 0)
                {
                    _InitialTargetSize.Height = h;
                }
                if (_BoundaryPoint.Width < 0)
                {
                    _BoundaryPoint.Width = 50;
                }
                if (_BoundaryPoint.Height < 0)
                {
                    _BoundaryPoint.Height = 50;
                }


                double persentW = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double persentH = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double persentX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double persentY = _BoundaryPoint.Y / _InitialTargetSize.Height;



                double efectX = _ParentWidth * persentX;
                double efectY = _ParentHeight * persentY;
                double efectH = _ParentHeight * persentH;
                double efectW = _ParentWidth * persentW;
                double defaultEfectX, defaultEfectY,defaultW, defaultH;

                // The tick is always 50×50. When the area is 50 wide or less, the tick sits 15
                // left of the centre line instead of 25: X 100 with width 40 gives left 105, and
                // width 200 gives 175.
                defaultW = 50;
                defaultH = 50;
                if (defaultW >= efectW)
                {
                    defaultEfectX = efectX + efectW/2.0 - defaultW * 0.3;
                }
                else
                {
                    defaultEfectX = efectX + efectW / 2.0 - defaultW / 2.0; 
                }
                // The tick is centred vertically on the area whatever its height. For an area at
                // y 200, height 40 gives top 195 and height 100 gives top 225.
                if (defaultH >= efectH)
                {
                    defaultEfectY = efectY + efectH / 2.0 - defaultH /2.0;
                }
                else
                {
                    defaultEfectY = efectY + efectH / 2.0 - defaultH / 2.0;
                }
                

                obj.Height = 50;
                obj.Width = 50;
                obj.SetValue(Canvas.LeftProperty, defaultEfectX);
                obj.SetValue(Canvas.TopProperty, defaultEfectY);

                // _BoundaryPoint now holds the tick's own box rather than the area, and the target
                // size becomes w and h.
                _BoundaryPoint.X = defaultEfectX;
                _BoundaryPoint.Y = defaultEfectY;
                _BoundaryPoint.Width = defaultW;
                _BoundaryPoint.Height = defaultH;

                _InitialTargetSize.Width = w;
                _InitialTargetSize.Height = h;
            }
            catch (Exception)
            {
                throw;
            }
           
        }
       public override void DrawObject ()
        {
            // Loads _xFileName as a relative URI. The Image is added collapsed, so the tick stays
            // hidden until something sets its Visibility.
            obj = new Image ();
            if(_xFileName != "")
            {
                string path = _xFileName;
                BitmapImage bmp = new BitmapImage(new Uri(path, UriKind.Relative));
                obj.Source = bmp;
                obj.Opacity = _opacity;
            }
          
            this.Children.Add(obj);
            obj.Visibility = Visibility.Collapsed;

            
        }
    }

   
   
}
