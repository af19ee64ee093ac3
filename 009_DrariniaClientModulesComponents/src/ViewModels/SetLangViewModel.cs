/*
 * Edits the user's list of language flags in a Prism interaction dialog. The SetLangLoaded message
 * triggers InitData, which loads all flags and the user's saved ones, marks the selected, source
 * and target languages, and rebuilds FlagLists. CheckedCommand keeps the selection from growing
 * past twelve by deselecting another flag, exempting the source and target flags. OKCommand saves
 * the selected flags through the local client service and closes only when the save reports
 * success.
 */
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.WcfService;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lib.Log;
using System.Windows;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class SetLangViewModel : ViewModelBase, IInteractionRequestAware
    {
        private ICallBackNotification _notification;

        public RelayCommand CheckedCommand { get; private set; }
        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get { return _notification; }
            set
            {
                SetProperty(ref _notification, (ICallBackNotification)value);
            }
        }
        private ObservableCollection<FlagInfoVModel> _FlagLists;
        public ObservableCollection<FlagInfoVModel> FlagLists { get { return _FlagLists; } set { _FlagLists = value; RaisePropertyChanged("FlagLists"); } }

        private LocalClientService LocalClientService = new LocalClientService();

        public SetLangViewModel()
        {
            OKCommand = new RelayCommand(new Action(async () =>
            {
                // Callback items are set before saving, so they remain on the notification even if
                // the save fails and the dialog stays open.
                var ret = FlagLists.Where(t => t.IsSelected).ToList();
                _notification.CallBackItems = ret;
                var save = await this.LocalClientService.SaveUserFlags(ret.ToList().Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList());
                // TrueAction and FalseAction branch on the save result: success confirms and
                // closes, while failure shows a message and leaves the dialog open for another
                // try.
                save.TrueAction(() =>
                {
                    _notification.Confirmed = true;
                    FinishInteraction?.Invoke();
                }).FalseAction(() =>
                 {
                     MessageBase.Info("Save Failed!");
                 });
            }),
          () =>
          {
              return true;
          }
            );

            CancelCommand = new RelayCommand(new Action(() =>
            {
                _notification.CallBackItems = null;
                _notification.Confirmed = false;
                FinishInteraction?.Invoke();
            })
            );

            // Subscribed once in the constructor; each SetLangLoaded message reloads every flag
            // from the local service and replaces FlagLists.
            MessageReceiver.MessageReceive(this, "SetLangLoaded", async (data) =>
            {
                await this.ExecuteRequestAsync(this.InitData(), () =>
                {
                }, true, true);
            }
         );

            InitCommand();
        }

        private void InitCommand()
        {
            CheckedCommand = new RelayCommand((obj) =>
            {
                var item = obj as FlagInfoVModel;
                item?.Action(() =>
                {
                    (!item.IsSourceLang && !item.IsTargetLang).TrueAction(() =>
                     {
                         (this.FlagLists.Count(t => t.IsSelected) > 12).TrueAction(() =>
                           {
                               // Trace: with 13 flags selected, including the clicked one, the
                               // last other selected flag that is neither source nor target is
                               // cleared, leaving 12, and the clicked flag stays selected. The
                               // below-12 check sits inside the over-12 branch, so it is evaluated
                               // only after a flag has been cleared.
                               var canremoveitem = FlagLists.LastOrDefault(t => t.IsSelected && !t.IsSourceLang && !t.IsTargetLang && t.LangCode != item.LangCode);
                               canremoveitem?.Action(() =>
                               {
                                   canremoveitem.IsSelected = false;
                                   if (!FlagLists.Any(t => t.IsSelected && t.LangCode == item.LangCode))
                                   {
                                       item.IsSelected = true;
                                   }
                               });

                               (this.FlagLists.Count(t => t.IsSelected) < 12).TrueAction(() =>
                               {
                                   item.IsSelected = true;
                               });

                           });
                     }).FalseAction(() =>
                         {
                         });

                });
            });
        }

        private async Task InitData()
        {
            var allLangs = await LocalClientService.GetAllFlags();
            var selectedFlags = await LocalClientService.GetUserFlags();

            var sourceLang = selectedFlags.FirstOrDefault(T => T.IsSourceLang);
            var targetLang = selectedFlags.FirstOrDefault(T => T.IsTargetLang);
            selectedFlags.ForEach(flag =>
            {
                // Each saved flag is matched to the full list by LangCode and marked selected
                // before the source and target are tagged.
                allLangs.FirstOrDefault(T => T.LangCode == flag.LangCode).IsSelected = true;
            });
            allLangs.FirstOrDefault(T => T.LangCode == sourceLang.LangCode).IsSourceLang = true;
            allLangs.FirstOrDefault(T => T.LangCode == targetLang.LangCode).IsTargetLang = true;
            // A new collection replaces the old one, so the view picks it up through the FlagLists
            // change notification; FlagInfo4Lang receives the marked entity list before each item
            // is mapped to a view model.
            this.FlagLists = new ObservableCollection<FlagInfoVModel>(LocalClientService.FlagInfo4Lang(allLangs).Select(t => FlagInfoMapper.MapEntityToVModel(t)));
        }

        /// <summary>
        /// Does not call the base implementation; loading is driven by the SetLangLoaded message
        /// instead.
        /// </summary>
        public override void LoadedAction()
        {

        }
    }
}
