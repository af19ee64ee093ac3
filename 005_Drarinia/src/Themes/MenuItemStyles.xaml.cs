using Drarinia.Client.MapModels;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Controls.Themes
{
    /// <summary>
    /// The menu item style of the program's menus (MenuItemStyle), merged into the application's
    /// resources.
    /// </summary>
    public partial class MenuItemStyles : ResourceDictionary
    {
        public MenuItemStyles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A menu item with sub-items runs its command as its sub-menu opens, so the sub-items get
        /// their commands and checks.
        /// </summary>
        private void MenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == sender)
                ((sender as MenuItem).DataContext as MenuInfoVModel)?.ActionCommand?.Execute(null);
        }
    }
}
