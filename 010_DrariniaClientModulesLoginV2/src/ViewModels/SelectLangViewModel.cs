/*
 * Backs a dialog that reports back through a callback notification. OK marks the notification
 * confirmed and ends the interaction. Cancel marks it unconfirmed, ends the interaction, then
 * shows a MessageBase.ConfirmSepical prompt whose action is empty.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.ViewModel;
using System;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public class SelectLangViewModel : CallBackViewModel
    {
		private string _test;

        public string Test
        {
            get { return _test; }
            set { _test = value; RaisePropertyChanged(nameof(Test)); }
        }

        public SelectLangViewModel()
        {
            Test = "adasdas$$";
            // FinishInteraction is invoked with a null check, so the Confirmed flag is still set
            // when nothing has attached to it.
            OKCommand = new RelayCommand(() =>
            {
                (Notification as ICallBackNotification).Confirmed = true;
                this.FinishInteraction?.Invoke();
            });
            CancelCommand = new RelayCommand(() =>
            {
                (Notification as ICallBackNotification).Confirmed = false;
                this.FinishInteraction?.Invoke();
                Common.Base.MessageBase.ConfirmSepical("ASDASD", new Action(() =>
                {
                }));
            });
        }
    }
}
