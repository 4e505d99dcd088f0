namespace pfFolderSize.Properties
{
    /// <summary>
    /// The user settings: the last statistics operation with its path, and the Recent Files
    /// list (paths separated by '|', newest first).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastStatisticsOperation
        {
            get { return ((string)(this["LastStatisticsOperation"])); }
            set { this["LastStatisticsOperation"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastRefreshPath
        {
            get { return ((string)(this["LastRefreshPath"])); }
            set { this["LastRefreshPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastFileOpenPath
        {
            get { return ((string)(this["LastFileOpenPath"])); }
            set { this["LastFileOpenPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MruList
        {
            get { return ((string)(this["MruList"])); }
            set { this["MruList"] = value; }
        }
    }
}
