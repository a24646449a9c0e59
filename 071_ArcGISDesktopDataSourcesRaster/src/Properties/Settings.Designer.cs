namespace ArcGIS.Desktop.DataSourcesRaster.Properties
{
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(((Settings)(new global::ArcGIS.Desktop.DataSourcesRaster.Properties.Settings()))))); public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Georef_ResidualForward {
            get {
                return ((bool)(this["Georef_ResidualForward"]));
            }
            set {
                this["Georef_ResidualForward"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Georef_ResidualInverse {
            get {
                return ((bool)(this["Georef_ResidualInverse"]));
            }
            set {
                this["Georef_ResidualInverse"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Georef_ResidualForwardInverse {
            get {
                return ((bool)(this["Georef_ResidualForwardInverse"]));
            }
            set {
                this["Georef_ResidualForwardInverse"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Georef_AutoComplete {
            get {
                return ((bool)(this["Georef_AutoComplete"]));
            }
            set {
                this["Georef_AutoComplete"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Georef_AutoAdjust {
            get {
                return ((bool)(this["Georef_AutoAdjust"]));
            }
            set {
                this["Georef_AutoAdjust"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Georef_FromPointSymbol {
            get {
                return ((string)(this["Georef_FromPointSymbol"]));
            }
            set {
                this["Georef_FromPointSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Georef_ToPointSymbol {
            get {
                return ((string)(this["Georef_ToPointSymbol"]));
            }
            set {
                this["Georef_ToPointSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Georef_LinkSymbol {
            get {
                return ((string)(this["Georef_LinkSymbol"]));
            }
            set {
                this["Georef_LinkSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_DistanceUnit {
            get {
                return ((int)(this["Mensuration_DistanceUnit"]));
            }
            set {
                this["Mensuration_DistanceUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_AngleUnit {
            get {
                return ((int)(this["Mensuration_AngleUnit"]));
            }
            set {
                this["Mensuration_AngleUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_AreaUnit {
            get {
                return ((int)(this["Mensuration_AreaUnit"]));
            }
            set {
                this["Mensuration_AreaUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("109")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_PointUnit {
            get {
                return ((int)(this["Mensuration_PointUnit"]));
            }
            set {
                this["Mensuration_PointUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_PointSymbol {
            get {
                return ((string)(this["Mensuration_PointSymbol"]));
            }
            set {
                this["Mensuration_PointSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_LineSymbol {
            get {
                return ((string)(this["Mensuration_LineSymbol"]));
            }
            set {
                this["Mensuration_LineSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_TextSymbol {
            get {
                return ((string)(this["Mensuration_TextSymbol"]));
            }
            set {
                this["Mensuration_TextSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_Elevation {
            get {
                return ((string)(this["Mensuration_Elevation"]));
            }
            set {
                this["Mensuration_Elevation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_PolygonSymbol {
            get {
                return ((string)(this["Mensuration_PolygonSymbol"]));
            }
            set {
                this["Mensuration_PolygonSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_Polygon {
            get {
                return ((string)(this["Mensuration_Polygon"]));
            }
            set {
                this["Mensuration_Polygon"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_ElevationDataConnection {
            get {
                return ((string)(this["Mensuration_ElevationDataConnection"]));
            }
            set {
                this["Mensuration_ElevationDataConnection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_LevelOfPrecision {
            get {
                return ((int)(this["Mensuration_LevelOfPrecision"]));
            }
            set {
                this["Mensuration_LevelOfPrecision"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool Mensuration_EnableHeightConstraints {
            get {
                return ((bool)(this["Mensuration_EnableHeightConstraints"]));
            }
            set {
                this["Mensuration_EnableHeightConstraints"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string Mensuration_VolumePolygonSymbol {
            get {
                return ((string)(this["Mensuration_VolumePolygonSymbol"]));
            }
            set {
                this["Mensuration_VolumePolygonSymbol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_VolumeUnit {
            get {
                return ((int)(this["Mensuration_VolumeUnit"]));
            }
            set {
                this["Mensuration_VolumeUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public int Mensuration_VolumeBaseSurfaceType {
            get {
                return ((int)(this["Mensuration_VolumeBaseSurfaceType"]));
            }
            set {
                this["Mensuration_VolumeBaseSurfaceType"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public double Mensuration_VolumeBaseConstantZ {
            get {
                return ((double)(this["Mensuration_VolumeBaseConstantZ"]));
            }
            set {
                this["Mensuration_VolumeBaseConstantZ"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_DefaultSchema {
            get {
                return ((string)(this["InspectionViewer_DefaultSchema"]));
            }
            set {
                this["InspectionViewer_DefaultSchema"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8000")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public uint InspectionViewer_ReportOverviewMapScale {
            get {
                return ((uint)(this["InspectionViewer_ReportOverviewMapScale"]));
            }
            set {
                this["InspectionViewer_ReportOverviewMapScale"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{\"angleAlignment\": \"Display\", \"haloSize\": 1, \"scaleX\": 1, \"symbolLayers\": [{\"anchorPoint\": {\"x\": 0, \"y\": -0.5}, \"anchorPointUnits\": \"Relative\", \"billboardMode3D\": \"FaceNearPlane\", \"dominantSizeAxis3D\": \"Y\", \"enable\": true, \"frame\": {\"xmax\": 21, \"xmin\": 0, \"ymax\": 21, \"ymin\": 0}, \"markerGraphics\": [{\"geometry\": {\"curveRings\": [[[16.06, 5.58], [10.5, 0], [4.94, 5.58], [4.94, 16.73], {\"b\": [[10.5, 21], [4.94, 19.82" +
            "], [7.43, 21]]}, {\"b\": [[16.06, 16.73], [13.57, 21], [16.06, 19.82]]}, [16.06, 5.58]]]}, \"symbol\": {\"angleAlignment\": \"Map\", \"symbolLayers\": [{\"anchor3D\": \"Center\", \"capStyle\": \"Round\", \"color\": {\"type" +
            "\": \"CIMRGBColor\", \"values\": [255, 255, 255, 100]}, \"enable\": true, \"height3D\": 1, \"joinStyle\": \"Round\", \"lineStyle3D\": \"Strip\", \"miterLimit\": 10, \"type\": \"CIMSolidStroke\", \"width\": 0.75}, {" +
            "\"color\": {\"type\": \"CIMRGBColor\", \"values\": [188, 39, 50, 100]}, \"enable\": true, \"type\": \"CIMSolidFill\"}], \"type\": \"CIMPolygonSymbol\"}, \"type\": \"CIMMarkerGraphic\"}], \"respectFrame\": true, " +
            "\"scaleSymbolsProportionally\": true, \"size\": 22, \"type\": \"CIMVectorMarker\"}], \"type\": \"CIMPointSymbol\"}")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_PointSymbolJson {
            get {
                return ((string)(this["InspectionViewer_PointSymbolJson"]));
            }
            set {
                this["InspectionViewer_PointSymbolJson"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{\"billboardMode3D\": \"FaceNearPlane\", \"blockProgression\": \"TTB\", \"depth3D\": 1, \"e" +
            "xtrapolateBaselines\": true, \"fontEffects\": \"Normal\", \"fontEncoding\": \"Unicode\", \"fontFamilyName\": \"Tahoma\", \"fontStyleName\": \"Regular\", \"fo" +
            "ntType\": \"Unspecified\", \"haloSize\": 2, \"haloSymbol\": {\"angleAlignment\": \"Map\", \"symbolLayers\": [{\"color\": {\"type\": \"CIMRGBColor\", \"valu" +
            "es\": [255, 255, 255, 100]}, \"enable\": true, \"type\": \"CIMSolidFill\"}], \"type\": \"CIMPolygonSymbol\"}, \"height\": 11, \"hinting\": \"Default\", \"h" +
            "orizontalAlignment\": \"Center\", \"kerning\": true, \"letterWidth\": 100, \"ligatures\": true, \"lineGapType\": \"ExtraLeading\", \"shadowColor\": {\"ty" +
            "pe\": \"CIMRGBColor\", \"values\": [0, 0, 0, 0]}, \"symbol\": {\"angleAlignment\": \"Map\", \"symbolLayers\": [{\"anchor3D\": \"Center\", \"capStyle\": \"" +
            "Round\", \"color\": {\"type\": \"CIMRGBColor\", \"values\": [0, 0, 0, 0]}, \"enable\": true, \"height3D\": 1, \"joinStyle\": \"Round\", \"lineStyle3D\": \"S" +
            "trip\", \"miterLimit\": 4, \"type\": \"CIMSolidStroke\", \"width\": 0}, {\"color\": {\"type\": \"CIMRGBColor\", \"values\": [0, 0, 0, 100]}, \"enable" +
            "\": true, \"type\": \"CIMSolidFill\"}], \"type\": \"CIMPolygonSymbol\"}, \"symbol3DProperties\": {\"dominantSizeAxis3D\": \"Z\", \"rotationOrder3D\": \"Y" +
            "XZ\", \"scaleY\": 1, \"scaleZ\": 1, \"type\": \"CIM3DSymbolProperties\"}, \"textCase\": \"Normal\", \"textDirection\": \"LTR\", \"type\": \"CIMTextSymbol" +
            "\", \"verticalAlignment\": \"Bottom\", \"verticalGlyphOrientation\": \"Right\", \"wordSpacing\": 100}")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_LabelSymbolJson {
            get {
                return ((string)(this["InspectionViewer_LabelSymbolJson"]));
            }
            set {
                this["InspectionViewer_LabelSymbolJson"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{\"billboardMode3D\": \"FaceNearPlane\", \"blockProgression\": \"TTB\", \"depth3D\": 1, \"e" +
            "xtrapolateBaselines\": true, \"fontEffects\": \"Normal\", \"fontEncoding\": \"Unicode\", \"fontFamilyName\": \"Tahoma\", \"fontStyleName\": \"Regular\", \"fo" +
            "ntType\": \"Unspecified\", \"haloSize\": 2, \"haloSymbol\": {\"angleAlignment\": \"Map\", \"symbolLayers\": [{\"color\": {\"type\": \"CIMRGBColor\", \"valu" +
            "es\": [255, 255, 255, 100]}, \"enable\": true, \"type\": \"CIMSolidFill\"}], \"type\": \"CIMPolygonSymbol\"}, \"height\": 11, \"hinting\": \"Default\", \"h" +
            "orizontalAlignment\": \"Center\", \"kerning\": true, \"letterWidth\": 100, \"ligatures\": true, \"lineGapType\": \"ExtraLeading\", \"shadowColor\": {\"ty" +
            "pe\": \"CIMRGBColor\", \"values\": [0, 0, 0, 0]}, \"symbol\": {\"angleAlignment\": \"Map\", \"symbolLayers\": [{\"anchor3D\": \"Center\", \"capStyle\": \"" +
            "Round\", \"color\": {\"type\": \"CIMRGBColor\", \"values\": [0, 0, 0, 0]}, \"enable\": true, \"height3D\": 1, \"joinStyle\": \"Round\", \"lineStyle3D\": \"S" +
            "trip\", \"miterLimit\": 4, \"type\": \"CIMSolidStroke\", \"width\": 0}, {\"color\": {\"type\": \"CIMRGBColor\", \"values\": [0, 0, 0, 100]}, \"enable" +
            "\": true, \"type\": \"CIMSolidFill\"}], \"type\": \"CIMPolygonSymbol\"}, \"symbol3DProperties\": {\"dominantSizeAxis3D\": \"Z\", \"rotationOrder3D\": \"Y" +
            "XZ\", \"scaleY\": 1, \"scaleZ\": 1, \"type\": \"CIM3DSymbolProperties\"}, \"textCase\": \"Normal\", \"textDirection\": \"LTR\", \"type\": \"CIMTextSymbol" +
            "\", \"verticalAlignment\": \"Bottom\", \"verticalGlyphOrientation\": \"Right\", \"wordSpacing\": 100}")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_MeasurementLabelSymbolJson {
            get {
                return ((string)(this["InspectionViewer_MeasurementLabelSymbolJson"]));
            }
            set {
                this["InspectionViewer_MeasurementLabelSymbolJson"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_ReportTile {
            get {
                return ((string)(this["InspectionViewer_ReportTile"]));
            }
            set {
                this["InspectionViewer_ReportTile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public string InspectionViewer_ReportLogo {
            get {
                return ((string)(this["InspectionViewer_ReportLogo"]));
            }
            set {
                this["InspectionViewer_ReportLogo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsManageability(global::System.Configuration.SettingsManageability.Roaming)]
        public bool InspectionViewer_AttachSnapshotsToFeatures {
            get {
                return ((bool)(this["InspectionViewer_AttachSnapshotsToFeatures"]));
            }
            set {
                this["InspectionViewer_AttachSnapshotsToFeatures"] = value;
            }
        }

        // Dispatching get
        public override object this[string propertyName]
        {
            get => ArcGIS.Desktop.Internal.Framework.SettingsHelper.GetValue(this,
                () => {
                    return base[propertyName];
                });
            set => ArcGIS.Desktop.Internal.Framework.SettingsHelper.SetValue(
                () => { base[propertyName] = value; });
        }

        // Dispatching upgrade - to be used instead of auto generated upgrade logic
        public override void Upgrade() => ArcGIS.Desktop.Internal.Framework.SettingsHelper.Upgrade(() =>
        {
            base.Upgrade();
        });

        // Dispatching save
        public override void Save() => ArcGIS.Desktop.Internal.Framework.SettingsHelper.Save(() =>
        {
            base.Save();
        });
    }
}
