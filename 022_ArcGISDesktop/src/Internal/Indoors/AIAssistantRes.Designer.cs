namespace ArcGIS.Desktop.Internal.Indoors {
    internal class AIAssistantRes {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Indoors.LocalResources.AIAssistantRes", typeof(AIAssistantRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }

        public AIAssistantRes() {
        }
        
        public static string AlreadyFloorAware {
            get {
                return GetResourceString("AlreadyFloorAware");
            }
        }
        
        public static string AlreadyFloorAwareButEnabled {
            get {
                return GetResourceString("AlreadyFloorAwareButEnabled");
            }
        }
        
        public static string ErrorEnablingFloorFilter {
            get {
                return GetResourceString("ErrorEnablingFloorFilter");
            }
        }
        
        public static string FaciltiesLayerSet {
            get {
                return GetResourceString("FaciltiesLayerSet");
            }
        }
        
        public static string FloorFieldSet {
            get {
                return GetResourceString("FloorFieldSet");
            }
        }
        
        public static string FloorFilterEnabled {
            get {
                return GetResourceString("FloorFilterEnabled");
            }
        }
        
        public static string FloorsLayerSet {
            get {
                return GetResourceString("FloorsLayerSet");
            }
        }
        
        public static string IndoorsLicenseRequired {
            get {
                return GetResourceString("IndoorsLicenseRequired");
            }
        }
        
        public static string LayerProperties {
            get {
                return GetResourceString("LayerProperties");
            }
        }
        
        public static string MapProperties {
            get {
                return GetResourceString("MapProperties");
            }
        }
        
        public static string NoActiveMap {
            get {
                return GetResourceString("NoActiveMap");
            }
        }
        
        public static string NoFacilitiesAndFloorsLayers {
            get {
                return GetResourceString("NoFacilitiesAndFloorsLayers");
            }
        }
        
        public static string NoFacilitiesLayer {
            get {
                return GetResourceString("NoFacilitiesLayer");
            }
        }
        
        public static string NoFloorsLayer {
            get {
                return GetResourceString("NoFloorsLayer");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string SitesLayerSet {
            get {
                return GetResourceString("SitesLayerSet");
            }
        }
        
        public static string SpacePlannerCheckFailTitle {
            get {
                return GetResourceString("SpacePlannerCheckFailTitle");
            }
        }
        
        public static string MapNotFloorAware {
            get {
                return GetResourceString("MapNotFloorAware");
            }
        }
        
        public static string UnitsSymbology {
            get {
                return GetResourceString("UnitsSymbology");
            }
        }
        
        public static string UnitsLabeling {
            get {
                return GetResourceString("UnitsLabeling");
            }
        }
        
        public static string OccupantsSymbology {
            get {
                return GetResourceString("OccupantsSymbology");
            }
        }
        
        public static string OccupantsLabel {
            get {
                return GetResourceString("OccupantsLabel");
            }
        }
        
        public static string DetailsMissing {
            get {
                return GetResourceString("DetailsMissing");
            }
        }
        
        public static string DetailsSymbology {
            get {
                return GetResourceString("DetailsSymbology");
            }
        }
        
        public static string ReservationsMissing {
            get {
                return GetResourceString("ReservationsMissing");
            }
        }
        
        public static string OptionalTitle {
            get {
                return GetResourceString("OptionalTitle");
            }
        }
        
        public static string SpacePlannerReady {
            get {
                return GetResourceString("SpacePlannerReady");
            }
        }
        
        public static string ReferencesTitle {
            get {
                return GetResourceString("ReferencesTitle");
            }
        }
        
        public static string AreaRolesMissing {
            get {
                return GetResourceString("AreaRolesMissing");
            }
        }
        
        public static string UnitsLabelClass {
            get {
                return GetResourceString("UnitsLabelClass");
            }
        }
        
        public static string MissingLayer {
            get {
                return GetResourceString("MissingLayer");
            }
        }
        
        public static string MissingLayers {
            get {
                return GetResourceString("MissingLayers");
            }
        }
        
        public static string LayerIncorrectSchema {
            get {
                return GetResourceString("LayerIncorrectSchema");
            }
        }
        
        public static string LayersIncorrectSchema {
            get {
                return GetResourceString("LayersIncorrectSchema");
            }
        }
        
        public static string MultipleLayers {
            get {
                return GetResourceString("MultipleLayers");
            }
        }
        
        public static string MissingTable {
            get {
                return GetResourceString("MissingTable");
            }
        }
        
        public static string MissingTables {
            get {
                return GetResourceString("MissingTables");
            }
        }
        
        public static string TableIncorrectSchema {
            get {
                return GetResourceString("TableIncorrectSchema");
            }
        }
        
        public static string TablesIncorrectSchema {
            get {
                return GetResourceString("TablesIncorrectSchema");
            }
        }
        
        public static string MultipleTables {
            get {
                return GetResourceString("MultipleTables");
            }
        }
        
        public static string DifferentServices {
            get {
                return GetResourceString("DifferentServices");
            }
        }
        
        public static string EnableEditing {
            get {
                return GetResourceString("EnableEditing");
            }
        }
        
        public static string EnableExportData {
            get {
                return GetResourceString("EnableExportData");
            }
        }
        
        public static string TrackDataChanges {
            get {
                return GetResourceString("TrackDataChanges");
            }
        }
        
        public static string TrackWhoMadeChanges {
            get {
                return GetResourceString("TrackWhoMadeChanges");
            }
        }
        
        public static string NotFeatureService {
            get {
                return GetResourceString("NotFeatureService");
            }
        }
        
        public static string ActivePortalNotSet {
            get {
                return GetResourceString("ActivePortalNotSet");
            }
        }
        
        public static string EnterpriseLayersMustBeFeatureService {
            get {
                return GetResourceString("EnterpriseLayersMustBeFeatureService");
            }
        }
        
        public static string OnlineLayersMustBeFeatureService {
            get {
                return GetResourceString("OnlineLayersMustBeFeatureService");
            }
        }
        
        public static string SpacePlannerDocLinkMessage {
            get {
                return GetResourceString("SpacePlannerDocLinkMessage");
            }
        }
        
        public static string FloorPlanEditorDocLinkMessage {
            get {
                return GetResourceString("FloorPlanEditorDocLinkMessage");
            }
        }
        
        public static string RequiredFPETitle {
            get {
                return GetResourceString("RequiredFPETitle");
            }
        }
        
        public static string OptionalFPETitle {
            get {
                return GetResourceString("OptionalFPETitle");
            }
        }
        
        public static string OptionalSitesLayer {
            get {
                return GetResourceString("OptionalSitesLayer");
            }
        }
        
        public static string UnitsFPESymbology {
            get {
                return GetResourceString("UnitsFPESymbology");
            }
        }
        
        public static string FloorPlanEditorReady {
            get {
                return GetResourceString("FloorPlanEditorReady");
            }
        }
        
        public static string LayersNotFloorAware {
            get {
                return GetResourceString("LayersNotFloorAware");
            }
        }
    }
}
