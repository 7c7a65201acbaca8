// Stand-in for System.Windows.Input.Manipulations (the 2-D manipulation and inertia processors the
// program uses for touch and swipes). The manipulation processor works out translation, scale and
// rotation, with their velocities, from the manipulator positions it is given; the inertia
// processor slows an initial velocity down at the desired deceleration each time it is processed.
using System.Collections.Generic;

namespace System.Windows.Input.Manipulations
{
    [Flags]
    public enum Manipulations2D
    {
        None = 0,
        TranslateX = 1,
        TranslateY = 2,
        Translate = 3,
        Scale = 4,
        Rotate = 8,
        All = 15
    }

    public struct Manipulator2D
    {
        public Manipulator2D(int id, float x, float y)
            : this()
        {
            Id = id;
            X = x;
            Y = y;
        }

        public int Id { get; set; }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class ManipulationPivot2D
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Radius { get; set; }
    }

    /// <summary>
    /// This stub has only translation, rotation and scale; the library's class also carries
    /// ExpansionX and ExpansionY.
    /// </summary>
    public class ManipulationDelta2D
    {
        internal ManipulationDelta2D(float translationX, float translationY, float rotation, float scale)
        {
            TranslationX = translationX;
            TranslationY = translationY;
            Rotation = rotation;
            ScaleX = scale;
            ScaleY = scale;
        }

        public float TranslationX { get; private set; }

        public float TranslationY { get; private set; }

        public float Rotation { get; private set; }

        public float ScaleX { get; private set; }

        public float ScaleY { get; private set; }
    }

    /// <summary>Velocities in coordinate units (or radians) per millisecond.</summary>
    public class ManipulationVelocities2D
    {
        internal static readonly ManipulationVelocities2D Zero = new ManipulationVelocities2D(0, 0, 0, 0);

        internal ManipulationVelocities2D(float linearVelocityX, float linearVelocityY, float angularVelocity, float expansionVelocity)
        {
            LinearVelocityX = linearVelocityX;
            LinearVelocityY = linearVelocityY;
            AngularVelocity = angularVelocity;
            ExpansionVelocityX = expansionVelocity;
        }

        public float LinearVelocityX { get; private set; }

        public float LinearVelocityY { get; private set; }

        public float AngularVelocity { get; private set; }

        /// <summary>
        /// This stub has only the X expansion velocity; the library's class also has
        /// ExpansionVelocityY.
        /// </summary>
        public float ExpansionVelocityX { get; private set; }
    }

    public class Manipulation2DStartedEventArgs : EventArgs
    {
        internal Manipulation2DStartedEventArgs(float originX, float originY)
        {
            OriginX = originX;
            OriginY = originY;
        }

        public float OriginX { get; private set; }

        public float OriginY { get; private set; }
    }

    public class Manipulation2DDeltaEventArgs : EventArgs
    {
        internal Manipulation2DDeltaEventArgs(float originX, float originY, ManipulationVelocities2D velocities,
            ManipulationDelta2D delta, ManipulationDelta2D cumulative)
        {
            OriginX = originX;
            OriginY = originY;
            Velocities = velocities;
            Delta = delta;
            Cumulative = cumulative;
        }

        public float OriginX { get; private set; }

        public float OriginY { get; private set; }

        public ManipulationVelocities2D Velocities { get; private set; }

        public ManipulationDelta2D Delta { get; private set; }

        public ManipulationDelta2D Cumulative { get; private set; }
    }

    /// <summary>
    /// This stub gives only the origin and final velocities; the library's completed arguments also
    /// carry the Total of the manipulation.
    /// </summary>
    public class Manipulation2DCompletedEventArgs : EventArgs
    {
        internal Manipulation2DCompletedEventArgs(float originX, float originY, ManipulationVelocities2D velocities)
        {
            OriginX = originX;
            OriginY = originY;
            Velocities = velocities;
        }

        public float OriginX { get; private set; }

        public float OriginY { get; private set; }

        public ManipulationVelocities2D Velocities { get; private set; }
    }

    /// <summary>Keeps the running origin, spread and angle of a group of moves and of its totals.</summary>
    internal sealed class ManipulationState
    {
        internal float OriginX, OriginY, StartX, StartY, Radius = 1, Angle;
        internal float TotalX, TotalY, TotalRotation, TotalScale = 1, TotalExpansion;
        internal long Timestamp;
        internal ManipulationVelocities2D Velocities = ManipulationVelocities2D.Zero;

        internal ManipulationDelta2D Total
        {
            get { return new ManipulationDelta2D(TotalX, TotalY, TotalRotation, TotalScale); }
        }
    }

    public class ManipulationProcessor2D
    {
        ManipulationState _state;

        public ManipulationProcessor2D(Manipulations2D supportedManipulations)
            : this(supportedManipulations, null)
        {
        }

        public ManipulationProcessor2D(Manipulations2D supportedManipulations, ManipulationPivot2D pivot)
        {
            SupportedManipulations = supportedManipulations;
            Pivot = pivot;
        }

