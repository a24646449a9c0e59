namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    
    
    /// <summary>
    ///   The user settings of layouts, presentations and reports, kept between sessions.
    /// </summary>
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastToolActive {
            get {
                return ((bool)(this["LastToolActive"]));
            }
            set {
                this["LastToolActive"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WarnAboutAssociatedExtentIndicators {
            get {
                return ((bool)(this["WarnAboutAssociatedExtentIndicators"]));
            }
            set {
                this["WarnAboutAssociatedExtentIndicators"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WarnAboutAssociatedSurrounds {
            get {
                return ((bool)(this["WarnAboutAssociatedSurrounds"]));
            }
            set {
                this["WarnAboutAssociatedSurrounds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ReportCustomTemplatePath {
            get {
                return ((string)(this["ReportCustomTemplatePath"]));
            }
            set {
                this["ReportCustomTemplatePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LayoutTrayButtonFilter {
            get {
                return ((string)(this["LayoutTrayButtonFilter"]));
            }
            set {
                this["LayoutTrayButtonFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public short SpeakerNoteFontSize {
            get {
                return ((short)(this["SpeakerNoteFontSize"]));
            }
            set {
                this["SpeakerNoteFontSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ReportPreviewPageNumber {
            get {
                return ((int)(this["ReportPreviewPageNumber"]));
            }
            set {
                this["ReportPreviewPageNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PresenterMode {
            get {
                return ((bool)(this["PresenterMode"]));
            }
            set {
                this["PresenterMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreloadAllMapPages {
            get {
                return ((bool)(this["PreloadAllMapPages"]));
            }
            set {
                this["PreloadAllMapPages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomAspectRatios {
            get {
                return ((string)(this["CustomAspectRatios"]));
            }
            set {
                this["CustomAspectRatios"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GuideColorXml {
            get {
                return ((string)(this["GuideColorXml"]));
            }
            set {
                this["GuideColorXml"] = value;
            }
        }
    }
}
