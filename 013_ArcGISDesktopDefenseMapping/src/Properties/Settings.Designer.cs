namespace ArcGIS.Desktop.DefenseMapping.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class PopulateAngleSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static PopulateAngleSettings defaultInstance = ((PopulateAngleSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PopulateAngleSettings())));
        
        public static PopulateAngleSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AOO,DOF,FEO")]
        public string AngleFields {
            get {
                return ((string)(this["AngleFields"]));
            }
            set {
                this["AngleFields"] = value;
            }
        }
    }
}

namespace ArcGIS.Desktop.DefenseMapping.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class GeoNameSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static GeoNameSettings defaultInstance = ((GeoNameSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GeoNameSettings())));
        
        public static GeoNameSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NFI,ZI005_NFI")]
        public string NFIFields {
            get {
                return ((string)(this["NFIFields"]));
            }
            set {
                this["NFIFields"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NAM,ZI005_FNA")]
        public string NameFields {
            get {
                return ((string)(this["NameFields"]));
            }
            set {
                this["NameFields"] = value;
            }
        }
    }
}

namespace ArcGIS.Desktop.DefenseMapping.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsManageabilityAttribute(global::System.Configuration.SettingsManageability.Roaming)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.1.0.0")]
    internal sealed partial class StructureSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static StructureSettings defaultInstance = ((StructureSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new StructureSettings())));
        
        public static StructureSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ARA,ARE,ARE_")]
        public string AreaFields {
            get {
                return ((string)(this["AreaFields"]));
            }
            set {
                this["AreaFields"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WID,WID_,WGP")]
        public string WidthFields {
            get {
                return ((string)(this["WidthFields"]));
            }
            set {
                this["WidthFields"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LEG,LEN,LEN_,LZN,LGN")]
        public string LengthFields {
            get {
                return ((string)(this["LengthFields"]));
            }
            set {
                this["LengthFields"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AOO,DOF,FEO")]
        public string AOOFields {
            get {
                return ((string)(this["AOOFields"]));
            }
            set {
                this["AOOFields"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NA")]
        public string SelectedPointEditingTemplateName {
            get {
                return ((string)(this["SelectedPointEditingTemplateName"]));
            }
            set {
                this["SelectedPointEditingTemplateName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SquareBuildings {
            get {
                return ((bool)(this["SquareBuildings"]));
            }
            set {
                this["SquareBuildings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NA")]
        public string SelectedLineEditingTemplateName {
            get {
                return ((string)(this["SelectedLineEditingTemplateName"]));
            }
            set {
                this["SelectedLineEditingTemplateName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("625")]
        public double PointAreaLessThan {
            get {
                return ((double)(this["PointAreaLessThan"]));
            }
            set {
                this["PointAreaLessThan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double LineAreaGreaterThan {
            get {
                return ((double)(this["LineAreaGreaterThan"]));
            }
            set {
                this["LineAreaGreaterThan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double LineAreaLessThan {
            get {
                return ((double)(this["LineAreaLessThan"]));
            }
            set {
                this["LineAreaLessThan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("625")]
        public double PolygonAreaGreaterThan {
            get {
                return ((double)(this["PolygonAreaGreaterThan"]));
            }
            set {
                this["PolygonAreaGreaterThan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AlwaysCreate {
            get {
                return ((bool)(this["AlwaysCreate"]));
            }
            set {
                this["AlwaysCreate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Meters")]
        public string UnitsOfMeasure {
            get {
                return ((string)(this["UnitsOfMeasure"]));
            }
            set {
                this["UnitsOfMeasure"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedPointTemplateLayerURI {
            get {
                return ((string)(this["SelectedPointTemplateLayerURI"]));
            }
            set {
                this["SelectedPointTemplateLayerURI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedLineTemplateLayerURI {
            get {
                return ((string)(this["SelectedLineTemplateLayerURI"]));
            }
            set {
                this["SelectedLineTemplateLayerURI"] = value;
            }
        }
    }
}
