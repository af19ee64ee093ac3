/*
 * A decorator that fills its whole render area with Background, behind its single child; because
 * the property is registered with AffectsRender, changing Background only redraws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// A decorator that paints a background behind its one child.
    /// </summary>
    public class BorderEx : Decorator
    {
        public static readonly DependencyProperty BackgroundProperty =
            Panel.BackgroundProperty.AddOwner(typeof(BorderEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The null pen leaves no outline, and a null Background draws nothing.
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
        }
    }
}
