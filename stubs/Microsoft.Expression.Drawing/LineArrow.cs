// Stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served by any registry): the line
// arrow shape.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Expression.Shapes;

namespace Microsoft.Expression.Controls
{
    /// <summary>
    /// A line from the top left to the bottom right of the shape's box, with an open arrow head
    /// at the bottom right end. Stretch is Fill unless set.
    /// </summary>
    public class LineArrow : Shape
    {
        private Size _arrangedSize;

        static LineArrow()
        {
            StretchProperty.OverrideMetadata(typeof(LineArrow),
                new FrameworkPropertyMetadata(Stretch.Fill, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var box = ShapeBox.Get(this, _arrangedSize);
                var start = box.TopLeft;
                var end = box.BottomRight;
                var direction = end - start;
                var length = direction.Length;
                if (length <= 0)
                {
                    return Geometry.Empty;
                }
                direction /= length;
                var thickness = double.IsNaN(StrokeThickness) ? 0 : Math.Abs(StrokeThickness);
                var head = Math.Min(length / 4, 10 + 2 * thickness);
                var back = new Matrix();
                back.Rotate(30);
                var wing1 = end - head * back.Transform(direction);
                back.Rotate(-60);
                var wing2 = end - head * back.Transform(direction);
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    context.BeginFigure(start, false, false);
                    context.LineTo(end, true, true);
                    context.BeginFigure(wing1, false, false);
                    context.LineTo(end, true, true);
                    context.LineTo(wing2, true, true);
                }
                geometry.Freeze();
                return geometry;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _arrangedSize = finalSize;
            return base.ArrangeOverride(finalSize);
        }
    }
}
