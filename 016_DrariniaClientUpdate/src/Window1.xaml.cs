using System.Windows;

namespace Drarinia.Client.Update
{
    /// <summary>
    /// The update's progress in a window of its own.
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
