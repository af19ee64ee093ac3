using System.Configuration;

namespace Drarinia.Client.Service.Properties
{
    /// <summary>
    /// The settings of this part, in the applicationSettings section of the program's config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The translation server's address as the client shows it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string ServerAddress => (string)this["ServerAddress"];
    }
}
