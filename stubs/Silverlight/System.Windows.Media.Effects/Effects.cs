// Stand-in for Silverlight's System.Windows.Media.Effects: the effects as plain values; nothing
// is drawn.
namespace System.Windows.Media.Effects
{
    public abstract class Effect : DependencyObject
    {
    }

    public sealed class DropShadowEffect : Effect
    {
        public DropShadowEffect()
        {
            BlurRadius = 5;
            Color = Colors.Black;
            Direction = 315;
            Opacity = 1;
            ShadowDepth = 5;
        }

        public double BlurRadius { get; set; }

        public Color Color { get; set; }

        public double Direction { get; set; }

        public double Opacity { get; set; }

        public double ShadowDepth { get; set; }
    }

    public sealed class BlurEffect : Effect
    {
        /// <summary>
        /// Radius starts at 0 in this stub; Silverlight's BlurEffect starts at 5.
        /// </summary>
        public double Radius { get; set; }
    }

    public abstract class ShaderEffect : Effect
    {
    }
}
