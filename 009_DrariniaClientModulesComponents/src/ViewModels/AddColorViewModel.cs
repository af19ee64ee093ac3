/*
 * Popup view model driven by Prism's interaction-request host through IInteractionRequestAware:
 * the host sets Notification and FinishInteraction, and the dialog closes when FinishInteraction
 * is invoked.
 */
using System;
using Drarinia.Client.Common;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.WcfService;
using Prism.Interactivity.InteractionRequest;
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.EntityModels;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Service;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.Model;
using Prism.Events;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class AddColorViewModel : ViewModelBase, IInteractionRequestAware
    {
        #region Property
        private ICallBackNotification _notification;
        #endregion

        #region Command
        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        #endregion


        public Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get { return _notification; }
            // The explicit cast makes any INotification that is not an ICallBackNotification throw
            // InvalidCastException; null passes through.
            set { SetProperty(ref _notification, (ICallBackNotification)value, "Notification"); }
        }

        public AddColorViewModel()
        {
        }
    }
}
