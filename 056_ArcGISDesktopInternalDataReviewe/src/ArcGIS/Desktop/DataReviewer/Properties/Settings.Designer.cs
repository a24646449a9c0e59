namespace ArcGIS.Desktop.DataReviewer.Properties {
    
    
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoApply {
            get {
                return ((bool)(this["AutoApply"]));
            }
            set {
                this["AutoApply"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::ArcGIS.Desktop.Internal.DataReviewer.Common.SerializableStringDictionary DisabledMessages {
            get {
                return ((global::ArcGIS.Desktop.Internal.DataReviewer.Common.SerializableStringDictionary)(this["DisabledMessages"]));
            }
            set {
                this["DisabledMessages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int RunRulesMode {
            get {
                return ((int)(this["RunRulesMode"]));
            }
            set {
                this["RunRulesMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int RunRulesType {
            get {
                return ((int)(this["RunRulesType"]));
            }
            set {
                this["RunRulesType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SymbolizationShowOutline {
            get {
                return ((bool)(this["SymbolizationShowOutline"]));
            }
            set {
                this["SymbolizationShowOutline"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double SymbolizationTransparency {
            get {
                return ((double)(this["SymbolizationTransparency"]));
            }
            set {
                this["SymbolizationTransparency"] = value;
            }
        }
    }
}
