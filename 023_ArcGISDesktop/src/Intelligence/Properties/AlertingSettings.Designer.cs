namespace ArcGIS.Desktop.Intelligence.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.3.0.0")]
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    internal sealed partial class AlertingSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static AlertingSettings defaultInstance = ((AlertingSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AlertingSettings())));
        
        public static AlertingSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ToastNotificationsEnabled {
            get {
                return ((bool)(this["ToastNotificationsEnabled"]));
            }
            set {
                this["ToastNotificationsEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowFieldAlias {
            get {
                return ((bool)(this["ShowFieldAlias"]));
            }
            set {
                this["ShowFieldAlias"] = value;
            }
        }
    }
}
