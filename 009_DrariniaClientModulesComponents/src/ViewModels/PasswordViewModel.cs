/*
 * Runs a change-password dialog hosted through a Prism interaction request. The three password
 * properties re-validate one another on every edit. OKCommand is enabled only while IsValid is
 * false; when run, it checks the old and new values, awaits the proxy's change-password call,
 * marks the notification confirmed and closes. The ModifyPasswordLoaded message, subscribed in
 * LoadedAction, clears all fields and resets IsValid. CancelCommand closes with the notification
 * unconfirmed and its callback items cleared.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.Validation;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Input;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class PasswordViewModel : ViewModelBase, IInteractionRequestAware
    {
        Drarinia.Client.Service.LocalService.LocalService LocalService = new Drarinia.Client.Service.LocalService.LocalService();
        private ICallBackNotification _notification;
        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand CheckCapsLockCommand { get; set; }
        public Action FinishInteraction { get; set; }

        /// <summary>
        /// The setter performs a hard cast, so a notification that does not implement
        /// ICallBackNotification throws InvalidCastException; both commands write to _notification,
        /// so it must be assigned before OK or Cancel runs.
        /// </summary>
        public INotification Notification
        {
            get { return _notification; }
            set
            {
                _notification = (ICallBackNotification)value;
                RaisePropertyChanged("Notification");
            }
        }
        private string _oldPass = "";
        private string _newPass = "";
        private string _ensureNewPass = "";
        bool _OpenCapsLock;
        public PasswordViewModel()
        {
            InitCommand();
        }

        private void InitCommand()
        {
            // Reads the live toggle state of Caps Lock through WPF's Keyboard class, so the view
            // can warn while a password is being typed.
            CheckCapsLockCommand = new RelayCommand(new Action(() =>
           {
               OpenCapsLock = Keyboard.IsKeyToggled(Key.CapsLock);
           }));

            OKCommand = new RelayCommand(new Action(async () =>
            {
                // TrimEnd strips only trailing spaces, so "   " counts as empty while " a" passes;
                // the confirmation field is not checked here at all.
                if (string.IsNullOrEmpty(OldPass.TrimEnd(' ')) || string.IsNullOrEmpty(NewPass.TrimEnd(' ')))
                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_InputPasswordForModify);
                    return;
                }
                await this.ExecuteRequestAsync(ClientManager.Proxy.ChangePasswordAsync(OldPass, NewPass), null, true, true);
                // Reached only after the awaited request returns; the dialog is closed before the
                // success message is shown.
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();
                MessageBase.Info(LanguageManager.Lang.StringMsg_ModifyPasswordSuccessed);

            }), () => { return !IsValid; });

            // Resets IsValid and clears the callback items so the caller reads the result as a
            // plain cancel.
            CancelCommand = new RelayCommand(new Action(() =>
            {
                IsValid = true;
                _notification.CallBackItems = null;
                _notification.Confirmed = false;
                FinishInteraction?.Invoke();
            })
            );
        }

        public override void LoadedAction()
        {
            base.LoadedAction();

            // Subscribes on each load; the chained assignment runs right to left, so OldPass is
            // cleared first, then NewPass, then EnsureNewPass, and each setter re-runs validation.
            MessageReceiver.MessageReceive(this, "ModifyPasswordLoaded", (Arg) =>
            {
                EnsureNewPass = NewPass = OldPass = "";

                IsValid = true;
            });
        }

        [CheckPassword(ValidateName = "OldPass")]
        public string OldPass
        {
            get { return _oldPass; }
            set
            {
                _oldPass = value;
                // Every password setter validates all three fields, so errors shown on the other
                // two fields are re-evaluated against this new value.
                ValidateProperty(value, "OldPass");
                ValidateProperty(EnsureNewPass, "EnsureNewPass");
                ValidateProperty(NewPass, "NewPass");
                RaisePropertyChanged("OldPass");
            }
        }

        [CheckPassword1(ValidateName = "NewPass")]
        public string NewPass
        {
            get { return _newPass; }
            set
            {
                _newPass = value;
                ValidateProperty(value, "NewPass");
                ValidateProperty(EnsureNewPass, "EnsureNewPass");
                ValidateProperty(OldPass, "OldPass");
                RaisePropertyChanged("NewPass");

            }
        }
        [CheckPassword2(ValidateName = "EnsureNewPass")]
        public string EnsureNewPass
        {
            get { return _ensureNewPass; }
            set
            {
                _ensureNewPass = value;
                ValidateProperty(value, "EnsureNewPass");
                ValidateProperty(NewPass, "NewPass");
                ValidateProperty(OldPass, "OldPass");
                RaisePropertyChanged("EnsureNewPass");
            }
        }


        public bool OpenCapsLock
        {
            get
            {
                return _OpenCapsLock;
            }

            set
            {
                _OpenCapsLock = value;
                RaisePropertyChanged("OpenCapsLock");
            }
        }
    }
}
