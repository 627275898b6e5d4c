namespace EnergyMonitoringApp
{
    /// <summary>
    /// Application settings of the user: the folder of the database file.
    /// </summary>
    internal sealed class Settings1 : System.Configuration.ApplicationSettingsBase
    {
        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue(".")]
        public string DatabasePath
        {
            get { return ((string)(this["DatabasePath"])); }
            set { this["DatabasePath"] = value; }
        }
    }
}
