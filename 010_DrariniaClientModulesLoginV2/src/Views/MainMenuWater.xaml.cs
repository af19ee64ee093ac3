/*
 * Code-behind for a user control with a RunWater storyboard resource. HandleMenuOver pauses that
 * storyboard and HandleMenuLeave starts it. Both expect the resource to exist as a Storyboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// MainMenuWater.xaml 的交互逻辑
    /// </summary>
    public partial class MainMenuWater : UserControl
    {
        public MainMenuWater()
        {
            InitializeComponent();
        }
        public void HandleMenuOver()
        {
            var storyboard = this.Resources["RunWater"] as Storyboard;
            storyboard.Pause();
        }
        public void HandleMenuLeave()
        {
            var storyboard = this.Resources["RunWater"] as Storyboard;
            // Begin starts the storyboard from its beginning rather than resuming from the paused
            // point.
            storyboard.Begin();
        }
    }
}
