/*
 * Drives a dialog where the user picks a domain and creates a memory library from it. The
 * constructor registers three message handlers. Each one reloads the domain list from the server
 * into DomainCBModels and then sends "AdjustAddMemoryUI", passing true only for
 * "FirstMemoryLoaded". OKCommand needs a selected domain with a name. It asks the server to add a
 * library for that domain's ID, broadcasts "UpdateMemoryLibs", runs Action, confirms the
 * notification and closes the interaction. The dialog host supplies Notification and
 * FinishInteraction through IInteractionRequestAware.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.MapModels;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.Model;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public class FirstMemoryViewModel : ViewModelBase, IInteractionRequestAware
    {
        private CallBackNotification _notification;
        public System.Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get => _notification;
            set
            {
                // The cast means the host must pass a CallBackNotification; any other
                // INotification type throws InvalidCastException here.
                SetProperty(ref _notification, (CallBackNotification)value);
            }
        }
        private System.Action _Action;
        public System.Action Action
        {
            get { return _Action; }
            set { _Action = value; RaisePropertyChanged("Action"); }
        }

        private System.Action _falseAction;
        public System.Action FalseAction
        {
            get { return _falseAction; }
            set { _falseAction = value; RaisePropertyChanged("FalseAction"); }
        }

        public RelayCommand OKCommand { get; private set; }
        /// <summary>
        /// Becomes true only after CreateMemoryLib finishes its request, and gates whether
        /// OKCommand invokes Action.
        /// </summary>
        public bool AddOK = false;

        public bool IsFirst = false;

        private MenuInfoVModel _domainCBModel;

        public MenuInfoVModel DomainCBModel
        {
            get { return _domainCBModel; }
            set { _domainCBModel = value; RaisePropertyChanged("DomainCBModel"); }
        }
        public bool FromOK;
        public FirstMemoryViewModel()
        {
            InitCommand();
            InitAggs();
        }
        public void InitAggs()
        {
            // Each handler awaits InitData before notifying, so the UI-adjust message always
            // arrives after the list has been rebuilt.
            MessageReceiver.MessageReceive(this, "AddMemoryLoaded", async (Arg) =>
            {
                await InitData();
                Drarinia.Client.Common.Base.MessageBase.NotifyObject("AdjustAddMemoryUI", false);
            });
            MessageReceiver.MessageReceive(this, "FirstMemoryLoaded", async (Arg) =>
            {
                await InitData();
                Drarinia.Client.Common.Base.MessageBase.NotifyObject("AdjustAddMemoryUI", true);
            });
            MessageReceiver.MessageReceive(this, "UpdateLangMenus", async (Arg) =>
            {
                await InitData();
                Drarinia.Client.Common.Base.MessageBase.NotifyObject("AdjustAddMemoryUI", false);
            });
        }
        private void InitCommand()
        {
            OKCommand = new RelayCommand(async () =>
            {
                // InitData resets DomainCBModel to a blank model whose Name is null. Pressing OK
                // right after a reload therefore shows the select-domain message and sets FromOK
                // instead of creating anything.
                var selectedModel = DomainCBModel;
                if (DomainCBModel == null||DomainCBModel.Name==null)
                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_SelectDefaultDomainType);
                    FromOK = true;
                    return;
                }
                await CreateMemoryLib(selectedModel);
                MessageBase.Notify("UpdateMemoryLibs", "");

                if (AddOK)
                {
                    Action?.Invoke();
                }
                // This relies on the host having set Notification before OK runs, because the
                // backing field is used directly.
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();

            }, () =>
            {
                return true;
            });
        }
        public async Task CreateMemoryLib(MenuInfoVModel model)
        {
            // The request result is ignored through an empty callback. The flags are set only once
            // the awaited call returns.
            await this.ExecuteRequestAsync(ClientManager.Proxy.AddMemoryLibAsync(model.ID), () => { });
            FromOK = AddOK = true;
        }
        public override void LoadedAction()
        {

            base.LoadedAction();
        }

        public async Task InitData()
        {
            // Clears the previous choice, so after every reload the user must pick a domain again
            // before OK proceeds.
            DomainCBModel = new MenuInfoVModel();
            var domains = await this.ExecuteRequestAsync(ClientManager.Proxy.GetDomainsAsync());
            List<MenuInfoVModel> models = new List<MenuInfoVModel>();
            // A domain with a non-empty Domains list becomes a parent entry with one child per
            // subdomain. A domain whose Domains is null becomes a leaf. A domain with an empty
            // list is left out entirely. For example, domains A (2 subdomains), B (null) and C (0
            // subdomains) yield A with two children, then B.
            domains.ForEach(domain =>
            {
                if (domain.Domains != null)
                {
                    if (domain.Domains.Count != 0)
                    {
                        models.Add(new MenuInfoVModel()
                        {
                            Name = domain.Content,
                            ID = domain.Id,
                            Items = new ObservableCollection<MenuInfoVModel>(domain.Domains.Select(d => new MenuInfoVModel()
                            {
                                Name = d.Content,
                                ID = d.Id,
                            }).ToList()),
                        }); ;
                    }
                }
                else
                {
                    models.Add(new MenuInfoVModel()
                    {
                        Name = domain.Content,
                        ID = domain.Id,

                    });
                }
            });
            DomainCBModels = new CBViewModel(models, "Menu");
            // Rebuilt on every load. When invoked, it broadcasts "DisposeNotify".
            FalseAction = new Action(() =>
            {
                Drarinia.Client.Common.Base.MessageBase.Notify("DisposeNotify", "");
            });
        }

        /// <summary>
        /// 下拉框的控件数据
        /// </summary>
        public CBViewModel DomainCBModels { get => _DomainCBModels; set { _DomainCBModels = value; RaisePropertyChanged("DomainCBModels"); } }

        private CBViewModel _DomainCBModels;
    }
}
