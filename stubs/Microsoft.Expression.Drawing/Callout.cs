// Stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served by any registry): the
// speech-bubble content control.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Expression.Controls
{
    /// <summary>
    /// A content control drawn as a speech bubble (Themes/Generic.xaml): a rounded box with the
    /// content and a tail below its left side, in the control's Background and BorderBrush.
    /// </summary>
    public class Callout : ContentControl
    {
        static Callout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Callout), new FrameworkPropertyMetadata(typeof(Callout)));
        }
    }
}
