using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace eBook.Utility.PathAnimation
{
    /// <summary>
    /// Animates one double along a path (Silverlight has no such animation): the X or Y of the
    /// path's points, or the angle of its direction in degrees, as the path is travelled at an
    /// even speed over Duration. Begin flattens the path to straight pieces no further than
    /// Tolerance from the curve and plays them as linear key frames on Target's TargetProperty.
    /// </summary>
    public class DoubleAnimationUsingPath
    {
        private Storyboard storyboard;

        public DoubleAnimationUsingPath()
        {
            BeginTime = TimeSpan.Zero;
            Tolerance = 1d;
        }

        /// <summary>
        /// The time the whole path takes; set before Begin.
        /// </summary>
        public Duration Duration { get; set; }

        public TimeSpan? BeginTime { get; set; }

        public PathGeometry PathGeometry { get; set; }

        public PathAnimationSource Source { get; set; }

        public DependencyObject Target { get; set; }

        public PropertyPath TargetProperty { get; set; }

        /// <summary>
        /// The furthest a straight piece may stray from a curve of the path.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// The key frames the path gives, each at the share of Duration that the path's length
        /// up to its point takes. A path of no length puts every frame at the start.
        /// </summary>
        private DoubleAnimationUsingKeyFrames CreateKeyFrames()
        {
            DoubleAnimationUsingKeyFrames frames = new DoubleAnimationUsingKeyFrames();
            frames.BeginTime = BeginTime;
            frames.Duration = Duration;

            List<Point> points = Flatten();
            if (points.Count == 0)
                return frames;

            double[] distances = new double[points.Count];
            for (int i = 1; i < points.Count; i++)
            {
                distances[i] = distances[i - 1] + Distance(points[i - 1], points[i]);
            }
            double length = distances[points.Count - 1];
            TimeSpan time = Duration.TimeSpan;

            for (int i = 0; i < points.Count; i++)
            {
                // A spline key frame with its default spline moves linearly to its value.
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame();
                frame.Value = ValueAt(points, i);
                frame.KeyTime = length > 0 ? TimeSpan.FromTicks((long)(time.Ticks * (distances[i] / length))) : TimeSpan.Zero;
                frames.KeyFrames.Add(frame);
            }
            return frames;
        }

        public void Begin()
        {
            if (storyboard != null)
                storyboard.Stop();

            DoubleAnimationUsingKeyFrames frames = CreateKeyFrames();
            Storyboard.SetTarget(frames, Target);
            Storyboard.SetTargetProperty(frames, TargetProperty);

            storyboard = new Storyboard();
            storyboard.Children.Add(frames);
            storyboard.Begin();
        }

        private double ValueAt(List<Point> points, int index)
        {
            switch (Source)
            {
                case PathAnimationSource.Y:
                    return points[index].Y;
                case PathAnimationSource.Angle:
                    // The direction of the piece that ends at the point; the first point takes
                    // the direction of the first piece.
                    if (points.Count < 2)
                        return 0;
                    int from = index == 0 ? 0 : index - 1;
                    int to = index == 0 ? 1 : index;
                    return Math.Atan2(points[to].Y - points[from].Y, points[to].X - points[from].X) * 180 / Math.PI;
                default:
                    return points[index].X;
            }
        }

        /// <summary>
        /// The path's points in order: each figure's start, each line's end, and the points of
        /// each curve of a PolyBezierSegment (its points taken three at a time: two control
        /// points and the end).
        /// </summary>
        private List<Point> Flatten()
        {
            List<Point> points = new List<Point>();
            if (PathGeometry == null)
                return points;

            foreach (PathFigure figure in PathGeometry.Figures)
            {
                Point current = figure.StartPoint;
                points.Add(current);
                foreach (PathSegment segment in figure.Segments)
                {
                    LineSegment line = segment as LineSegment;
                    if (line != null)
                    {
                        current = line.Point;
                        points.Add(current);
                        continue;
                    }

                    PolyBezierSegment bezier = segment as PolyBezierSegment;
                    if (bezier != null)
                    {
                        for (int i = 0; i + 2 < bezier.Points.Count; i += 3)
                        {
                            FlattenBezier(current, bezier.Points[i], bezier.Points[i + 1], bezier.Points[i + 2], points, 0);
                            current = bezier.Points[i + 2];
                        }
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Adds the points of a cubic curve after its start: halved until both control points lie
        /// within Tolerance of the chord.
        /// </summary>
        private void FlattenBezier(Point p0, Point p1, Point p2, Point p3, List<Point> points, int depth)
        {
            if (depth >= 16 || (DistanceToLine(p1, p0, p3) <= Tolerance && DistanceToLine(p2, p0, p3) <= Tolerance))
            {
                points.Add(p3);
                return;
            }

            Point p01 = Middle(p0, p1), p12 = Middle(p1, p2), p23 = Middle(p2, p3);
            Point p012 = Middle(p01, p12), p123 = Middle(p12, p23);
            Point middle = Middle(p012, p123);
            FlattenBezier(p0, p01, p012, middle, points, depth + 1);
            FlattenBezier(middle, p123, p23, p3, points, depth + 1);
        }

        private static Point Middle(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        private static double Distance(Point a, Point b)
        {
            return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }

        private static double DistanceToLine(Point p, Point a, Point b)
        {
            double length = Distance(a, b);
            if (length == 0)
                return Distance(p, a);
            return Math.Abs((b.X - a.X) * (a.Y - p.Y) - (a.X - p.X) * (b.Y - a.Y)) / length;
        }
    }
}
