/*
 * View model for a find-and-replace dialog opened through a Prism interaction request. Replace and
 * replace-all copy the find and replace strings into the shared CacheService.Current, then
 * broadcast a named message through MessageBase.Notify, so the listener reads the strings from the
 * cache rather than from the message. Query-find only broadcasts its message. OK and Cancel set
 * Confirmed on the notification, then call FinishInteraction so the host can close the dialog.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.Service.StaticService;
using Prism.Interactivity.InteractionRequest;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    /// <summary>
    /// IInteractionRequestAware lets the hosting interaction assign Notification and
    /// FinishInteraction before the commands run.
    /// </summary>
    public class FindAndReplaceViewModel : ViewModelBase, IInteractionRequestAware
    {
        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        ICallBackNotification _notification;
        public System.Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get
            {
                return _notification;
            }
            set
            {
                // The cast means a notification that does not implement ICallBackNotification
                // throws an InvalidCastException here instead of being stored.
                SetProperty(ref _notification, (ICallBackNotification)value);
            }
        }

        LocalService LocalService = new LocalService();


        public FindAndReplaceViewModel()
        {
            InitCommand();
            InitData();
        }

        private void InitData()
        {
        }

        public RelayCommand QueryFindCommand { get; set; }
        public RelayCommand NextFindCommand { get; set; }
        public RelayCommand ReplaceCommand { get; set; }
        public RelayCommand ReplaceAllCommand { get; set; }

        private void InitCommand()
        {

            ReplaceCommand = new RelayCommand(() =>
            {
                // The cache is written before Notify so the handler of the message sees the
                // current strings.
                CacheService.Current.FindText = FindText;
                CacheService.Current.ReplaceText = ReplaceText;
                Common.Base.MessageBase.Notify("ReplaceVirtual", "");
            });
            ReplaceAllCommand = new RelayCommand(() =>
            {
                CacheService.Current.FindText = FindText;
                CacheService.Current.ReplaceText = ReplaceText;
                Common.Base.MessageBase.Notify("ReplaceAllVirtual", "");
            });
            QueryFindCommand = new RelayCommand(() =>
            {
                Common.Base.MessageBase.Notify("QueryFindVirtual", "");
            });
            NextFindCommand = new RelayCommand(() =>
            {
            });
            OKCommand = new RelayCommand(() =>
            {
                // OK and Cancel both dereference _notification, so Notification must be assigned
                // before either runs.
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();
            }
                , () => { return true; });
            CancelCommand = new RelayCommand(() =>
            {
                // Cancel clears CallBackItems so the caller gets no results back from a dismissed
                // dialog.
                _notification.CallBackItems = null;
                _notification.Confirmed = false;
                FinishInteraction?.Invoke();
            });
        }

        string _RelapceText;
        public string FindText
        {
            get { return _FindText; }
            set { _FindText = value; RaisePropertyChanged("FindText"); }
        }

        public string ReplaceText
        {
            get { return _RelapceText; }
            set { _RelapceText = value; RaisePropertyChanged("ReplaceText"); }
        }

        string _FindText = "";

        public override void LoadedAction()
        {
            base.LoadedAction();
            // Both values are cleared on every load, so text from an earlier opening does not
            // carry over. They become null, not the empty string _FindText starts with.
            FindText = ReplaceText = null;
        }
    }
}
