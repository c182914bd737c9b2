namespace EVSATO.akkOmi
{
    /// <summary>
    /// User settings, kept per user and carried over to new versions by App.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApplicationVersion
        {
            get
            {
                return ((string)(this["ApplicationVersion"]));
            }
            set
            {
                this["ApplicationVersion"] = value;
            }
        }

        /// <summary>
        /// The folder the configuration is read from; a relative path is taken from the program's
        /// folder.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("config")]
        public string ServerPath
        {
            get
            {
                return ((string)(this["ServerPath"]));
            }
            set
            {
                this["ServerPath"] = value;
            }
        }
    }
}
