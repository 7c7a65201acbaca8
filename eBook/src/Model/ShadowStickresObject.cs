/*
 * Draws a whiteboard sticker as two stacked rectangles on its own canvas: a clickable front
 * rectangle and a non-clickable shadow rectangle that is flipped, rotated and shifted along the
 * rectangle's diagonal. The calls must come in order: LoadXML reads the settings, DrawObject
 * builds the rectangles and their fills, and ReScaling sizes them and computes the shadow geometry
 * into shared fields. A click, or a TAP sync message from another client, plays a first storyboard
 * that slides the shadow and sweeps both gradient fills, then a second one that fades the object
 * out and collapses it. Reset stops both storyboards and shows the object again, and SaveObject
 * writes the settings back to XML.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Xml.Linq;
using eBook.Model.Interface;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using eBook.Utility;
using System.Windows.Input;
namespace eBook.Model
{
    /// <summary>
    /// Implements ISyncAbleObject so a local tap can be replayed elsewhere through
    /// sendBookSyncMessage and startSync.
    /// </summary>
    public class ShadowStickresObject : WhiteboardObjectBase,ISyncAbleObject
    {
        /// <summary>
        /// Front rectangle, the only one that takes clicks. It is created in DrawObject, so the
        /// OBJ_ setters, ReScaling and setColor all need DrawObject to have run first.
        /// </summary>
        private Rectangle outerRectangle;
        /// <summary>
        /// Shadow rectangle, drawn above the front one in z-order but with hit testing off. It
        /// carries the drop shadow, the flip projection and the rotate-then-translate group.
        /// </summary>
        private Rectangle innerRectangle;

        private string _BorderStyle;
        public string BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }
        private string _ShapeStyle;
        public string ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }
        private string _BorderColor;
        public string BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }
        /// <summary>
        /// Raw BrushColor string from LoadXML. DrawObject parses it with DrawingTool.ColorParser,
        /// and SaveObject writes it back unchanged.
        /// </summary>
        private string _Brush;
        private double _BorderWidth;
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }
        /// <summary>
        /// Read from the optional RectangleOrderIndex attribute, and 0 when that attribute is
        /// absent.
        /// </summary>
        private int _RectangleOrderIndex;
        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }

        /// <summary>
        /// The position and size setters move or resize both rectangles together so they stay
        /// stacked. They do not recompute the shadow's rotation and offset; only ReScaling does
        /// that.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                outerRectangle.SetValue(Canvas.LeftProperty, _BoundaryPoint.X); ;
                innerRectangle.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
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
                outerRectangle.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                innerRectangle.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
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
                outerRectangle.Width = _BoundaryPoint.Width;
                innerRectangle.Width = _BoundaryPoint.Width;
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
                outerRectangle.Height = _BoundaryPoint.Height;
                innerRectangle.Height = _BoundaryPoint.Height;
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
        /// These four objects are created once and attached to the shadow in DrawObject, and
        /// ReScaling changes their values in place. The storyboards reach the translate through
        /// index 1 of the group, so the group must hold the rotate first and the translate second.
        /// </summary>
        PlaneProjection planeProjection = new PlaneProjection();
        TransformGroup transformGroup = new TransformGroup();
        TranslateTransform translateTransform = new TranslateTransform();
        RotateTransform rotateTransform = new RotateTransform();

        /// <summary>
        /// Set once the storyboards have been filled, so their children and Completed handlers are
        /// added a single time, even across Reset.
        /// </summary>
        bool isAnimationInitialed = false;
        Storyboard storyboard = new Storyboard();
        Storyboard storyboard2 = new Storyboard();

        /// <summary>
        /// Scratch values shared by ReScaling and InitialAnimation. The radians and dis left by the
        /// last ReScaling feed the animation targets, while height, x and y are overwritten by
        /// whichever method runs last.
        /// </summary>
        double radians ;
        double angle ;
        double dis;
        double courrentDis;
        double height;
        double x;
        double y;
        /// <summary>
        /// Duration in seconds of every keyframe in both storyboards.
        /// </summary>
        double time = 0.3;

        /// <summary>
        /// True from the moment a play starts until Reset, so repeated taps during or after the
        /// animation do nothing.
        /// </summary>
        bool isAnimated = false;
        public ShadowStickresObject()
            : base()
        {            
        }
        /// <summary>
        /// Scales the bounds from the previous target size to the new parent size, keeping
        /// proportions. Example: with a previous size of 800x600, X 100 and W 200 become X 200 and
        /// W 400 for a 1600x1200 parent.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX,double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                double OriWForRatio = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double OriHForRatio = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double OriXForRatio = _BoundaryPoint.X / _InitialTargetSize.Width;
                double OriYForRatio = _BoundaryPoint.Y / _InitialTargetSize.Height;
                double newW = _ParentWidth * OriWForRatio;
                double newH = _ParentHeight * OriHForRatio;
                double newX = _ParentWidth * OriXForRatio;
                double newY = _ParentHeight * OriYForRatio;
                // Must come after the ratios above are taken, because they divide by the old size;
                // the next call then scales relative to this new size.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = newX;
                _BoundaryPoint.Y = newY;
                _BoundaryPoint.Width = newW;
                _BoundaryPoint.Height = newH;

                outerRectangle.Width = newW;
                outerRectangle.Height = newH;
                outerRectangle.SetValue(Canvas.LeftProperty, newX);
                outerRectangle.SetValue(Canvas.TopProperty, newY);
                innerRectangle.Width = newW;
                innerRectangle.Height = newH;
                innerRectangle.SetValue(Canvas.LeftProperty, newX);
                innerRectangle.SetValue(Canvas.TopProperty, newY);

                // The translate has length 2·courrentDis and points along the diagonal, because x
                // = height(1 + cos 2r) = 2·c·cos r and y = height·sin 2r = 2·c·sin r, with c =
                // courrentDis. Example for 400x300: r = atan 0.75, angle ≈ 36.87, dis = 500, c =
                // 25, height = 31.25, x = 40, y = 30, rotation ≈ 253.74.
                if (outerRectangle.Width >= outerRectangle.Height)
                {
                    radians = Math.Atan(outerRectangle.Height / outerRectangle.Width);
                    // Dividing by π/180 turns radians into degrees for RotateTransform.
                    angle = radians / 0.0174532925199433;
                    dis = Math.Sqrt(outerRectangle.Height * outerRectangle.Height + outerRectangle.Width * outerRectangle.Width);
                    // The shadow offset is 5% of the diagonal length.
                    courrentDis = dis * 0.05;
                    height = courrentDis / Math.Cos(radians);
                    x = height + height * Math.Cos(radians * 2);
                    y = height * Math.Sin(radians * 2);
                    // When width and height are both 0, the ratio is 0/0 and the angle is NaN, so
                    // the rotation is left at its previous value.
                    if (!double.IsNaN(angle))
                        rotateTransform.SetValue(RotateTransform.AngleProperty, 180 + angle * 2);
                    translateTransform.X = x;
                    translateTransform.Y = y;
                    planeProjection.CenterOfRotationX = 0;
                    planeProjection.CenterOfRotationY = 0;
                    // Turns the shadow 180 degrees about its X axis, with the rotation centre at
                    // its top-left corner (0,0).
                    planeProjection.RotationX = 180;
                    planeProjection.RotationY = 0;
                }
                else if (outerRectangle.Width < outerRectangle.Height)
                {
                    radians = Math.Atan(outerRectangle.Width / outerRectangle.Height);
                    angle = radians / 0.0174532925199433;
                    dis = Math.Sqrt(outerRectangle.Height * outerRectangle.Height + outerRectangle.Width * outerRectangle.Width);
                    courrentDis = dis * 0.05;
                    height = courrentDis / Math.Cos(radians);
                    x = height * Math.Sin(radians * 2);
                    y = height + height * Math.Cos(radians * 2);
                    rotateTransform.SetValue(RotateTransform.AngleProperty, 180 - angle * 2);
                    translateTransform.X = x;
                    translateTransform.Y = y;
                    planeProjection.CenterOfRotationX = 0;
                    planeProjection.CenterOfRotationY = 0;
                    // In this case the shadow is turned about its Y axis instead of its X axis.
                    planeProjection.RotationX = 0;
                    planeProjection.RotationY = 180;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// BorderStyle, ShapeStyle, BorderColor, BorderWidth and BrushColor are required, because a
        /// missing one means .Value is read on null and throws. This method must precede
        /// DrawObject, which parses _Brush.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            // Parsed with PlayFunction.CurrentCultureInfo rather than the thread's culture.
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value, PlayFunction.CurrentCultureInfo);
            else
                _RectangleOrderIndex = 0;
            _Brush = el.Attribute("BrushColor").Value;
            // Falls back to RectangleObject when the formatter type is still empty after
            // baseLoadXML.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "RectangleObject";
            }
        }

        /// <summary>
        /// Builds both rectangles and attaches the shared projection and transforms. It must run
        /// before ReScaling, setColor, the OBJ_ setters and the animations, since all of them use
        /// the rectangles.
        /// </summary>
        public override void DrawObject()
        {
            outerRectangle = new Rectangle();
            innerRectangle = new Rectangle();
            // Clicks pass through the shadow to the front rectangle, whose handler starts the
            // animation.
            innerRectangle.IsHitTestVisible = false;
            DropShadowEffect ds = new DropShadowEffect();
            ds.Color = Colors.Black;
            ds.Direction = 135;
            ds.ShadowDepth = 5;
            ds.BlurRadius = 6;
            ds.Opacity = 0.5;
            innerRectangle.Effect = ds;
            innerRectangle.Projection = planeProjection;

            // This order fixes index 1 as the translate used by the storyboards' property paths.
            // The RenderTransform applies the rotation first and the translation second.
            transformGroup.Children.Add(rotateTransform);
            transformGroup.Children.Add(translateTransform);
            innerRectangle.RenderTransform = transformGroup;
            // With a background file set, both gradients get only transparent stops, so neither
            // rectangle shows any colour.
            if (string.IsNullOrEmpty(BackgroundXFileName))
            {
                setColor(DrawingTool.ColorParser(_Brush).Color);
            }
            else
            {
                setColor(Colors.Transparent);
            }
            
            // The object itself sits at 0,0 on its parent canvas; the rectangles carry the real
            // position through their own Canvas.Left and Canvas.Top.
            this.SetValue(Canvas.TopProperty, 0.0);
            this.SetValue(Canvas.LeftProperty, 0.0);
            outerRectangle.MouseLeftButtonDown += new MouseButtonEventHandler(outerRectangle_MouseLeftButtonDown);
            // The front rectangle is added first, so the shadow is drawn above it.
            this.Children.Add(outerRectangle);
            this.Children.Add(innerRectangle);
        }
        /// <summary>
        /// Builds both storyboards once, reading radians and dis from the last ReScaling; if none
        /// has run, both are 0 and every target is 0. Here height uses the full diagonal instead of
        /// its 5%, so the target translate is 2·dis along the diagonal: for 400x300 it is x = 800,
        /// y = 600. The targets are fixed at build time and do not follow later rescaling.
        /// </summary>
        private void InitialAnimation()
        {
            if (!isAnimationInitialed)
            {
                isAnimationInitialed = true;
                if (outerRectangle.Width >= outerRectangle.Height)
                {
                    height = dis / Math.Cos(radians);
                    x = height + height * Math.Cos(radians * 2);
                    y = height * Math.Sin(radians * 2);
                    DoubleAnimationUsingKeyFrames flipShadowX = new DoubleAnimationUsingKeyFrames();
                    flipShadowX.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowX, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                    SplineDoubleKeyFrame flipShadowXKF = new SplineDoubleKeyFrame();
                    flipShadowXKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowXKF.Value = x;
                    flipShadowX.KeyFrames.Add(flipShadowXKF);
                    storyboard.Children.Add(flipShadowX);

                    DoubleAnimationUsingKeyFrames flipShadowY = new DoubleAnimationUsingKeyFrames();
                    flipShadowY.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowY, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
                    SplineDoubleKeyFrame flipShadowYKF = new SplineDoubleKeyFrame();
                    flipShadowYKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowYKF.Value = y;
                    flipShadowY.KeyFrames.Add(flipShadowYKF);
                    storyboard.Children.Add(flipShadowY);

                    // setColor starts both stops at offset 0.05, and moving both to 1 pushes the
                    // hard colour edge to the far end of the gradient. The default
                    // LinearGradientBrush runs from (0,0) to (1,1), so the edge sweeps diagonally.
                    // On the shadow this spreads the colour over the whole fill; on the front
                    // rectangle, animated below, it spreads the transparent part.
                    DoubleAnimationUsingKeyFrames flipShadowOpacity = new DoubleAnimationUsingKeyFrames();
                    flipShadowOpacity.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowOpacity, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowOpacity, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipShadowOpacityKF = new SplineDoubleKeyFrame();
                    flipShadowOpacityKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowOpacityKF.Value = 1;
                    flipShadowOpacity.KeyFrames.Add(flipShadowOpacityKF);
                    storyboard.Children.Add(flipShadowOpacity);

                    DoubleAnimationUsingKeyFrames flipShadowOpacity2 = new DoubleAnimationUsingKeyFrames();
                    flipShadowOpacity2.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowOpacity2, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowOpacity2, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipShadowOpacityKF2 = new SplineDoubleKeyFrame();
                    flipShadowOpacityKF2.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowOpacityKF2.Value = 1;
                    flipShadowOpacity2.KeyFrames.Add(flipShadowOpacityKF2);
                    storyboard.Children.Add(flipShadowOpacity2);

                    DoubleAnimationUsingKeyFrames flipObjectOpacity11 = new DoubleAnimationUsingKeyFrames();
                    flipObjectOpacity11.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipObjectOpacity11, outerRectangle);
                    Storyboard.SetTargetProperty(flipObjectOpacity11, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipObjectOpacity11KF = new SplineDoubleKeyFrame();
                    flipObjectOpacity11KF.KeyTime = TimeSpan.FromSeconds(time);
                    flipObjectOpacity11KF.Value = 1;
                    flipObjectOpacity11.KeyFrames.Add(flipObjectOpacity11KF);
                    storyboard.Children.Add(flipObjectOpacity11);

                    DoubleAnimationUsingKeyFrames flipObjectOpacity22 = new DoubleAnimationUsingKeyFrames();
                    flipObjectOpacity22.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipObjectOpacity22, outerRectangle);
                    Storyboard.SetTargetProperty(flipObjectOpacity22, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipObjectOpacity22KF = new SplineDoubleKeyFrame();
                    flipObjectOpacity22KF.KeyTime = TimeSpan.FromSeconds(time);
                    flipObjectOpacity22KF.Value = 1;
                    flipObjectOpacity22.KeyFrames.Add(flipObjectOpacity22KF);
                    storyboard.Children.Add(flipObjectOpacity22);
                    // Chains the fade-out storyboard to the end of the first one.
                    storyboard.Completed += new EventHandler(storyboard_Completed);
                }
                else if (outerRectangle.Width < outerRectangle.Height)
                {
                    height = dis / Math.Cos(radians);
                    x = height * Math.Sin(radians * 2);
                    y = height + height * Math.Cos(radians * 2);
                    DoubleAnimationUsingKeyFrames flipShadowX = new DoubleAnimationUsingKeyFrames();
                    flipShadowX.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowX, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                    SplineDoubleKeyFrame flipShadowXKF = new SplineDoubleKeyFrame();
                    flipShadowXKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowXKF.Value = x;
                    flipShadowX.KeyFrames.Add(flipShadowXKF);
                    storyboard.Children.Add(flipShadowX);

                    DoubleAnimationUsingKeyFrames flipShadowY = new DoubleAnimationUsingKeyFrames();
                    flipShadowY.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowY, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
                    SplineDoubleKeyFrame flipShadowYKF = new SplineDoubleKeyFrame();
                    flipShadowYKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowYKF.Value = y;
                    flipShadowY.KeyFrames.Add(flipShadowYKF);
                    storyboard.Children.Add(flipShadowY);

                    DoubleAnimationUsingKeyFrames flipShadowOpacity = new DoubleAnimationUsingKeyFrames();
                    flipShadowOpacity.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowOpacity, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowOpacity, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipShadowOpacityKF = new SplineDoubleKeyFrame();
                    flipShadowOpacityKF.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowOpacityKF.Value = 1;
                    flipShadowOpacity.KeyFrames.Add(flipShadowOpacityKF);
                    storyboard.Children.Add(flipShadowOpacity);

                    DoubleAnimationUsingKeyFrames flipShadowOpacity2 = new DoubleAnimationUsingKeyFrames();
                    flipShadowOpacity2.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipShadowOpacity2, innerRectangle);
                    Storyboard.SetTargetProperty(flipShadowOpacity2, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipShadowOpacityKF2 = new SplineDoubleKeyFrame();
                    flipShadowOpacityKF2.KeyTime = TimeSpan.FromSeconds(time);
                    flipShadowOpacityKF2.Value = 1;
                    flipShadowOpacity2.KeyFrames.Add(flipShadowOpacityKF2);
                    storyboard.Children.Add(flipShadowOpacity2);

                    DoubleAnimationUsingKeyFrames flipObjectOpacity11 = new DoubleAnimationUsingKeyFrames();
                    flipObjectOpacity11.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipObjectOpacity11, outerRectangle);
                    Storyboard.SetTargetProperty(flipObjectOpacity11, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipObjectOpacity11KF = new SplineDoubleKeyFrame();
                    flipObjectOpacity11KF.KeyTime = TimeSpan.FromSeconds(time);
                    flipObjectOpacity11KF.Value = 1;
                    flipObjectOpacity11.KeyFrames.Add(flipObjectOpacity11KF);
                    storyboard.Children.Add(flipObjectOpacity11);

                    DoubleAnimationUsingKeyFrames flipObjectOpacity22 = new DoubleAnimationUsingKeyFrames();
                    flipObjectOpacity22.BeginTime = TimeSpan.FromSeconds(0);
                    Storyboard.SetTarget(flipObjectOpacity22, outerRectangle);
                    Storyboard.SetTargetProperty(flipObjectOpacity22, new PropertyPath("(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame flipObjectOpacity22KF = new SplineDoubleKeyFrame();
                    flipObjectOpacity22KF.KeyTime = TimeSpan.FromSeconds(time);
                    flipObjectOpacity22KF.Value = 1;
                    flipObjectOpacity22.KeyFrames.Add(flipObjectOpacity22KF);
                    storyboard.Children.Add(flipObjectOpacity22);
                    storyboard.Completed += new EventHandler(storyboard_Completed);
                }
                // The second storyboard fades the whole object to opacity 0 while sliding the
                // shadow 30 units past the bounds captured at build time.
                DoubleAnimationUsingKeyFrames FadeOut = new DoubleAnimationUsingKeyFrames();
                FadeOut.BeginTime = TimeSpan.FromSeconds(0);
                Storyboard.SetTarget(FadeOut, this);
                Storyboard.SetTargetProperty(FadeOut, new PropertyPath("UIElement.Opacity"));
                SplineDoubleKeyFrame FadeOutKF = new SplineDoubleKeyFrame();
                FadeOutKF.KeyTime = TimeSpan.FromSeconds(time);
                FadeOutKF.Value = 0.0;
                FadeOut.KeyFrames.Add(FadeOutKF);
                storyboard2.Children.Add(FadeOut);

                DoubleAnimationUsingKeyFrames FadeOutX = new DoubleAnimationUsingKeyFrames();
                FadeOutX.BeginTime = TimeSpan.FromSeconds(0);
                Storyboard.SetTarget(FadeOutX, innerRectangle);
                // Targets Canvas.Top, ending at Y + 30; the next animation targets Canvas.Left,
                // ending at X + 30.
                Storyboard.SetTargetProperty(FadeOutX, new PropertyPath("(Canvas.Top)"));
                SplineDoubleKeyFrame FadeOutXKF = new SplineDoubleKeyFrame();
                FadeOutXKF.KeyTime = TimeSpan.FromSeconds(time);
                FadeOutXKF.Value = this._BoundaryPoint.Y + 30;
                FadeOutX.KeyFrames.Add(FadeOutXKF);
                storyboard2.Children.Add(FadeOutX);

                DoubleAnimationUsingKeyFrames FadeOutY = new DoubleAnimationUsingKeyFrames();
                FadeOutY.BeginTime = TimeSpan.FromSeconds(0);
                Storyboard.SetTarget(FadeOutY, innerRectangle);
                Storyboard.SetTargetProperty(FadeOutY, new PropertyPath("(Canvas.Left)"));
                SplineDoubleKeyFrame FadeOutYKF = new SplineDoubleKeyFrame();
                FadeOutYKF.KeyTime = TimeSpan.FromSeconds(time);
                FadeOutYKF.Value = this._BoundaryPoint.X + 30;
                FadeOutY.KeyFrames.Add(FadeOutYKF);
                storyboard2.Children.Add(FadeOutY);

                // Once the fade ends, the object is collapsed.
                storyboard2.Completed += new EventHandler(storyboard2_Completed);
            }
        }
        /// <summary>
        /// Plays only if the animation has not played since the last Reset. InitialAnimation does
        /// nothing after its first call.
        /// </summary>
        public void animationStart()
        {
            if (!isAnimated)
            {
                InitialAnimation();
                isAnimated = true;
                storyboard.Begin();
            }       
        }
        /// <summary>
        /// Marking the event handled keeps the click from reaching elements beneath the object. The
        /// tap is then played locally and broadcast as TAP.
        /// </summary>
        public void outerRectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }
            animationStart();
            this.sendBookSyncMessage("TAP");
        }
        void storyboard_Completed(object sender, EventArgs e)
        {

            storyboard2.Begin();
        }
        void storyboard2_Completed(object sender, EventArgs e)
        {
            // Collapsing the object also removes it from layout and hit testing, so it cannot be
            // tapped again until Reset.
            this.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Stopping the storyboards releases their animated values, so the fills, translate,
        /// opacity and shadow position return to what was last set. Clearing isAnimated lets the
        /// next tap replay the storyboards already built.
        /// </summary>
        public void Reset()
        {
            storyboard.Stop();
            storyboard2.Stop();
            isAnimated = false;
            this.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Each brush puts two stops at the same offset, 0.05, which gives a hard edge instead of a
        /// blend. The front fill is transparent before 0.05 and coloured after it; the shadow is
        /// coloured before and transparent after. The storyboards address these stops as index 0
        /// and 1, so the order in which they are added matters.
        /// </summary>
        public void setColor(Color color)
        {
            LinearGradientBrush b = new LinearGradientBrush();
            GradientStop g = new GradientStop();
            g.Color = Colors.Transparent;
            g.Offset = 0.05;
            b.GradientStops.Add(g);
            GradientStop g2 = new GradientStop();
            g2.Color = color;
            g2.Offset = 0.05;
            b.GradientStops.Add(g2);
            outerRectangle.Fill = b;

            LinearGradientBrush b2 = new LinearGradientBrush();
            GradientStop g3 = new GradientStop();
            g3.Color = color;
            g3.Offset = 0.05;
            b2.GradientStops.Add(g3);

            GradientStop g4 = new GradientStop();
            g4.Color = Colors.Transparent;
            g4.Offset = 0.05;
            b2.GradientStops.Add(g4);
            innerRectangle.Fill = b2;
        }

        /// <summary>
        /// Border settings are ignored here, and neither rectangle is ever given a stroke.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
        }

        public override void SetBorderStyle(string borderStyle)
        {
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {
        }

        public override void SetBackgroundColor(bool isShow)
        { 
        }
        // 存储
        public XElement SaveObject()
        {
            // ShapeStyle is always written as Rectangle, and BorderWidth comes from _PixelSize.
            // RectangleOrderIndex is always written, so LoadXML finds it on reload.
            XElement objectEl = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(objectEl);
            objectEl.Add(new XAttribute("BorderStyle", _BorderStyle));
            objectEl.Add(new XAttribute("ShapeStyle", "Rectangle"));
                objectEl.Add(new XAttribute("BorderColor", _BorderColor));
                objectEl.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            objectEl.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            objectEl.Add(new XAttribute("BrushColor", _Brush));
            return objectEl;
        }

        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Returns this object when its bounds overlap r, and null otherwise; Rect.Intersect turns
        /// myRect into Rect.Empty when there is no overlap.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect myRect = new Rect();
            myRect.Width = this._BoundaryPoint.Width;
            myRect.Height = this._BoundaryPoint.Height;
            myRect.X = this._BoundaryPoint.X;
            myRect.Y = this._BoundaryPoint.Y;
            myRect.Intersect(r);
            if (!myRect.IsEmpty)
            {
                return this;
            }
            return null;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
        }

        /// <summary>
        /// The message joins Page, Identifier and params3 with commas; receivers pass the last part
        /// to startSync.
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + this.Identifier + "," + params3);
        }

        /// <summary>
        /// Replays a remote tap through animationStart only, so no new sync message is sent and the
        /// tap does not echo back.
        /// </summary>
        public void startSync(string params3)
        {
            if (params3 == "TAP")
            {
                this.animationStart();
            }
        }
        public string getIdentifier()
        {
            return this.Identifier;
        }
    }
}
