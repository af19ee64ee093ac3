using System.Windows.Controls;

namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// The updater's progress bar.
    /// </summary>
    public class RocketProgressBar : ProgressBar
    {
    }
}
