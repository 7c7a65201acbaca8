// Stand-in for the Blend SDK's drawing and effects parts: Microsoft.Expression.Controls.LineArrow,
// Microsoft.Expression.Shapes.Arc, Microsoft.Expression.Media.ArrowType and
// Microsoft.Expression.Media.Effects.ColorToneEffect, as plain values; nothing is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Microsoft.Expression.Media;

namespace Microsoft.Expression.Media
{
    public enum ArrowType
    {
        NoArrow,
        Arrow,
        OvalArrow,
        StealthArrow,
        OpenArrow
    }
}

namespace Microsoft.Expression.Controls
{
    public abstract class CompositeShape : Control
    {
        protected CompositeShape()
        {
            StrokeThickness = 1;
        }

        /// <summary>
        /// Fill, Stroke and the rest are plain properties here, where the Blend SDK has dependency
        /// properties, so no binding, style or animation can set them.
        /// </summary>
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }

        public Stretch Stretch { get; set; }
    }

    public sealed class LineArrow : CompositeShape
    {
        public LineArrow()
        {
            BendAmount = 0.5;
            ArrowSize = 10;
            EndArrow = ArrowType.Arrow;
        }

        public double BendAmount { get; set; }

        public double ArrowSize { get; set; }

        public ArrowType StartArrow { get; set; }

        public ArrowType EndArrow { get; set; }
    }
}

namespace Microsoft.Expression.Shapes
{
    public abstract class PrimitiveShape : Shape
    {
    }

    public sealed class Arc : PrimitiveShape
    {
        public Arc()
        {
            EndAngle = 90;
        }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }
    }
}

namespace Microsoft.Expression.Media.Effects
{
    public sealed class ColorToneEffect : ShaderEffect
    {
        public ColorToneEffect()
        {
            Desaturation = 0.5;
            ToneAmount = 0.5;
            LightColor = Color.FromArgb(255, 255, 229, 128);
            DarkColor = Color.FromArgb(255, 51, 128, 0);
        }

        public double Desaturation { get; set; }

        public double ToneAmount { get; set; }

        public Color LightColor { get; set; }

        public Color DarkColor { get; set; }
    }
}
