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
        /// The value of key, or defaultValue where the key is missing.
        /// </summary>
        public static string GetStringValueFromConfigFile(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value ?? defaultValue;
        }
    }
}
