// Stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served by any registry): the box
// its shapes draw their geometry in.
using System;
using System.Windows;
using System.Windows.Shapes;

namespace Microsoft.Expression.Shapes
{
    internal static class ShapeBox
    {
        /// <summary>
        /// The shape's Width and Height where set, else the size it was last arranged at, less
        /// half the stroke on each side so that the stroked geometry stays inside.
        /// </summary>
        public static Rect Get(Shape shape, Size arrangedSize)
        {
            var width = double.IsNaN(shape.Width) ? arrangedSize.Width : shape.Width;
            var height = double.IsNaN(shape.Height) ? arrangedSize.Height : shape.Height;
            var inset = shape.Stroke == null || double.IsNaN(shape.StrokeThickness) ? 0 : Math.Abs(shape.StrokeThickness) / 2;
            return new Rect(inset, inset, Math.Max(width - 2 * inset, 0), Math.Max(height - 2 * inset, 0));
        }

        /// <summary>
        /// The point at the given angle (degrees, 0 = up, clockwise) on the ellipse of the given
        /// radii around the centre.
        /// </summary>
        public static Point OnEllipse(Point centre, double radiusX, double radiusY, double angle)
        {
            var radians = angle * Math.PI / 180;
            return new Point(centre.X + radiusX * Math.Sin(radians), centre.Y - radiusY * Math.Cos(radians));
        }
    }
}
