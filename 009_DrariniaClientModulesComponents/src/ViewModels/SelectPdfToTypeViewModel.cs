/*
 * Lets the user pick a target Office format for a PDF conversion in a Prism interaction dialog.
 * The constructor fills FileTypes with fixed Word, Excel and PPT entries, clears the current
 * choice and builds the commands. OKCommand takes the chosen entry from its command parameter,
 * stores it as the notification's callback item and closes the dialog, while CancelCommand closes
 * it unconfirmed.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.Model;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.ObjectModel;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class SelectPdfToTypeViewModel : ViewModelBase, IInteractionRequestAware
    {
        private ICallBackNotification _notification;

        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get { return _notification; }
            set
            {
                // A hard cast: a notification lacking ICallBackNotification throws here, and both
                // commands dereference _notification, so it must be assigned first.
                SetProperty(ref _notification, (ICallBackNotification)value);
            }
        }

        private KeyValueModel<int, FileTypeV2Model> _fileType;
        public KeyValueModel<int, FileTypeV2Model> FileType
        {
            get { return _fileType; }
            set
            {
                _fileType = value;
                RaisePropertyChanged("FileType");
            }
        }

        private ObservableCollection<KeyValueModel<int, FileTypeV2Model>> _fileTypes;
        public ObservableCollection<KeyValueModel<int, FileTypeV2Model>> FileTypes { get { return _fileTypes; } set { _fileTypes = value; RaisePropertyChanged("FileTypes"); } }
        private bool _IsImage;

        public bool IsImage
        {
            get { return _IsImage; }
            set { _IsImage = value; RaisePropertyChanged("IsImage"); }
        }

        public SelectPdfToTypeViewModel()
        {
            this.Title = "选择需要转换的类型";
            HandleItems();
            FileType = null;
            OKCommand = new RelayCommand((obj) =>
            {
                // The as-cast yields null for a missing or differently typed parameter, so the
                // caller can receive a confirmed result whose CallBackItem is null.
                FileType = obj as KeyValueModel<int, FileTypeV2Model>;
                _notification.Confirmed = true;
                _notification.CallBackItem = FileType;
                FinishInteraction?.Invoke();
            }, (obj) =>
           {
               return true;
           }
            );

            CancelCommand = new RelayCommand(new Action(() =>
            {
                // CallBackItem is left untouched here; only Confirmed tells the caller the dialog
                // was cancelled.
                _notification.Confirmed = false;
                FinishInteraction?.Invoke();
            })
            );
        }

        private void HandleItems()
        {
            // All three entries use key 0, so the key cannot tell them apart; the inner model's
            // FileType does, and only Word starts with IsChecked set.
            this.FileTypes = new ObservableCollection<KeyValueModel<int, FileTypeV2Model>>()
            {
                 new KeyValueModel<int, FileTypeV2Model>( 0, new FileTypeV2Model() { FileType = Drarinia.Core.Model.FileType.Word, IsChecked = true,ImagePath="/Drarinia.Client.Common;component/Images/Common/WordE.png" }),
                         new KeyValueModel<int, FileTypeV2Model>(0, new FileTypeV2Model() { FileType = Drarinia.Core.Model.FileType.Excel ,ImagePath="/Drarinia.Client.Common;component/Images/Common/ExcelE.png"}),

                          new KeyValueModel<int, FileTypeV2Model>(0, new FileTypeV2Model() { FileType = Drarinia.Core.Model.FileType.PPT,ImagePath="/Drarinia.Client.Common;component/Images/Common/PPTE.png" }),

            };
        }
    }
}
