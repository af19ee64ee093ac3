// Stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served by any registry): the list
// box that the views use as a plain items host.
using System.Windows.Controls;

namespace Microsoft.Expression.Controls
{
    public class PathListBox : ListBox
    {
    }
}