        public Manipulations2D SupportedManipulations { get; set; }

        /// <summary>
        /// Only stored in this stub: the processor never reads it, so a single manipulator gives
        /// translation alone, whereas the library's processor uses the pivot to rotate and scale
        /// around it with one manipulator.
        /// </summary>
        public ManipulationPivot2D Pivot { get; set; }

        /// <summary>The least spread that scale and rotation are worked out from.</summary>
        const float MinimumScaleRotateRadius = 20;

        public event EventHandler<Manipulation2DStartedEventArgs> Started;
        public event EventHandler<Manipulation2DDeltaEventArgs> Delta;
        public event EventHandler<Manipulation2DCompletedEventArgs> Completed;

        /// <summary>
        /// Takes the manipulators' current positions (the last one given for each id) at the
        /// timestamp (in ticks); an empty set completes the manipulation.
        /// </summary>
        public void ProcessManipulators(long timestamp, IEnumerable<Manipulator2D> manipulators)
        {
            Dictionary<int, Manipulator2D> current = new Dictionary<int, Manipulator2D>();
            if (manipulators != null)
                foreach (Manipulator2D manipulator in manipulators)
                    current[manipulator.Id] = manipulator;
            if (current.Count == 0)
            {
                CompleteManipulation(timestamp);
                return;
            }

            float x = 0, y = 0;
            foreach (Manipulator2D manipulator in current.Values)
            {
                x += manipulator.X;
                y += manipulator.Y;
            }
            x /= current.Count;
            y /= current.Count;
            float radius = 0, angle = 0;
            foreach (Manipulator2D manipulator in current.Values)
                radius += (float)Math.Sqrt((manipulator.X - x) * (manipulator.X - x) + (manipulator.Y - y) * (manipulator.Y - y));
            radius = Math.Max(radius / current.Count, MinimumScaleRotateRadius);
            if (current.Count > 1)
            {
                Manipulator2D first = new List<Manipulator2D>(current.Values)[0];
                angle = (float)Math.Atan2(first.Y - y, first.X - x);
            }

            if (_state == null)
            {
                _state = new ManipulationState { OriginX = x, OriginY = y, StartX = x, StartY = y, Radius = radius, Angle = angle, Timestamp = timestamp };
                if (Started != null)
                    Started(this, new Manipulation2DStartedEventArgs(x, y));
                return;
            }

            bool multi = current.Count > 1;
            float dx = (SupportedManipulations & Manipulations2D.TranslateX) != 0 ? x - _state.OriginX : 0;
            float dy = (SupportedManipulations & Manipulations2D.TranslateY) != 0 ? y - _state.OriginY : 0;
            float scale = multi && (SupportedManipulations & Manipulations2D.Scale) != 0 ? radius / _state.Radius : 1;
            float expansion = multi && (SupportedManipulations & Manipulations2D.Scale) != 0 ? radius - _state.Radius : 0;
            float rotation = multi && (SupportedManipulations & Manipulations2D.Rotate) != 0 ? angle - _state.Angle : 0;
            float elapsed = Math.Max((timestamp - _state.Timestamp) / (float)TimeSpan.TicksPerMillisecond, 1f);

            _state.Velocities = new ManipulationVelocities2D(dx / elapsed, dy / elapsed, rotation / elapsed, expansion / elapsed);
            _state.OriginX = x;
            _state.OriginY = y;
            _state.Radius = radius;
            _state.Angle = angle;
            _state.Timestamp = timestamp;
            _state.TotalX += dx;
            _state.TotalY += dy;
            _state.TotalRotation += rotation;
            _state.TotalScale *= scale;
            _state.TotalExpansion += expansion;
            if (Delta != null)
                Delta(this, new Manipulation2DDeltaEventArgs(x, y, _state.Velocities,
                    new ManipulationDelta2D(dx, dy, rotation, scale), _state.Total));
        }

        public void CompleteManipulation(long timestamp)
        {
            ManipulationState state = _state;
            if (state == null)
                return;
            _state = null;
            if (Completed != null)
                Completed(this, new Manipulation2DCompletedEventArgs(state.OriginX, state.OriginY, state.Velocities));
        }
    }

    /// <summary>
    /// This stub has no DesiredDisplacement, which the library's behaviour offers. Here only the
    /// deceleration slows the motion, and while it is left at NaN or is not positive, Velocity
    /// gives 0, so the axes do not move at all.
    /// </summary>
    public class InertiaTranslationBehavior2D
    {
        public InertiaTranslationBehavior2D()
        {
            DesiredDeceleration = float.NaN;
        }

        public float DesiredDeceleration { get; set; }

        public float InitialVelocityX { get; set; }

        public float InitialVelocityY { get; set; }
    }

    public class InertiaRotationBehavior2D
    {
        public InertiaRotationBehavior2D()
        {
            DesiredDeceleration = float.NaN;
        }

        public float DesiredDeceleration { get; set; }

        public float InitialVelocity { get; set; }
    }

