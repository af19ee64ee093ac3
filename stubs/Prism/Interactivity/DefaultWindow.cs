// Stand-in for Prism (not served by any registry): the window PopupWindowAction shows its dialogs in.
using System.Windows;

namespace Prism.Interactivity.DefaultPopupWindows
{
    public class DefaultWindow : Window
    {
    }
}
