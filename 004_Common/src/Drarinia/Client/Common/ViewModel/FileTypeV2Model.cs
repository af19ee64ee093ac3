using Drarinia.Core.Model;

namespace Drarinia.Client.Common.ViewModel
{
    /// <summary>
    /// A target file type offered for a PDF or image translation, with its picture.
    /// </summary>
    public class FileTypeV2Model : ViewModelBase
    {
        private bool _isChecked;

        public FileType FileType { get; set; }

        public string ImagePath { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }
    }
}
