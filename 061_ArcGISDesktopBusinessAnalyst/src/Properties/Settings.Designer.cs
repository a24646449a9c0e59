namespace ArcGIS.Desktop.BusinessAnalyst.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.8.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get => defaultInstance;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string WindowsParameters {
            get {
                return ((string)(this["WindowsParameters"]));
            }
            set {
                this["WindowsParameters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public global::ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.DataSources DatasourceSettings {
            get {
                return ((global::ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.DataSources)(this["DatasourceSettings"]));
            }
            set {
                this["DatasourceSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public global::System.Collections.Specialized.StringCollection AdHocDatasets {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["AdHocDatasets"]));
            }
            set {
                this["AdHocDatasets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool FindRelatedVariables {
            get {
                return ((bool)(this["FindRelatedVariables"]));
            }
            set {
                this["FindRelatedVariables"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool FindRelatedPOI {
            get {
                return ((bool)(this["FindRelatedPOI"]));
            }
            set {
                this["FindRelatedPOI"] = value;
            }
        }
    }
}
