using System;
using System.Configuration;

namespace AppGlobals
{
    /// <summary>
    /// Reads the program's appSettings.
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// The value of key, or defaultValue where the key is missing. The file is read at each
        /// call, so a value that the config manager changed is seen at once on every runtime.
        /// </summary>
        public static string GetStringValueFromConfigFile(string key, string defaultValue)
        {
            KeyValueConfigurationElement setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
            return setting == null ? defaultValue : setting.Value;
        }
    }
}
