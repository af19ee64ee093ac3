using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TortaTec.Common
{
    /// <summary>
    /// The base of the picker's models: change notification and the cancel flag of a search.
    /// </summary>
    public class ViewModelBase : Drarinia.Client.Common.ViewModel.ViewModelBase
    {
        protected void Raise(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }

    public class RelayCommand : Drarinia.Client.Common.ViewModel.RelayCommand
    {
        public RelayCommand(Action execute) : base(execute)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }

        public RelayCommand(Action<object> execute) : base(execute)
        {
        }
    }

    public static class AsyncExtessions
    {
        /// <summary>
        /// Runs the request with the busy overlay; the callbacks run on the UI thread.
        /// </summary>
        public static void ExecuteRequest<T>(ViewModelBase viewModel, IObservable<T> requestObservable, Action<T> onSuccess, Action<Exception> onError)
        {
            Drarinia.Client.Common.AsyncExtessions.ExecuteRequest(viewModel, requestObservable, onSuccess, onError);
        }
    }

    /// <summary>
    /// The icon of a path: the folder or disk image for folders and drives, the system's icon
    /// for a file. File icons are kept per extension until ClearInstanceCache.
    /// </summary>
    public class FileToIconConverter : IValueConverter
    {
        private static readonly Dictionary<string, ImageSource> Cache = new Dictionary<string, ImageSource>();

        public void ClearInstanceCache()
        {
            lock (Cache)
                Cache.Clear();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrEmpty(path))
                return new BitmapImage(new Uri(ImagePathHelper.ComputerIconPath, UriKind.RelativeOrAbsolute));
            if (Directory.Exists(path))
                return new BitmapImage(new Uri(Path.GetPathRoot(path) == path ? ImagePathHelper.DiskIconPath : ImagePathHelper.FolderIconPath, UriKind.RelativeOrAbsolute));
            string extension = Path.GetExtension(path).ToLowerInvariant();
            lock (Cache)
            {
                if (!Cache.TryGetValue(extension, out var icon))
                {
                    using (var shellIcon = System.Drawing.Icon.ExtractAssociatedIcon(path))
                        icon = Imaging.CreateBitmapSourceFromHIcon(shellIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    Cache[extension] = icon;
                }
                return icon;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