    /// <summary>
    /// This stub has no DesiredExpansion, which the library's behaviour offers. Only InitialRadius
    /// and InitialVelocityX are read here; InitialVelocityY is never used.
    /// </summary>
    public class InertiaExpansionBehavior2D
    {
        public InertiaExpansionBehavior2D()
        {
            DesiredDeceleration = float.NaN;
        }

        public float DesiredDeceleration { get; set; }

        public float InitialRadius { get; set; }

        public float InitialVelocityX { get; set; }

        public float InitialVelocityY { get; set; }
    }

    /// <summary>
    /// Moves on from the initial velocities, each slowed down at its desired deceleration (units
    /// per square millisecond), until all have stopped.
    /// </summary>
    public class InertiaProcessor2D
    {
        ManipulationState _state;
        float _elapsed;

        public InertiaProcessor2D()
        {
            TranslationBehavior = new InertiaTranslationBehavior2D();
            RotationBehavior = new InertiaRotationBehavior2D();
            ExpansionBehavior = new InertiaExpansionBehavior2D();
        }

        public InertiaTranslationBehavior2D TranslationBehavior { get; set; }

        public InertiaRotationBehavior2D RotationBehavior { get; set; }

        public InertiaExpansionBehavior2D ExpansionBehavior { get; set; }

        public float InitialOriginX { get; set; }

        public float InitialOriginY { get; set; }

        public bool IsRunning
        {
            get { return _state != null; }
        }

        public event EventHandler<Manipulation2DDeltaEventArgs> Delta;
        public event EventHandler<Manipulation2DCompletedEventArgs> Completed;

        /// <summary>Moves on to the timestamp (in ticks); false once everything has stopped.</summary>
        public bool Process(long timestamp)
        {
            if (_state == null)
            {
                _state = new ManipulationState { OriginX = InitialOriginX, OriginY = InitialOriginY, Timestamp = timestamp };
                _elapsed = 0;
                return true;
            }

            float from = _elapsed;
            _elapsed += Math.Max((timestamp - _state.Timestamp) / (float)TimeSpan.TicksPerMillisecond, 0f);
            _state.Timestamp = timestamp;
            float dx = Distance(TranslationBehavior.InitialVelocityX, TranslationBehavior.DesiredDeceleration, from, _elapsed);
            float dy = Distance(TranslationBehavior.InitialVelocityY, TranslationBehavior.DesiredDeceleration, from, _elapsed);
            float rotation = Distance(RotationBehavior.InitialVelocity, RotationBehavior.DesiredDeceleration, from, _elapsed);
            float expansion = Distance(ExpansionBehavior.InitialVelocityX, ExpansionBehavior.DesiredDeceleration, from, _elapsed);
            float radius = Math.Max(ExpansionBehavior.InitialRadius + _state.TotalExpansion, 1f);
            float scale = (radius + expansion) / radius;

            _state.OriginX += dx;
            _state.OriginY += dy;
            _state.TotalX += dx;
            _state.TotalY += dy;
            _state.TotalRotation += rotation;
            _state.TotalScale *= scale;
            _state.TotalExpansion += expansion;
            _state.Velocities = new ManipulationVelocities2D(
                Velocity(TranslationBehavior.InitialVelocityX, TranslationBehavior.DesiredDeceleration, _elapsed),
                Velocity(TranslationBehavior.InitialVelocityY, TranslationBehavior.DesiredDeceleration, _elapsed),
                Velocity(RotationBehavior.InitialVelocity, RotationBehavior.DesiredDeceleration, _elapsed),
                Velocity(ExpansionBehavior.InitialVelocityX, ExpansionBehavior.DesiredDeceleration, _elapsed));
            if (Delta != null)
                Delta(this, new Manipulation2DDeltaEventArgs(_state.OriginX, _state.OriginY, _state.Velocities,
                    new ManipulationDelta2D(dx, dy, rotation, scale), _state.Total));

            bool moving = _state.Velocities.LinearVelocityX != 0 || _state.Velocities.LinearVelocityY != 0
                || _state.Velocities.AngularVelocity != 0 || _state.Velocities.ExpansionVelocityX != 0;
            if (!moving)
                Complete(timestamp);
            return moving;
        }

        public void Complete(long timestamp)
        {
            ManipulationState state = _state;
            if (state == null)
                return;
            _state = null;
            if (Completed != null)
                Completed(this, new Manipulation2DCompletedEventArgs(state.OriginX, state.OriginY, ManipulationVelocities2D.Zero));
        }

        /// <summary>The speed at a time: the initial one, slowed down towards 0 and no further.</summary>
        static float Velocity(float initial, float deceleration, float time)
        {
            if (float.IsNaN(deceleration) || deceleration <= 0)
                return 0;
            float slowed = Math.Max(Math.Abs(initial) - deceleration * time, 0f);
            return Math.Sign(initial) * slowed;
        }

        /// <summary>The way gone between two times (the area under the speed).</summary>
        static float Distance(float initial, float deceleration, float from, float to)
        {
            return (Velocity(initial, deceleration, from) + Velocity(initial, deceleration, to)) / 2 * (to - from);
        }
    }
}
