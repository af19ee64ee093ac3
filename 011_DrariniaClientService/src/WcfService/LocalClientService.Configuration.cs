using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Helper;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Service.WcfService
{
    /// <summary>
    /// The user's configuration, themes and pages, kept in the tables "UserConfigurations" (user
    /// name → UserConfiguration) and "ThemeColors" (user name → the themes of each edition).
    /// </summary>
    public partial class LocalClientService : ViewModelBase
    {
        /// <summary>
        /// The updater beside the client, run with an installer and its version.
        /// </summary>
        private readonly string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update For TELBEZO.exe");

        private static void AddToThemeColors(string themeName, List<string> colorNames, Dictionary<string, List<string>> themeColors)
        {
            themeColors[themeName] = colorNames;
        }

        /// <summary>
        /// Every theme with its colours. The first theme, and in each theme the colour named after
        /// the edition, start out checked.
        /// </summary>
        public List<StyleToColor> GetThemes()
        {
            return ThemeColors.Select((theme, index) => new StyleToColor
            {
                StyleName = theme.Key,
                IsChecked = index == 0,
                ColorNames = theme.Value.Select(color => new PaletteModel { Name = color, IsChecked = color == CacheService.Current.DomainType.ToString() }).ToList()
            }).ToList();
        }

        /// <summary>
        /// The user's themes of the edition, as last saved, else the starting ones.
        /// </summary>
        public List<StyleToColorVModel> GetCurrentThemeColors(string userName, DomainType domainType)
        {
            var stored = STSHelper.FindRecord<string, Dictionary<DomainType, List<StyleToColor>>>("ThemeColors", (user, themes) => user == userName);
            var list = stored != null && stored.TryGetValue(domainType, out var saved) ? saved : GetThemes();
            return list.Select(theme => theme.MapEntityToVModel()).ToList();
        }

        public void SetThemeColors(string userName, DomainType domainType, List<StyleToColor> themes)
        {
            var stored = STSHelper.FindRecord<string, Dictionary<DomainType, List<StyleToColor>>>("ThemeColors", (user, record) => user == userName) ?? new Dictionary<DomainType, List<StyleToColor>>();
            stored[domainType] = themes;
            STSHelper.SetRow("ThemeColors", userName, stored);
        }

        /// <summary>
        /// The checked theme of the user's edition.
        /// </summary>
        public string GetCurrentThemeName(string userName, DomainType domainType)
        {
            return GetCurrentThemeColors(userName, domainType).FirstOrDefault(theme => theme.IsChecked)?.StyleName;
        }

        /// <summary>
        /// The given colours followed by the user's own colours of the current theme; the current
        /// colour is checked.
        /// </summary>
        public Task<List<PaletteModelVModel>> GetCustomColorNames(string userName, List<PaletteModelVModel> builtIns)
        {
            return Task.Run(() => builtIns.Concat((GetCustomColorNamesToString(userName, CacheService.Current.ThemeName) ?? new List<string>())
                .Select(name => new PaletteModelVModel { Name = name, IsCustom = true, IsChecked = name == CacheService.Current.ColorName })).ToList());
        }

        public UserConfigurationVModel GetUserConfiguration(Func<string, UserConfiguration, bool> predicate)
        {
            return STSHelper.FindRecord("UserConfigurations", predicate)?.MapEntityToVModel();
        }

        public List<UserConfigurationVModel> GetAllUserConfigurations()
        {
            return STSHelper.FindAllRecord<string, UserConfiguration>("UserConfigurations").Select(config => config.MapEntityToVModel()).ToList();
        }

        public void SetUserConfiguration(string userName, UserConfiguration configuration)
        {
            STSHelper.SetRow("UserConfigurations", userName, configuration);
        }

        /// <summary>
        /// Puts the settings that have no field of their own (the word adorner) into the
        /// configuration's ExtendInfo, and saves it when save is set.
        /// </summary>
        public void SaveExtend(UserConfiguration configuration, bool save)
        {
            configuration.ExtendInfo = JsonHelper.SerializeObject(new { CacheService.Current.ShowAdorner });
            if (save)
                SetUserConfiguration(configuration.UserName, configuration);
        }

        /// <summary>
        /// Shows the user's picture, or the plain colour, behind the windows.
        /// </summary>
        public void EnableIsImage(bool isImage)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                dynamic pallette = Application.Current.Resources.MergedDictionaries[0]["paletteManager"];
                pallette.IsImage = isImage;
            });
        }

        /// <summary>
        /// Animations run to their end at once when isZero is set.
        /// </summary>
        public void ChangeTimeSpan(bool isZero)
        {
            CacheService.Current.IsZero = isZero;
        }

        /// <summary>
        /// Makes the theme current and keeps it in the user's configuration.
        /// </summary>
        public void ChangeTheme(string themeName)
        {
            CacheService.Current.ThemeName = themeName;
            var configuration = STSHelper.FindRecord<string, UserConfiguration>("UserConfigurations", (user, config) => user == CacheService.Current.User?.UserName);
            if (configuration == null)
                return;
            configuration.ThemeName = themeName;
            SetUserConfiguration(configuration.UserName, configuration);
        }

        /// <summary>
        /// Opens the chat room of the chat web app the program is set to.
        /// </summary>
        public void HandleChatAddress()
        {
            CreateChatUrl(ConfigurationManager.AppSettings["ChatAddress"]);
        }

        /// <summary>
        /// The user's pass to the member site. The translation service hands out none, so only the
        /// user name is known.
        /// </summary>
        public LZString LoginMember()
        {
            return new LZString { UserName = CacheService.Current.User?.UserName };
        }

        /// <summary>
        /// Opens the member site, at the back-end's address, with the given query.
        /// </summary>
        public Task LoginMemberAsync(string url)
        {
            return Task.Run(() => ProcessHelper.RunInDesktop(ConfigurationManager.AppSettings["newApiUrl"] + url));
        }

        public void ShowLoginMemberPage()
        {
            ProcessHelper.RunInDesktop(ConfigurationManager.AppSettings["newApiUrl"]);
        }

        /// <summary>
        /// Opens the folder the translations are written to.
        /// </summary>
        public void ShowClientPath()
        {
            ProcessHelper.RunInDesktop(GetUserConfiguration((user, config) => user == CacheService.Current.User.UserName).TranslateFilePath);
        }

        /// <summary>
        /// Opens the back-end's site, where the user guide is.
        /// </summary>
        public void ShowUserGuide()
        {
            ProcessHelper.RunInDesktop(ConfigurationManager.AppSettings["newApiUrl"]);
        }

        /// <summary>
        /// The local store has no connection to keep alive.
        /// </summary>
        public Task HeartbeatAsync()
        {
            return Task.CompletedTask;
        }
    }
}
