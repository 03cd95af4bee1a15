namespace ClickToGet.Properties
{
    /// <summary>
    /// User settings, saved per user by Save(). AutoDisplay: a copied part number pops the window up.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("True")]
        public bool AutoDisplay
        {
            get { return (bool)this["AutoDisplay"]; }
            set { this["AutoDisplay"] = value; }
        }
    }
}
