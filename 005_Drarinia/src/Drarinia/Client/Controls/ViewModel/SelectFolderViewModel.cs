using Drarinia.Client.Common.ViewModel;
using System;
using System.Windows.Input;

namespace Drarinia.Client.Controls.ViewModel
{
    /// <summary>
    /// The folder dialog's answer: the folder chosen, or the desktop as the default.
    /// </summary>
    public class SelectFolderViewModel : CallBackViewModel
    {
        public SelectFolderViewModel()
        {
            SetToDefaultFolderCommand = new RelayCommand(() =>
            {
                FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                ((ICallBackNotification)Notification).Confirmed = true;
            });
        }

        public ICommand SetToDefaultFolderCommand { get; }

        public string FolderPath { get; set; }
    }
}
