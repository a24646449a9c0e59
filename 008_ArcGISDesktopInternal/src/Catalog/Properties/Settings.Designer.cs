namespace ArcGIS.Desktop.Internal.Catalog.Properties {
    
    
    /// <summary>
    ///   The catalog's user settings, kept between sessions: the last database connection made
    ///   (platform, instance or host, authentication, database, user, key) and the last folder browsed to.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionPlatform {
            get {
                return ((string)(this["DBConnectionPlatform"]));
            }
            set {
                this["DBConnectionPlatform"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionInstance {
            get {
                return ((string)(this["DBConnectionInstance"]));
            }
            set {
                this["DBConnectionInstance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionOSA {
            get {
                return ((string)(this["DBConnectionOSA"]));
            }
            set {
                this["DBConnectionOSA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionDatabase {
            get {
                return ((string)(this["DBConnectionDatabase"]));
            }
            set {
                this["DBConnectionDatabase"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionUser {
            get {
                return ((string)(this["DBConnectionUser"]));
            }
            set {
                this["DBConnectionUser"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HostURL {
            get {
                return ((string)(this["HostURL"]));
            }
            set {
                this["HostURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string APIKey {
            get {
                return ((string)(this["APIKey"]));
            }
            set {
                this["APIKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderConnectionBrowserLocation {
            get {
                return ((string)(this["FolderConnectionBrowserLocation"]));
            }
            set {
                this["FolderConnectionBrowserLocation"] = value;
            }
        }
    }
}
