using System.Windows.Controls;

namespace Drarinia.Client.Update
{
    /// <summary>
    /// The update's progress bar.
    /// </summary>
    public class ProgressBarEx : ProgressBar
    {
    }
}
