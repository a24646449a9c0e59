namespace ArcGIS.Desktop.Sharing.Properties {

    /// <summary>
    ///   The sharing part's user settings, kept between sessions: whether the web layer page stops warning about
    ///   new field types that older clients can't read.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HideNewFieldTypesWarning {
            get {
                return ((bool)(this["HideNewFieldTypesWarning"]));
            }
            set {
                this["HideNewFieldTypesWarning"] = value;
            }
        }
    }
}
