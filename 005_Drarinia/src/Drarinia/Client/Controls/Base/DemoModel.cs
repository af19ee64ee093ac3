/*
 * Holds the display state for a demo item: whether it is shown, its stacking order and an image
 * path. Every setter raises a change notification through ViewModelBase, even when the new value
 * equals the old one, so bound views refresh.
 */
using Drarinia.Client.Common.ViewModel;

namespace Drarinia.Client.Controls.Base
{
    public class DemoModel : ViewModelBase
    {
        private bool _isShow;
        public bool IsShow
        {
            get { return _isShow; }
            set
            {
                _isShow = value;
                RaisePropertyChanged(nameof(IsShow));
            }
        }
        private int _zindex;
        /// <summary>
        /// Any int is accepted here, with no range check.
        /// </summary>
        public int ZIndex
        {
            get { return _zindex; }
            set
            {
                _zindex = value;
                RaisePropertyChanged(nameof(ZIndex));
            }
        }
        private string _imagePath;
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                RaisePropertyChanged(nameof(ImagePath));
            }
        }
    }
}
