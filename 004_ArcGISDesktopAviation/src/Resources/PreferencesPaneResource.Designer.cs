namespace ArcGIS.Desktop.Aviation.Resources {
    using System;
    

    internal class PreferencesPaneResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Aviation.Resources.PreferencesPaneResource", typeof(PreferencesPaneResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, culture);
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                resource = resource.Replace(tokens[i], tokens[(i + 1)]);
            }
            return resource;
        }
        
        public static string AbbreviateAnnotationType {
            get {
                return GetResourceString("AbbreviateAnnotationType");
            }
        }
        
        public static string AbbreviationField {
            get {
                return GetResourceString("AbbreviationField");
            }
        }
        
        public static string AbbreviationRules {
            get {
                return GetResourceString("AbbreviationRules");
            }
        }
        
        public static string AirspaceAreaType {
            get {
                return GetResourceString("AirspaceAreaType");
            }
        }
        
        public static string AirspaceLabelsToProcess {
            get {
                return GetResourceString("AirspaceLabelsToProcess");
            }
        }
        
        public static string AirspaceLineLabels {
            get {
                return GetResourceString("AirspaceLineLabels");
            }
        }
        
        public static string AirspaceLinesType {
            get {
                return GetResourceString("AirspaceLinesType");
            }
        }
        
        public static string AirspaceTypesToProcess {
            get {
                return GetResourceString("AirspaceTypesToProcess");
            }
        }
        
        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        public static string AllType {
            get {
                return GetResourceString("AllType");
            }
        }
        
        public static string AnnotationClass {
            get {
                return GetResourceString("AnnotationClass");
            }
        }
        
        public static string AnnotationFeatureClass {
            get {
                return GetResourceString("AnnotationFeatureClass");
            }
        }
        
        public static string AviationPrefernces {
            get {
                return GetResourceString("AviationPrefernces");
            }
        }
        
        public static string ChangeReporterType {
            get {
                return GetResourceString("ChangeReporterType");
            }
        }
        
        public static string ChartLeadType {
            get {
                return GetResourceString("ChartLeadType");
            }
        }
        
        public static string ClearAll {
            get {
                return GetResourceString("ClearAll");
            }
        }
        
        public static string clustertolerance {
            get {
                return GetResourceString("clustertolerance");
            }
        }
        
        public static string ClusterToleranceTooltip {
            get {
                return GetResourceString("ClusterToleranceTooltip");
            }
        }
        
        public static string ConcatenateRoutes {
            get {
                return GetResourceString("ConcatenateRoutes");
            }
        }
        
        public static string DatabaseMissingPreferences {
            get {
                return GetResourceString("DatabaseMissingPreferences");
            }
        }
        
        public static string DefineOverlaps {
            get {
                return GetResourceString("DefineOverlaps");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }
        
        public static string DeleteAbbreviationRule {
            get {
                return GetResourceString("DeleteAbbreviationRule");
            }
        }
        
        public static string des {
            get {
                return GetResourceString("des");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ErrorAirspaceLabel {
            get {
                return GetResourceString("ErrorAirspaceLabel");
            }
        }
        
        public static string ErrorAirspaceTypes {
            get {
                return GetResourceString("ErrorAirspaceTypes");
            }
        }
        
        public static string ErrorLoadingPreference {
            get {
                return GetResourceString("ErrorLoadingPreference");
            }
        }
        
        public static string ErrorUnknown {
            get {
                return GetResourceString("ErrorUnknown");
            }
        }
        
        public static string ErrorUnknownSaving {
            get {
                return GetResourceString("ErrorUnknownSaving");
            }
        }
        
        public static string Err_ExpectedTablesMissing {
            get {
                return GetResourceString("Err_ExpectedTablesMissing");
            }
        }
        
        public static string Err_ExpectedTablesMissingDescription {
            get {
                return GetResourceString("Err_ExpectedTablesMissingDescription");
            }
        }
        
        public static string EsriUnitDecimalDegrees {
            get {
                return GetResourceString("EsriUnitDecimalDegrees");
            }
        }
        
        public static string EsriUnitFeet {
            get {
                return GetResourceString("EsriUnitFeet");
            }
        }
        
        public static string EsriUnitKilometers {
            get {
                return GetResourceString("EsriUnitKilometers");
            }
        }
        
        public static string EsriUnitMeters {
            get {
                return GetResourceString("EsriUnitMeters");
            }
        }
        
        public static string EsriUnitMiles {
            get {
                return GetResourceString("EsriUnitMiles");
            }
        }
        
        public static string EsriUnitNauticalMiles {
            get {
                return GetResourceString("EsriUnitNauticalMiles");
            }
        }
        
        public static string EsriUnitYards {
            get {
                return GetResourceString("EsriUnitYards");
            }
        }
        
        public static string Exc_Dataset_Data {
            get {
                return GetResourceString("Exc_Dataset_Data");
            }
        }
        
        public static string Exc_MissingDataConnection {
            get {
                return GetResourceString("Exc_MissingDataConnection");
            }
        }
        
        public static string Exc_Workspace_Data {
            get {
                return GetResourceString("Exc_Workspace_Data");
            }
        }
        
        public static string Fields {
            get {
                return GetResourceString("Fields");
            }
        }
        
        public static string filter {
            get {
                return GetResourceString("filter");
            }
        }
        
        public static string FilterToApply {
            get {
                return GetResourceString("FilterToApply");
            }
        }
        
        public static string FilterUI {
            get {
                return GetResourceString("FilterUI");
            }
        }
        
        public static string FlightLevel {
            get {
                return GetResourceString("FlightLevel");
            }
        }
        
        public static string FlightLevelsToProcess {
            get {
                return GetResourceString("FlightLevelsToProcess");
            }
        }
        
        public static string FLOverride_HighToolTip {
            get {
                return GetResourceString("FLOverride_HighToolTip");
            }
        }
        
        public static string FLOverride_LowToolTip {
            get {
                return GetResourceString("FLOverride_LowToolTip");
            }
        }
        
        public static string FLOverride_NoneToolTip {
            get {
                return GetResourceString("FLOverride_NoneToolTip");
            }
        }
        
        public static string FLUnits {
            get {
                return GetResourceString("FLUnits");
            }
        }
        
        public static string GeneralInfo {
            get {
                return GetResourceString("GeneralInfo");
            }
        }
        
        public static string HideOverlappingRoutes {
            get {
                return GetResourceString("HideOverlappingRoutes");
            }
        }
        
        public static string High {
            get {
                return GetResourceString("High");
            }
        }
        
        public static string HighFlightLevel {
            get {
                return GetResourceString("HighFlightLevel");
            }
        }
        
        public static string labels {
            get {
                return GetResourceString("labels");
            }
        }
        
        public static string LabelsPopUp {
            get {
                return GetResourceString("LabelsPopUp");
            }
        }
        
        public static string LabelsToProcess {
            get {
                return GetResourceString("LabelsToProcess");
            }
        }
        
        public static string LinkedCartoFeatureClass {
            get {
                return GetResourceString("LinkedCartoFeatureClass");
            }
        }
        
        public static string LoadingQuery {
            get {
                return GetResourceString("LoadingQuery");
            }
        }
        
        public static string Low {
            get {
                return GetResourceString("Low");
            }
        }
        
        public static string LowFlightLevel {
            get {
                return GetResourceString("LowFlightLevel");
            }
        }
        
        public static string name {
            get {
                return GetResourceString("name");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string OffsetRoutes {
            get {
                return GetResourceString("OffsetRoutes");
            }
        }
        
        public static string Override {
            get {
                return GetResourceString("Override");
            }
        }
        
        public static string OverrideToolTip {
            get {
                return GetResourceString("OverrideToolTip");
            }
        }
        
        public static string PrefDetail {
            get {
                return GetResourceString("PrefDetail");
            }
        }
        
        public static string PreferenceDescriptionHeader {
            get {
                return GetResourceString("PreferenceDescriptionHeader");
            }
        }
        
        public static string PreferenceNameHeader {
            get {
                return GetResourceString("PreferenceNameHeader");
            }
        }
        
        public static string Preferences {
            get {
                return GetResourceString("Preferences");
            }
        }
        
        public static string PreferenceTags {
            get {
                return GetResourceString("PreferenceTags");
            }
        }
        
        public static string PreferenceTypeHeader {
            get {
                return GetResourceString("PreferenceTypeHeader");
            }
        }
        
        public static string PreferenceVersion {
            get {
                return GetResourceString("PreferenceVersion");
            }
        }
        
        public static string ProcessRouteOffsetValue {
            get {
                return GetResourceString("ProcessRouteOffsetValue");
            }
        }
        
        public static string ProcessRouteType {
            get {
                return GetResourceString("ProcessRouteType");
            }
        }
        
        public static string pts {
            get {
                return GetResourceString("pts");
            }
        }
        
        public static string Save {
            get {
                return GetResourceString("Save");
            }
        }
        
        public static string SaveChanges {
            get {
                return GetResourceString("SaveChanges");
            }
        }
        
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll");
            }
        }
        
        public static string Selected {
            get {
                return GetResourceString("Selected");
            }
        }
        
        public static string SelectWorkspace {
            get {
                return GetResourceString("SelectWorkspace");
            }
        }
        
        public static string SummaryTableType {
            get {
                return GetResourceString("SummaryTableType");
            }
        }
        
        public static string Tables {
            get {
                return GetResourceString("Tables");
            }
        }
        
        public static string tag {
            get {
                return GetResourceString("tag");
            }
        }
        
        public static string Tags {
            get {
                return GetResourceString("Tags");
            }
        }
        
        public static string TagToolTip {
            get {
                return GetResourceString("TagToolTip");
            }
        }
        
        public static string ToolTipChangeReporterFieldsDropDown {
            get {
                return GetResourceString("ToolTipChangeReporterFieldsDropDown");
            }
        }
        
        public static string ToolTipDropDownDefault {
            get {
                return GetResourceString("ToolTipDropDownDefault");
            }
        }
        
        public static string TypeFilter {
            get {
                return GetResourceString("TypeFilter");
            }
        }
        
        public static string types {
            get {
                return GetResourceString("types");
            }
        }
        
        public static string TypesPopUp {
            get {
                return GetResourceString("TypesPopUp");
            }
        }
        
        public static string TypesToProcess {
            get {
                return GetResourceString("TypesToProcess");
            }
        }
        
        public static string UndoChanges {
            get {
                return GetResourceString("UndoChanges");
            }
        }
        
        public static string UndoDelete {
            get {
                return GetResourceString("UndoDelete");
            }
        }
        
        public static string units {
            get {
                return GetResourceString("units");
            }
        }
        
        public static string Unsaved {
            get {
                return GetResourceString("Unsaved");
            }
        }
        
        public static string Unselected {
            get {
                return GetResourceString("Unselected");
            }
        }
        
        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }
        
        public static string WarningDuplicates {
            get {
                return GetResourceString("WarningDuplicates");
            }
        }
        
        public static string WarningIncomplete {
            get {
                return GetResourceString("WarningIncomplete");
            }
        }
    }
}
