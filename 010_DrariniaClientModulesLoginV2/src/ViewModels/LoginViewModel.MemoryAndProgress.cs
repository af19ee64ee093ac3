/*
 * Handles the login view model's memory-library prompts, exit confirmation, user-config saving,
 * double-language menu checks and cached domain version. It also handles translation status
 * messages (state, percent, file type, file name). These handlers copy incoming values into bound
 * properties and, for the version and file name, into the shared
 * StaticService.CacheService.Current. The file-name handler also enables or disables the
 * "openPath" entry in both Menus and MainMenus.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Drarinia.Client.Modules.Components;
using Drarinia.Client.Service;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Lib.Base;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;
using Timer = System.Timers.Timer;
using StaticService = Drarinia.Client.Service.StaticService;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
  public partial class LoginViewModel : ViewModelBase
  {
    #region
    private void CallNewMemory()
    {
      // When IsAddFirstMemory is false, the "AddMemory" prompt is raised and its callback ignores
      // the answer. Otherwise the "FirstMemory" prompt is raised.
      if (!IsAddFirstMemory)
      {
        CallFirstMemoryRequest.Raise(new CallBackNotification()
        {
          Title = LanguageManager.Lang.StringWindow_AddMemoryLib,
          MessageTag = "AddMemory"
        },
         r =>
         {
         });
      }
      else
      {
        CallFirstMemoryRequest.Raise(new CallBackNotification()
        {
          Title = LanguageManager.Lang.StringWindow_FirstMemoryLib,
          MessageTag = "FirstMemory"
        },
        r =>
        {
          // Declining the first-memory prompt ends the whole process with exit code -1, so login
          // cannot continue without one.
          if (!r.Confirmed)
          {
            Environment.Exit(-1);
            return;
          }
          else
          {

          }
        });
      }
    }


    public bool CanExitAction()
    {
      // The confirm callbacks set ret through the closure. When not translating, the method sends
      // "DisposeNotify" and returns true directly.
      var ret = true;
      if (IsTranslating)
      {
        MessageBase.Confirm(LanguageManager.Lang.StringMsg_ConfirmExitTELBEZOWhenTranslating,
          () =>
          {
            MessageBase.Notify("DisposeNotify", "");
            ret = true;
          },
          () =>
          {
            ret = false;
          }, true);
      }
      else
      {
        MessageBase.Notify("DisposeNotify", "");
        ret = true;
      }

      return ret;
    }

    public async Task UpdateUserConfig(UserConfig UserConfig)
    {
      // The two saves run one after the other: the per-user config is written first, then the
      // common config.
      await this.ExecuteRequestAsync(LocalClientService.UpdateUserConfig(UserConfig));
      await this.ExecuteRequestAsync(LocalClientService.SetCommonUserConfig(UserConfig));
    }

    private void HandleDoubleLangMenus(MenuInfoVModel doublelang)
    {
      // Every item is unchecked first so that only the entry matching the stored setting ends up
      // checked.
      doublelang.Items.ToList().ForEach(T => T.IsChecked = false);
      var closedl = doublelang.Items.FirstOrDefault(t => t.Tag.ToString() == "closedl");
      var beforedl = doublelang.Items.FirstOrDefault(t => t.Tag.ToString() == "beforedl");
      var afterdl = doublelang.Items.FirstOrDefault(t => t.Tag.ToString() == "afterdl");

      // Finds the configuration whose key equals the current cached user name.
      var userconfiguration = LocalClientService.GetUserConfiguration((Y, K) => Y == StaticService.CacheService.Current.User.UserName);

      if (userconfiguration.DoubleLang == DoubleLangEnum.Close)
      {
        closedl.IsChecked = true;
      }
      else if (userconfiguration.DoubleLang == DoubleLangEnum.BeforeSource)
      {
        beforedl.IsChecked = true;
      }
      else
      {
        afterdl.IsChecked = true;
      }
    }
    #endregion
    private void HandleUserDomainVersion()
    {
      // Reading .Result blocks the calling thread until the lookup task finishes.
      var guid = LocalClientService.GetUserDomainVersion(StaticService.CacheService.Current.User.UserName, StaticService.CacheService.Current.DomainType).Result;
      // An empty Guid leaves the cached DVersionID unchanged.
      if (guid != Guid.Empty)
      {
        StaticService.CacheService.Current.DVersionID = guid;
      }
    }

    private void OnTranslatingChanged(dynamic arg)
    {
      // The argument's string form is parsed, so "True" gives true and a non-boolean string
      // throws.
      IsTranslating = bool.Parse(arg.ToString());
    }

    private void OnTransFileTypeChanged(dynamic arg)
    {
      TransFileType = (TransFileType)arg;
      // Receiving any file type marks that a file is present.
      IsHasFile = true;
    }

    private void OnTranslatePercentChanged(dynamic arg)
    {
      TranslatePercent = arg.ToString();
    }

    private void OnTransFileNameChanged(dynamic arg)
    {
      // A null argument clears only the view property; the cached TransFileName keeps its previous
      // value.
      if (arg == null)
      {
        TransFileName = null;
      }
      else
      {
        TransFileName = arg.ToString();
        StaticService.CacheService.Current.TransFileName = TransFileName;
      }

      // The menu state follows the cached name. For example, after "a.docx" then null, "openPath"
      // stays enabled.
      if (string.IsNullOrEmpty(StaticService.CacheService.Current.TransFileName))
      {
        Menus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = true;
        MainMenus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = true;
      }
      else
      {
        Menus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = false;
        MainMenus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = false;
      }
    }
  }
}
