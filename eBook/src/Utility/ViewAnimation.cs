/*
 * Plays a list of animation steps on a WhiteboardObjectBase, building one WPF Storyboard per step.
 * animation reads the Animation at index playing and rescales its coordinates from the initSize
 * reference rectangle to the size given to the constructor. It then animates the view's position
 * (linearly or along a path), opacity, scale and rotation, starting from the values the previous
 * step ended at. The pre* and current* fields carry those values between calls, so one instance
 * must play its steps in order. When a storyboard completes, storyboard_Completed starts the next
 * index, wraps to index 0 while repeat allows, or calls stopAnimating on the view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using eBook.Utility.PathAnimation;
using eBook.Model;
using System.Windows.Media;

namespace eBook.Utility
{
    public class ViewAnimation
    {
        /// <summary>
        /// Remaining passes through the whole list: values above 1 count down on each wrap, -1
        /// repeats forever, and anything else ends after the current pass.
        /// </summary>
        private int repeat;
        private int playing;

        private eBook.Model.WhiteboardObjectBase view;

        private List<object> animationArray;

        /// <summary>
        /// Reference rectangle that step coordinates are written in; each coordinate becomes a
        /// fraction of it, which is then multiplied by size.
        /// </summary>
        private Rect initSize;

        /// <summary>
        /// End values of the previous step, used as the From of the next step's animations; preX
        /// and preY start at 0, so the first move starts from the canvas origin.
        /// </summary>
        private float preX;
        private float preY;
        private float preW = -1;
        private float preH = -1;
        private float preAlpha = 1.0f;
        private float preScaleX = 1.0f;
        private float preScaleY = 1.0f;
        private float preRotate = 0.0f;

        /// <summary>
        /// Target values for the current step; alpha, scale and rotation keep their last value when
        /// a step omits that key.
        /// </summary>
        private float currentW;
        private float currentH;
        private float currentAlpha = 1.0f;

        private float currentX;
        private float currentY;
        private float currentScaleX = 1.0f;
        private float currentScaleY = 1.0f;
        private float currentRotate = 0.0f;

        private Rect size;
        private float x;
        private float y;
        private float w;
        private float h;

        private float duration;
        private float gap;

        private Storyboard mystoryboard;
        private float sleepTime = 20; //ms
        private bool skipAnimation = false;

        /// <summary>
        /// animationStartAlpha becomes the opacity the first step fades from; size is the rectangle
        /// that step coordinates are scaled into.
        /// </summary>
        public ViewAnimation(Rect size, float animationStartAlpha)
        {
            this.size = size;
            this.preAlpha = animationStartAlpha;
        }

        /// <summary>
        /// Stops only the latest storyboard; the path animations are started on their own and are
        /// not held in fields, so this does not reach them.
        /// </summary>
        public void stopStroyborad()
        {
            if (mystoryboard != null)
                mystoryboard.Stop();
        }

        /// <summary>
        /// Plays step playing of animationArray and chains to the rest through the Completed
        /// handler; skipAnimation zeroes every duration and delay, so each step jumps to its end
        /// values.
        /// </summary>
        public void animation(eBook.Model.WhiteboardObjectBase view, List<object> animationArray, int repeat, int playing, Rect initSize, bool skipAnimation)
        {
            this.skipAnimation = skipAnimation;

            this.view = view;
            this.repeat = repeat;
            this.playing = playing;
            this.initSize = initSize;
            this.animationArray = animationArray;

            System.Collections.Generic.Dictionary<string, object> att = null;
            List<Model.Object.Animation.AnimationPath> pathList = null;

            #region 初始化
            // Steps are read as Animation objects only when Config.IndexXMLVersion parses to 1.6
            // or more; any other entry type or version leaves att null.
            if (double.Parse(Config.IndexXMLVersion) >= 1.6)
            {
                eBook.Model.Object.Animation.Animation anim = animationArray[playing] as eBook.Model.Object.Animation.Animation;
                if (anim != null)
                {
                    att = anim.attributes;
                    pathList = anim.AnimationPaths;
                }
            }

            // Returning here starts no storyboard, so no Completed event follows and the chain
            // ends without stopAnimating.
            if (att == null)
            {
                MessageBox.Show("ViewAnimation dictionary is null");
                return;
            }

            double tmpX, tmpY, tmpW, tmpH;

            if (float.Parse(Config.IndexXMLVersion) >= 1.6f)
            {
                // Example: initSize Left 100 and Width 800, attribute X 500 and size.Width 1600
                // give tmpX = (500 - 100) / 800 = 0.5, so currentX below is 800; a width of 200
                // gives tmpW 0.25 and currentW 400.
                tmpX = (double.Parse(att["BoundaryPoint.Location.X"].ToString()) - initSize.Left) / initSize.Width;
                tmpY = (double.Parse(att["BoundaryPoint.Location.Y"].ToString()) - initSize.Top) / initSize.Height;
                tmpW = double.Parse(att["BoundaryPoint.Size.Width"].ToString()) / initSize.Width;
                tmpH = double.Parse(att["BoundaryPoint.Size.Height"].ToString()) / initSize.Height;
            }
            else
            {
                tmpX = (double.Parse(att["X"].ToString()) - initSize.Left) / initSize.Width;
                tmpY = (double.Parse(att["Y"].ToString()) - initSize.Top) / initSize.Height;
                tmpW = double.Parse(att["Width"].ToString()) / initSize.Width;
                tmpH = double.Parse(att["Height"].ToString()) / initSize.Height;
            }


            currentX = (float)(size.Width * tmpX);
            currentY = (float)(size.Height * tmpY);
            currentW = (float)(size.Width * tmpW);
            currentH = (float)(size.Height * tmpH);
            #endregion


            //************************************************************************
            mystoryboard = new Storyboard();
            Duration animationTime;
            if (skipAnimation)
                animationTime = new Duration(TimeSpan.FromSeconds(0));
            else
                animationTime = new Duration(TimeSpan.FromSeconds((double.Parse(att["Duration"].ToString()))));

            DoubleAnimationUsingPath pathAniX = null, pathAniY = null;
            #region Path animation
            // AnimationPaths defaults to an empty list, so any Animation takes this branch unless
            // its list was set to null; with no segments, currentX and currentY keep the boundary
            // values.
            if (pathList != null)
            {
                PathFigure pathFig = new PathFigure();
                // The path continues from where the previous step left the view.
                pathFig.StartPoint = new Point(preX, preY);
                foreach (var path in pathList)
                {
                    // "Line" must match exactly; any other Type, null included, is treated as a
                    // Bezier.
                    if (path.Type == "Line")
                    {
                        LineSegment ls = new LineSegment();
                        ls.Point = new Point((float)(size.Width * ((path.X - initSize.Left) / initSize.Width)), (float)(size.Height * ((path.Y - initSize.Top) / initSize.Height)));
                        pathFig.Segments.Add(ls);
                        // Each segment end overwrites currentX and currentY, so the last segment's
                        // end becomes the step's final position and the next step's start.
                        currentX = (float)(size.Width * ((path.X - initSize.Left) / initSize.Width));
                        currentY = (float)(size.Height * ((path.Y - initSize.Top) / initSize.Height));
                    }
                    else// 貝茲   
                    {
                        PolyBezierSegment pbs = new PolyBezierSegment();
                        //此線段是建立在前一線段的TWO POINT上。
                        ///■↑↑↑(control point 1) + ■← (control point 2) + ■end point 
                        foreach (var a in path.ControlPointList)
                        {
                            pbs.Points.Add(new Point((float)(size.Width * ((a.X - initSize.Left) / initSize.Width)), (float)(size.Height * ((a.Y - initSize.Top) / initSize.Height))));
                        }
                        // WPF reads PolyBezierSegment points in groups of three, so
                        // ControlPointList needs two points per curve for this end point to land
                        // third.
                        pbs.Points.Add(new Point((float)(size.Width * ((path.X - initSize.Left) / initSize.Width)), (float)(size.Height * ((path.Y - initSize.Top) / initSize.Height))));

                        currentX = (float)(size.Width * ((path.X - initSize.Left) / initSize.Width));
                        currentY = (float)(size.Height * ((path.Y - initSize.Top) / initSize.Height));
                        pathFig.Segments.Add(pbs);
                    }
                }

                PathGeometry pathGeo = new PathGeometry();
                pathGeo.Figures.Add(pathFig);

                pathAniX = new DoubleAnimationUsingPath();
                if (skipAnimation)
                    pathAniX.Duration = TimeSpan.FromSeconds(0);
                else
                    pathAniX.Duration = TimeSpan.FromSeconds(double.Parse(att["Duration"].ToString()));
                pathAniX.PathGeometry = pathGeo;
                // pathAniX and pathAniY are not added to mystoryboard; they are started separately
                // after it.
                pathAniX.Source = PathAnimationSource.X;
                pathAniX.Target = view;
                pathAniX.TargetProperty = new PropertyPath("(Canvas.Left)");
                pathAniX.Tolerance = 10d;

                pathAniY = new DoubleAnimationUsingPath();
                if (skipAnimation)
                    pathAniY.Duration = TimeSpan.FromSeconds(0);
                else
                    pathAniY.Duration = TimeSpan.FromSeconds(double.Parse(att["Duration"].ToString()));
                pathAniY.PathGeometry = pathGeo;
                pathAniY.Source = PathAnimationSource.Y;
                pathAniY.Target = view;
                pathAniY.TargetProperty = new PropertyPath("(Canvas.Top)");
                pathAniY.Tolerance = 10d;
            }
            #endregion
            else// Linear animation
            {
                // Straight move from the previous step's end to this step's position, run on the
                // storyboard's own clock.
                DoubleAnimation aniX = new DoubleAnimation();
                mystoryboard.Children.Add(aniX);
                aniX.From = preX;
                aniX.To = currentX;
                aniX.Duration = animationTime;
                Storyboard.SetTarget(aniX, view);
                Storyboard.SetTargetProperty(aniX, new PropertyPath("(Canvas.Left)"));

                DoubleAnimation aniY = new DoubleAnimation();
                mystoryboard.Children.Add(aniY);
                aniY.From = preY;
                aniY.To = currentY;
                aniY.Duration = animationTime;

                Storyboard.SetTarget(aniY, view);
                Storyboard.SetTargetProperty(aniY, new PropertyPath("(Canvas.Top)"));
            }

            //-----------------------------------------------------------------------------------
            if (att.ContainsKey("Alpha"))
            {
                // Only an upper bound is applied: 1.5 becomes 1.0, while negative values pass
                // through.
                currentAlpha = float.Parse(att["Alpha"].ToString());
                if (currentAlpha > 1.0f) currentAlpha = 1.0f;
            }

            if (att.ContainsKey("ScaleX"))
                currentScaleX = float.Parse(att["ScaleX"].ToString());

            if (att.ContainsKey("ScaleY"))
                currentScaleY = float.Parse(att["ScaleY"].ToString());

            if (att.ContainsKey("Rotate"))
                currentRotate = float.Parse(att["Rotate"].ToString());

            //透明
            DoubleAnimation myDoubleAnimation4 = new DoubleAnimation();
            mystoryboard.Children.Add(myDoubleAnimation4);
            myDoubleAnimation4.From = preAlpha;
            myDoubleAnimation4.To = currentAlpha;
            myDoubleAnimation4.Duration = animationTime;
            Storyboard.SetTarget(myDoubleAnimation4, view);
            Storyboard.SetTargetProperty(myDoubleAnimation4, new PropertyPath("(Canvas.Opacity)"));

            //ScaleX
            DoubleAnimation myDoubleAnimation5 = new DoubleAnimation();
            myDoubleAnimation5.From = preScaleX;
            myDoubleAnimation5.To = currentScaleX;
            myDoubleAnimation5.Duration = animationTime;
            mystoryboard.Children.Add(myDoubleAnimation5);
            Storyboard.SetTarget(myDoubleAnimation5, view);
            // Children[0] and Children[1] refer to the TransformGroup built below, where the scale
            // transform is added first and the rotation second; changing that order retargets
            // these paths.
            Storyboard.SetTargetProperty(myDoubleAnimation5, new PropertyPath("Canvas.RenderTransform.Children[0].ScaleX"));

            //ScaleY
            DoubleAnimation myDoubleAnimation6 = new DoubleAnimation();
            myDoubleAnimation6.From = preScaleY;
            myDoubleAnimation6.To = currentScaleY;
            myDoubleAnimation6.Duration = animationTime;
            mystoryboard.Children.Add(myDoubleAnimation6);
            Storyboard.SetTarget(myDoubleAnimation6, view);
            Storyboard.SetTargetProperty(myDoubleAnimation6, new PropertyPath("Canvas.RenderTransform.Children[0].ScaleY"));

            //旋轉
            DoubleAnimation myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.From = preRotate;
            myDoubleAnimation.To = currentRotate;
            myDoubleAnimation.Duration = animationTime;
            mystoryboard.Children.Add(myDoubleAnimation);
            Storyboard.SetTarget(myDoubleAnimation, view);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("Canvas.RenderTransform.Children[1].Angle"));

            // A fresh group replaces the view's RenderTransform on every step, before
            // mystoryboard.Begin resolves the paths above against it.
            TransformGroup tansGroup = new TransformGroup();

            ScaleTransform scaleTransform = new ScaleTransform();
            // Both transforms pivot on the object's centre taken from its OBJ_ values: OBJ_X 100
            // and OBJ_W 50 give CenterX 125.
            scaleTransform.CenterX = view.OBJ_X + view.OBJ_W / 2d;
            scaleTransform.CenterY = view.OBJ_Y + view.OBJ_H / 2d;

            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.CenterX = view.OBJ_X + view.OBJ_W / 2d;
            rotateTransform.CenterY = view.OBJ_Y + view.OBJ_H / 2d;

            tansGroup.Children.Add(scaleTransform);
            tansGroup.Children.Add(rotateTransform);

            view.RenderTransform = tansGroup;

            // This must run after every From above has read the pre* values; from here on they
            // hold this step's end for the next call.
            preAlpha = currentAlpha;

            preX = currentX;
            preY = currentY;
            preScaleX = currentScaleX;
            preScaleY = currentScaleY;
            preRotate = currentRotate;

            preW = currentW;
            preH = currentH;

            //****************************************************

            mystoryboard.Completed += new EventHandler(storyboard_Completed);
            // Delay, in seconds, holds the whole storyboard before it starts.
            if (skipAnimation)
                mystoryboard.BeginTime = TimeSpan.FromSeconds(0.0);
            else
                mystoryboard.BeginTime = TimeSpan.FromSeconds(double.Parse(att["Delay"].ToString()));
            mystoryboard.Begin();


            // The path animations start after the storyboard with the same Delay.
            if (pathAniX != null)
            {
                if (skipAnimation)
                    pathAniX.BeginTime = TimeSpan.FromSeconds(0.0);
                else
                    pathAniX.BeginTime = TimeSpan.FromSeconds(double.Parse(att["Delay"].ToString()));
                pathAniX.Begin();
            }

            if (pathAniY != null)
            {
                if (skipAnimation)
                    pathAniY.BeginTime = TimeSpan.FromSeconds(0.0);
                else
                    pathAniY.BeginTime = TimeSpan.FromSeconds(double.Parse(att["Delay"].ToString()));
                pathAniY.Begin();
            }


        }


        /// <summary>
        /// Example with three steps and repeat 2: indexes 0, 1 and 2 play, then the wrap calls
        /// animation with repeat 1 at index 0. The list plays again and the next wrap stops, so
        /// repeat 2 gives two passes, and 0 or 1 gives one.
        /// </summary>
        private void storyboard_Completed(object sender, EventArgs e)
        {
            // When view.animationable() returns false, the chain ends here instead of advancing.
            if (view.animationable())
            {
                if (playing + 1 < animationArray.Count)
                {
                    animation(view, animationArray, repeat, playing + 1, initSize, skipAnimation);
                }
                else
                {
                    if (repeat > 1)
                    {
                        animation(view, animationArray, repeat - 1, 0, initSize, skipAnimation);
                    }
                    else if (repeat == -1)
                    {
                        animation(view, animationArray, repeat, 0, initSize, skipAnimation);
                    }
                    else
                    {
                        view.stopAnimating();
                    }
                }
            }
            else
            {
                view.stopAnimating();
            }
        }
    }
}
