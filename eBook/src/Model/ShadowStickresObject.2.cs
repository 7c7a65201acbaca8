/*
 * Renders a whiteboard object as two same-sized rectangles on this panel: an outer one filled with
 * the parsed color and an inner mirrored copy with a drop shadow, offset along the diagonal, whose
 * hard-edged gradient shows only a thin colored band. LoadXML reads the attributes, DrawObject
 * builds the shapes and transform chain, and ReScaling sizes them and computes mirror, rotation
 * and offset, leaving radians and dis for animationStart. A press on the outer rectangle runs a
 * one-time storyboard that slides the copy outward and moves every gradient edge to the end. A
 * second storyboard then fades the object before it is collapsed.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Model.drawingObjects;
using eBook.Service.Alert;
using eBook.Utility;

#endregion

namespace eBook.Model
{
    /// <summary>
    /// Call order matters: DrawObject must run before ReScaling, setColor, the OBJ_ setters or
    /// MoveTo, because it creates the two rectangles they all dereference. animationStart reads the
    /// radians and dis values that ReScaling leaves behind.
    /// </summary>
    public class ShadowStickresObject : WhiteboardObjectBase
    {
        #region members

        /// <summary>
        /// Receives the clicks and shows the color after its gradient edge at 0.05; the animation
        /// moves that edge to 1, leaving the whole outer fill transparent.
        /// </summary>
        private Rectangle outerRectangle;
        /// <summary>
        /// Mirrored, rotated and offset copy drawn over the outer rectangle. At rest it shows color
        /// only before its 0.05 edge; the animation widens that color to the whole fill.
        /// </summary>
        private Rectangle innerRectangle;
        private string _BorderStyle; //實線, 虛線, 點線
        private string _ShapeStyle; //Rect, Ellipse
        private string _BorderColor;
        /// <summary>
        /// Color text from the BrushColor attribute; DrawObject parses it with
        /// DrawingTool.ColorParser, and SaveObject writes it back unchanged.
        /// </summary>
        private string _Brush;
        private double _BorderWidth;
        /// <summary>
        /// Loaded with a default of 0 when the attribute is absent and saved back; nothing else in
        /// this class reads it.
        /// </summary>
        private int _RectangleOrderIndex;

        /// <summary>
        /// Angle of the bounds' diagonal measured from the longer side, set in ReScaling and reused
        /// by animationStart; for 400×300 it is atan(300/400) ≈ 0.6435.
        /// </summary>
        private double radians;      //陰影和光的公轉
        /// <summary>
        /// The same angle in degrees (≈36.87 in the example), doubled when setting the rotation.
        /// </summary>
        private double angle;
        /// <summary>
        /// Diagonal length of the bounds, 500 for 400×300.
        /// </summary>
        private double dis;
        /// <summary>
        /// Five percent of the diagonal, 25 in the example; it sets the resting offset of the inner
        /// copy.
        /// </summary>
        private double courrentDis;
        /// <summary>
        /// courrentDis divided by cos(radians), 31.25 in the example. With it, the x and y formulas
        /// simplify to 2·courrentDis along the diagonal direction, which is 10% of the width and
        /// 10% of the height.
        /// </summary>
        private double height;
        private double x;           //沿著圓周旋轉的軌跡x座標,軌跡中心的x值為0
        private double y;           //沿著圓周旋轉的軌跡y座標, 軌跡中心的y值為0

        #endregion

        #region Public Property

        public String BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; }
        }

        public String ShapeStyle
        {
            get { return _ShapeStyle; }
            set { _ShapeStyle = value; }
        }

        public String BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        public double BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }

        public int RectangleOrderIndex
        {
            get { return _RectangleOrderIndex; }
            set { _RectangleOrderIndex = value; }
        }

        #endregion

        #region override Property

        /// <summary>
        /// These setters keep the bounds and both rectangles at the same canvas position. The inner
        /// copy's visible offset comes from its render transform, so moving does not change that
        /// offset.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                outerRectangle.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
                innerRectangle.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                outerRectangle.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
                innerRectangle.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);
            }
        }

        /// <summary>
        /// Width and height update only the sizes. The rotation, mirror and offset stay as
        /// ReScaling last computed them until it runs again.
        /// </summary>
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                outerRectangle.Width = _BoundaryPoint.Width;
                innerRectangle.Width = _BoundaryPoint.Width;
            }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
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

        #endregion

        #region Private Member

        /// <summary>
        /// Mirrors the inner rectangle around its top-left corner. ReScaling flips it about the X
        /// axis for wide bounds and about the Y axis for tall ones.
        /// </summary>
        private PlaneProjection planeProjection = new PlaneProjection();
        /// <summary>
        /// Holds rotateTransform at index 0 and translateTransform at index 1, in the order
        /// DrawObject adds them. The storyboard property paths address the translation as
        /// Children[1].
        /// </summary>
        private TransformGroup transformGroup = new TransformGroup();
        private TranslateTransform translateTransform = new TranslateTransform();
        private RotateTransform rotateTransform = new RotateTransform();
        private Storyboard storyboard = new Storyboard();
        /// <summary>
        /// Duration in seconds of every key frame in both storyboards.
        /// </summary>
        private double time = 0.3;
        /// <summary>
        /// Set on the first press and never cleared here, so each instance animates at most once
        /// and later presses do nothing.
        /// </summary>
        private bool isAnimated = false;

        #endregion

        public ShadowStickresObject()
        {
        }


        #region public method

        /// <summary>
        /// Scales the bounds in proportion to the new parent size, then rebuilds the inner copy's
        /// mirror, rotation and offset from the new size. Example: with an initial width of 1000, X
        /// 100 and width 200, a parent of 500 gives X 50 and width 100. _InitialTargetSize then
        /// becomes 500, so the next call scales from there.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                // Ratios of the current bounds to the size they were last scaled for. Both X and
                // width divide by the reference width; Y and height divide by the reference
                // height.
                double scaleWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double scaleHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double scaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double scaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;

                //scale之後的值
                double scaledWidth = _ParentWidth * scaleWidth;
                double scaledHeight = _ParentHeight * scaleHeight;
                double scaledX = _ParentWidth * scaleX;
                double scaledY = _ParentHeight * scaleY;
                // The reference size is updated only after the ratios are taken, so repeated calls
                // with the same parent size leave the bounds unchanged instead of compounding.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = scaledX;
                _BoundaryPoint.Y = scaledY;
                _BoundaryPoint.Width = scaledWidth;
                _BoundaryPoint.Height = scaledHeight;


                //調整外部長方型尺寸
                outerRectangle.Width = scaledWidth;
                outerRectangle.Height = scaledHeight;

                outerRectangle.SetValue(Canvas.LeftProperty, scaledX);
                outerRectangle.SetValue(Canvas.TopProperty, scaledY);

                innerRectangle.Width =scaledWidth;
                innerRectangle.Height = scaledHeight;
                innerRectangle.SetValue(Canvas.LeftProperty, scaledX);
                innerRectangle.SetValue(Canvas.TopProperty, scaledY);

                // Wide or square bounds: the angle is measured from the width. For 400×300 the
                // values are θ ≈ 0.6435 rad (36.87°), dis 500, courrentDis 25 and height 31.25.
                // That gives x = 31.25 + 31.25·cos 2θ = 40, y = 31.25·sin 2θ = 30, and a rotation
                // of 180 + 73.74 = 253.74°. The resting offset is therefore (0.1·W, 0.1·H).
                if (outerRectangle.Width >= outerRectangle.Height)
                {
                    radians = Math.Atan(outerRectangle.Height / outerRectangle.Width);
                    angle = radians / 0.017453292519943295;
                    dis = Math.Sqrt( outerRectangle.Height *outerRectangle.Height  + outerRectangle.Width * outerRectangle.Width);
                    courrentDis =  dis* 0.05;
                    height =  courrentDis/ Math.Cos(radians);
                    x = height + height * Math.Cos(radians * 2);
                    y = height * Math.Sin(radians*2);
                    rotateTransform.SetValue(RotateTransform.AngleProperty, 180 + angle * 2);
                    translateTransform.X = x;
                    translateTransform.Y = y;

                    // Flips about the X axis around the top-left corner; this mirror pairs with
                    // the rotation set above.
                    planeProjection.CenterOfRotationX = 0;
                    planeProjection.CenterOfRotationY = 0;
                    planeProjection.RotationX = 180;
                    planeProjection.RotationY = 0;

                }
                else if (outerRectangle.Width < outerRectangle.Height)
                {
                    radians = Math.Atan(outerRectangle.Width / outerRectangle.Height);
                    angle = radians / 0.017453292519943295;
                    dis = Math.Sqrt(outerRectangle.Height * outerRectangle.Height + outerRectangle.Width * outerRectangle.Width );
                    courrentDis = dis * 0.05;
                    height = courrentDis / Math.Cos(radians);
                    x = height * Math.Sin(radians * 2);
                    y = height + height * Math.Cos(radians * 2);
                    rotateTransform.SetValue(RotateTransform.AngleProperty, 180 - angle * 2);
                    translateTransform.X = x;
                    translateTransform.Y = y;

                    planeProjection.CenterOfRotationX = 0;
                    planeProjection.CenterOfRotationY = 0;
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
        /// Reads this class's attributes after the base ones. BorderStyle, ShapeStyle, BorderColor,
        /// BorderWidth and BrushColor must be present, because .Value on a missing attribute
        /// throws. BorderWidth uses double.Parse with the current culture, so a malformed number
        /// throws FormatException.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _ShapeStyle = el.Attribute("ShapeStyle").Value;
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);
            
            // Optional attribute: when absent the index is 0; when present but not an integer,
            // int.Parse throws.
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value);
            else
                _RectangleOrderIndex = 0;

            _Brush = el.Attribute("BrushColor").Value;

            // Falls back to RectangleObject when the base load left no formatter type.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "RectangleObject";
            }
        }

        /// <summary>
        /// Creates both rectangles anew and attaches the shadow, projection and transform chain.
        /// The transforms keep default values (no mirror, rotation or offset) until ReScaling fills
        /// them in.
        /// </summary>
        public override void DrawObject()
        {
            outerRectangle = new Rectangle();
            innerRectangle = new Rectangle();

            // The shadow goes only on the inner rectangle, the copy that moves; it falls to the
            // lower right at half opacity.
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.Direction = 135;
            myDropShadowEffect.ShadowDepth = 5;
            myDropShadowEffect.BlurRadius = 6;
            myDropShadowEffect.Opacity = .5;

            //effectoff打開的時候，影子需要設定為innerRectangle
            innerRectangle.Effect = myDropShadowEffect;
            innerRectangle.Projection = planeProjection;
            // Rotation is added before translation, which makes the translation Children[1], as
            // the animation property paths require.
            transformGroup.Children.Add(rotateTransform);
            transformGroup.Children.Add(translateTransform);
            innerRectangle.RenderTransform = transformGroup;

            // _Brush must already be set, normally by LoadXML. setColor builds the two hard-edged
            // gradients that the animation later retargets.
            setColor(DrawingTool.ColorParser(_Brush).Color);
            // The panel itself is a fixed 1000×1000 area at 0,0; the rectangles are placed inside
            // it through Canvas.Left and Canvas.Top.
            Width = 1000;
            Height = 1000;
            SetValue(Canvas.TopProperty, 0.0);
            SetValue(Canvas.LeftProperty, 0.0);

            // Attached to MouseLeftButtonDown, so the animation starts on the press rather than on
            // release.
            outerRectangle.MouseLeftButtonDown += new MouseButtonEventHandler(outerRectangle_MouseLeftButtonUp);
            // The outer rectangle is added first, so the inner copy draws on top of it.
            Children.Add(outerRectangle);
            Children.Add(innerRectangle);
        }

        /// <summary>
        /// Builds one storyboard of six key-frame animations, all reaching their values after
        /// `time` seconds. The inner translation grows to twice the width and height, and all four
        /// gradient stops slide to offset 1. It reuses the radians and dis values from the last
        /// ReScaling call.
        /// </summary>
        public void animationStart()
        {
            if (!isAnimated)
            {
                isAnimated = true;


                // Same branch test as ReScaling, with dis in place of courrentDis. For 400×300,
                // height = 500/0.8 = 625, so x = 625 + 175 = 800 and y = 600. That is (2·W, 2·H),
                // twenty times the resting offset.
                if (outerRectangle.Width >= outerRectangle.Height)
                {
                    height = dis / Math.Cos(radians);
                    x = height + height * Math.Cos(radians * 2);
                    y = height * Math.Sin(radians*2);

                    DoubleAnimationUsingKeyFrames anixAnimation = new DoubleAnimationUsingKeyFrames();
                    anixAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(anixAnimation, innerRectangle);
                    // Index 1 is translateTransform because DrawObject adds the rotation first.
                    Storyboard.SetTargetProperty(anixAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                    SplineDoubleKeyFrame Keyframe0Animationx = new SplineDoubleKeyFrame();
                    Keyframe0Animationx.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationx.Value = x;
                    anixAnimation.KeyFrames.Add(Keyframe0Animationx);
                    storyboard.Children.Add(anixAnimation);


                    DoubleAnimationUsingKeyFrames aniyAnimation = new DoubleAnimationUsingKeyFrames();
                    aniyAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(aniyAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(aniyAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
                    SplineDoubleKeyFrame Keyframe0Animationy = new SplineDoubleKeyFrame();
                    Keyframe0Animationy.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationy.Value = y;
                    aniyAnimation.KeyFrames.Add(Keyframe0Animationy);
                    storyboard.Children.Add(aniyAnimation);

                    // Moving both inner stops to 1 turns the inner fill from a thin colored band
                    // into color everywhere.
                    DoubleAnimationUsingKeyFrames bAnimation = new DoubleAnimationUsingKeyFrames();
                    bAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(bAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(bAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationb = new SplineDoubleKeyFrame();
                    Keyframe0Animationb.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationb.Value = 1;
                    bAnimation.KeyFrames.Add(Keyframe0Animationb);
                    storyboard.Children.Add(bAnimation);

                    DoubleAnimationUsingKeyFrames cAnimation = new DoubleAnimationUsingKeyFrames();
                    cAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(cAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(cAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationc = new SplineDoubleKeyFrame();
                    Keyframe0Animationc.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationc.Value = 1;
                    cAnimation.KeyFrames.Add(Keyframe0Animationc);
                    storyboard.Children.Add(cAnimation);

                    // Moving both outer stops to 1 extends the transparent part across the whole
                    // outer fill.
                    DoubleAnimationUsingKeyFrames dAnimation = new DoubleAnimationUsingKeyFrames();
                    dAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(dAnimation, outerRectangle);
                    Storyboard.SetTargetProperty(dAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationd = new SplineDoubleKeyFrame();
                    Keyframe0Animationd.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationd.Value = 1;
                    dAnimation.KeyFrames.Add(Keyframe0Animationd);
                    storyboard.Children.Add(dAnimation);

                    DoubleAnimationUsingKeyFrames eAnimation = new DoubleAnimationUsingKeyFrames();
                    eAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(eAnimation, outerRectangle);
                    Storyboard.SetTargetProperty(eAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animatione = new SplineDoubleKeyFrame();
                    Keyframe0Animatione.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animatione.Value = 1;
                    eAnimation.KeyFrames.Add(Keyframe0Animatione);
                    storyboard.Children.Add(eAnimation);


                    // Completion chains to storyboard_Completed, which starts the fade-out.
                    storyboard.Begin();
                    storyboard.Completed += new EventHandler(storyboard_Completed);
                }
                else if (outerRectangle.Width < outerRectangle.Height)
                {
                    // Tall bounds: the same targets with x and y swapped; for 300×400 the copy
                    // slides to x = 600, y = 800.
                    height = dis / Math.Cos(radians);
                    x = height *  Math.Sin(radians*2);
                    y = height+height * Math.Cos(radians*2);

                    DoubleAnimationUsingKeyFrames anixAnimation = new DoubleAnimationUsingKeyFrames();
                    anixAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(anixAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(anixAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                    SplineDoubleKeyFrame Keyframe0Animationx = new SplineDoubleKeyFrame();
                    Keyframe0Animationx.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationx.Value = x;
                    anixAnimation.KeyFrames.Add(Keyframe0Animationx);
                    storyboard.Children.Add(anixAnimation);

                    DoubleAnimationUsingKeyFrames aniyAnimation = new DoubleAnimationUsingKeyFrames();
                    aniyAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(aniyAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(aniyAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
                    SplineDoubleKeyFrame Keyframe0Animationy = new SplineDoubleKeyFrame();
                    Keyframe0Animationy.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationy.Value = y;
                    aniyAnimation.KeyFrames.Add(Keyframe0Animationy);
                    storyboard.Children.Add(aniyAnimation);

                    DoubleAnimationUsingKeyFrames bAnimation = new DoubleAnimationUsingKeyFrames();
                    bAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(bAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(bAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationb = new SplineDoubleKeyFrame();
                    Keyframe0Animationb.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationb.Value = 1;
                    bAnimation.KeyFrames.Add(Keyframe0Animationb);
                    storyboard.Children.Add(bAnimation);

                    DoubleAnimationUsingKeyFrames cAnimation = new DoubleAnimationUsingKeyFrames();
                    cAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(cAnimation, innerRectangle);
                    Storyboard.SetTargetProperty(cAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationc = new SplineDoubleKeyFrame();
                    Keyframe0Animationc.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationc.Value = 1;
                    cAnimation.KeyFrames.Add(Keyframe0Animationc);
                    storyboard.Children.Add(cAnimation);

                    DoubleAnimationUsingKeyFrames dAnimation = new DoubleAnimationUsingKeyFrames();
                    dAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(dAnimation, outerRectangle);
                    Storyboard.SetTargetProperty(dAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animationd = new SplineDoubleKeyFrame();
                    Keyframe0Animationd.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animationd.Value = 1;
                    dAnimation.KeyFrames.Add(Keyframe0Animationd);
                    storyboard.Children.Add(dAnimation);

                    DoubleAnimationUsingKeyFrames eAnimation = new DoubleAnimationUsingKeyFrames();
                    eAnimation.BeginTime = new TimeSpan(0);
                    Storyboard.SetTarget(eAnimation, outerRectangle);
                    Storyboard.SetTargetProperty(eAnimation,
                        new PropertyPath(
                            "(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Offset)"));
                    SplineDoubleKeyFrame Keyframe0Animatione = new SplineDoubleKeyFrame();
                    Keyframe0Animatione.KeyTime = KeyTime.FromSeconds(time);
                    Keyframe0Animatione.Value = 1;
                    eAnimation.KeyFrames.Add(Keyframe0Animatione);
                    storyboard.Children.Add(eAnimation);


                    storyboard.Begin();
                    storyboard.Completed += new EventHandler(storyboard_Completed);
                }
                
            }
        }
        #endregion

        #region storyboard

        //陰影生成動畫
        void outerRectangle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the press from bubbling to the parent elements'
            // handlers.
            e.Handled = true;
            animationStart();
        }
        //陰影生成完後使陰影及影子消失
        void storyboard_Completed(object sender, EventArgs e)
        {
            // A new local storyboard shadows the field, so the first storyboard and its children
            // are left as they are.
            Storyboard storyboard = new Storyboard();

            DoubleAnimationUsingKeyFrames opacityAnimation = new DoubleAnimationUsingKeyFrames();
            opacityAnimation.BeginTime = new TimeSpan(0);
            // Fades the whole object, both rectangles included, to opacity 0 over `time` seconds.
            Storyboard.SetTarget(opacityAnimation, this);
            Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath("UIElement.Opacity"));
            SplineDoubleKeyFrame Keyframe0Animation = new SplineDoubleKeyFrame();
            Keyframe0Animation.KeyTime = KeyTime.FromSeconds(time);
            Keyframe0Animation.Value = 0;
            opacityAnimation.KeyFrames.Add(Keyframe0Animation);
            storyboard.Children.Add(opacityAnimation);

            DoubleAnimationUsingKeyFrames yAnimation = new DoubleAnimationUsingKeyFrames();
            yAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(yAnimation, innerRectangle);
            // Moves the inner rectangle 30 below and 30 right of the bounds through Canvas.Top and
            // Canvas.Left. This shift adds to its already animated translation.
            Storyboard.SetTargetProperty(yAnimation, new PropertyPath("(Canvas.Top)"));
            SplineDoubleKeyFrame Keyframe0Animatione = new SplineDoubleKeyFrame();
            Keyframe0Animatione.KeyTime = KeyTime.FromSeconds(time);
            Keyframe0Animatione.Value = _BoundaryPoint.Y+30;
            yAnimation.KeyFrames.Add(Keyframe0Animatione);
            storyboard.Children.Add(yAnimation);

            DoubleAnimationUsingKeyFrames xAnimation = new DoubleAnimationUsingKeyFrames();
            xAnimation.BeginTime = new TimeSpan(0);
            Storyboard.SetTarget(xAnimation, innerRectangle);
            Storyboard.SetTargetProperty(xAnimation, new PropertyPath("(Canvas.Left)"));
            SplineDoubleKeyFrame Keyframe0Animationa = new SplineDoubleKeyFrame();
            Keyframe0Animationa.KeyTime = KeyTime.FromSeconds(time);
            Keyframe0Animationa.Value = _BoundaryPoint.X+30;
            xAnimation.KeyFrames.Add(Keyframe0Animationa);
            storyboard.Children.Add(xAnimation);

            storyboard.Begin();
            // When the fade ends, storyboard2_Completed collapses the object.
            storyboard.Completed += new EventHandler(storyboard2_Completed);
            

        }
        void storyboard2_Completed(object sender, EventArgs e)
        {
            // Collapsed removes the object from layout and hit testing; its Opacity stays 0 and
            // isAnimated stays true.
            Visibility = Visibility.Collapsed;
        }
        #endregion

        #region  設定顏色setColor深淺color
        //設定顏色setColor深淺color
        public void setColor(Color color)
        {
            // Outer fill: transparent before offset 0.05 and the color after it. Both stops sit at
            // 0.05, which gives a hard edge instead of a blend.
            LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
            GradientStop gradientStop1 = new GradientStop();
            gradientStop1.Color = Colors.Transparent;
            gradientStop1.Offset = 0.05;
            myLinearGradientBrush.GradientStops.Add(gradientStop1);
            GradientStop gradientStop2 = new GradientStop();
            gradientStop2.Color = color;
            gradientStop2.Offset = 0.05;
            myLinearGradientBrush.GradientStops.Add(gradientStop2);
            outerRectangle.Fill = myLinearGradientBrush;

            // The inner fill is the reverse, color before 0.05 and transparent after, so at rest
            // only a thin band of the mirrored copy shows. animationStart addresses these stops as
            // GradientStops[0] and [1].
            LinearGradientBrush innerLinearGradientBrush = new LinearGradientBrush();
            GradientStop innergradientStop1 = new GradientStop();
            innergradientStop1.Color = color;
            innergradientStop1.Offset = 0.05;
            innerLinearGradientBrush.GradientStops.Add(innergradientStop1);
            GradientStop innergradientStop2 = new GradientStop();
            innergradientStop2.Color = Colors.Transparent;
            innergradientStop2.Offset = 0.05;
            innerLinearGradientBrush.GradientStops.Add(innergradientStop2);
            innerRectangle.Fill = innerLinearGradientBrush;
        }
        #endregion


        /// <summary>
        /// Border and background requests are accepted and leave this object's appearance
        /// unchanged.
        /// </summary>
        public override void SetBorderWidth(double w)
        {

        }

        public override void SetBorderStyle(String borderStyle)
        {
  
        }

        public override void SetBorderColor(SolidColorBrush borderColor)
        {

        }

        public override void SetBackgroundColor(bool isShow)
        {

        }

        #region SaveObject

        /// <summary>
        /// Writes a WhiteboardObject element that LoadXML can read back. ShapeStyle is always
        /// written as Rectangle, and BorderWidth comes from the base _PixelSize, while LoadXML
        /// reads that attribute into _BorderWidth. XAttribute rejects null values, so _BorderStyle,
        /// _BorderColor and _Brush must already be set.
        /// </summary>
        public XElement SaveObject()
        {
            XElement elWhiteboardObject = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(elWhiteboardObject);

            elWhiteboardObject.Add(new XAttribute("BorderStyle", _BorderStyle));
            elWhiteboardObject.Add(new XAttribute("ShapeStyle", "Rectangle"));
            elWhiteboardObject.Add(new XAttribute("BorderColor", _BorderColor));
            elWhiteboardObject.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            elWhiteboardObject.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            elWhiteboardObject.Add(new XAttribute("BrushColor", _Brush));
           
            return elWhiteboardObject;
        }

        #endregion

        /// <summary>
        /// Goes through the OBJ_X and OBJ_Y setters, so the bounds and both rectangles move
        /// together.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }
        /// <summary>
        /// Returns this object when its bounds overlap r, and null otherwise. For bounds
        /// (0,0,100,100) and r (50,50,100,100), the overlap is (50,50,50,50), so this is returned.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect thisR = new Rect();
            thisR.Width = _BoundaryPoint.Width;
            thisR.Height = _BoundaryPoint.Height;
            thisR.X = _BoundaryPoint.X;
            thisR.Y = _BoundaryPoint.Y;

            // Intersect replaces thisR with the overlap, or with Rect.Empty when the two do not
            // meet.
            thisR.Intersect(r);
            if (!thisR.IsEmpty)
            {
                return this;
            }

            return null;
        }
        /// <summary>
        /// Selection changes leave this object's appearance unchanged.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {

        }
    }
}
