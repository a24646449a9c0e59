namespace ArcGIS.Desktop.Internal.Core.Properties {
    
    
    partial class Resources {

        public static string NetworkError {
            get {
                return GetResourceString("NetworkError", global::System.Array.Empty<string>());
            }
        }
        
        public static string ShowDisplayUnits {
            get {
                return GetResourceString("ShowDisplayUnits", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectDefaultFolder {
            get {
                return GetResourceString("SelectDefaultFolder", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectDefaultGDB {
            get {
                return GetResourceString("SelectDefaultGDB", global::System.Array.Empty<string>());
            }
        }
        
        public static string SelectDefaultToolbox {
            get {
                return GetResourceString("SelectDefaultToolbox", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_toolbox {
            get {
                return GetResourceString("ProjectItem_DisplayType_toolbox", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_toolbox_pyt {
            get {
                return GetResourceString("ProjectItem_DisplayType_toolbox_pyt", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_toolset {
            get {
                return GetResourceString("ProjectItem_DisplayType_toolset", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_tool_component {
            get {
                return GetResourceString("ProjectItem_DisplayType_tool_component", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_tool_model {
            get {
                return GetResourceString("ProjectItem_DisplayType_tool_model", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_tool_script {
            get {
                return GetResourceString("ProjectItem_DisplayType_tool_script", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectOpenWrongFileType {
            get {
                return GetResourceString("ProjectOpenWrongFileType", global::System.Array.Empty<string>());
            }
        }

        public static string MatchDisplay {
            get {
                return GetResourceString("MatchDisplay", global::System.Array.Empty<string>());
            }
        }

        public static string OnlineError {
            get {
                return GetResourceString("OnlineError", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_cim_agsConnection {
            get {
                return GetResourceString("ProjectItem_DisplayType_cim_agsConnection", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_locator_general {
            get {
                return GetResourceString("ProjectItem_DisplayType_locator_general", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_SessionResults {
            get {
                return GetResourceString("ProjectItem_DisplayType_SessionResults", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_taskItem {
            get {
                return GetResourceString("ProjectItem_DisplayType_taskItem", global::System.Array.Empty<string>());
            }
        }

        public static string OverwriteExistingCaption {
            get {
                return GetResourceString("OverwriteExistingCaption", global::System.Array.Empty<string>());
            }
        }
        
        public static string OverwriteExistingFileMsg {
            get {
                return GetResourceString("OverwriteExistingFileMsg", global::System.Array.Empty<string>());
            }
        }

        public static string CreateProjectDialog_GdbFilenameExistsMessage {
            get {
                return GetResourceString("CreateProjectDialog_GdbFilenameExistsMessage", global::System.Array.Empty<string>());
            }
        }
        
        public static string CreateProjectDialog_TbxFilenameExistsMessage {
            get {
                return GetResourceString("CreateProjectDialog_TbxFilenameExistsMessage", global::System.Array.Empty<string>());
            }
        }

        public static string SearchFor {
            get {
                return GetResourceString("SearchFor", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectSettingsHelp {
            get {
                return GetResourceString("ProjectSettingsHelp", global::System.Array.Empty<string>());
            }
        }

        public static string ApplicationOptionsHelp {
            get {
                return GetResourceString("ApplicationOptionsHelp", global::System.Array.Empty<string>());
            }
        }

        public static string LearningResources {
            get {
                return GetResourceString("LearningResources", global::System.Array.Empty<string>());
            }
        }

        public static string AddPortalTooltip {
            get {
                return GetResourceString("AddPortalTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string OpenHigherVersionFailure {
            get {
                return GetResourceString("OpenHigherVersionFailure", global::System.Array.Empty<string>());
            }
        }

        public static string CreateFromHigherVersionTemplateFailure {
            get {
                return GetResourceString("CreateFromHigherVersionTemplateFailure", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectCreateFailure {
            get {
                return GetResourceString("ProjectCreateFailure", global::System.Array.Empty<string>());
            }
        }

        public static string Enterprise {
            get {
                return GetResourceString("Enterprise", global::System.Array.Empty<string>());
            }
        }

        public static string FileGeodatabase {
            get {
                return GetResourceString("FileGeodatabase", global::System.Array.Empty<string>());
            }
        }

        public static string Geopackage {
            get {
                return GetResourceString("Geopackage", global::System.Array.Empty<string>());
            }
        }

        public static string MobileGeodatabase {
            get {
                return GetResourceString("MobileGeodatabase", global::System.Array.Empty<string>());
            }
        }

        public static string SQLiteDatabase {
            get {
                return GetResourceString("SQLiteDatabase", global::System.Array.Empty<string>());
            }
        }

        public static string ExcelDatasource {
            get {
                return GetResourceString("ExcelDatasource", global::System.Array.Empty<string>());
            }
        }

        public static string ParquetDatasource {
            get {
                return GetResourceString("ParquetDatasource", global::System.Array.Empty<string>());
            }
        }

        public static string HostedService {
            get {
                return GetResourceString("HostedService", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItem_DisplayType_Folder {
            get {
                return GetResourceString("ProjectItem_DisplayType_Folder", global::System.Array.Empty<string>());
            }
        }
        
        public static string ProjectItem_DisplayType_FolderConnection {
            get {
                return GetResourceString("ProjectItem_DisplayType_FolderConnection", global::System.Array.Empty<string>());
            }
        }

        public static string IncompatibleLanguagePack {
            get {
                return GetResourceString("IncompatibleLanguagePack", global::System.Array.Empty<string>());
            }
        }

        public static string LangPackError {
            get {
                return GetResourceString("LangPackError", global::System.Array.Empty<string>());
            }
        }

        public static string SaveMetadataFailureMessage {
            get {
                return GetResourceString("SaveMetadataFailureMessage", global::System.Array.Empty<string>());
            }
        }

        public static string SaveMetadataFailureTitle {
            get {
                return GetResourceString("SaveMetadataFailureTitle", global::System.Array.Empty<string>());
            }
        }
        
        public static string XmlDocumentType {
            get {
                return GetResourceString("XmlDocumentType", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_MoreThanOneItemSelected {
            get {
                return GetResourceString("ProjectView_MoreThanOneItemSelected", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryAll {
            get {
                return GetResourceString("CategoryAll", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryBasemaps {
            get {
                return GetResourceString("CategoryBasemaps", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryBoundaries {
            get {
                return GetResourceString("CategoryBoundaries", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryDemographics {
            get {
                return GetResourceString("CategoryDemographics", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryEarthObservations {
            get {
                return GetResourceString("CategoryEarthObservations", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryHistoricalMaps {
            get {
                return GetResourceString("CategoryHistoricalMaps", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryImagery {
            get {
                return GetResourceString("CategoryImagery", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryLandscape {
            get {
                return GetResourceString("CategoryLandscape", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryTransportation {
            get {
                return GetResourceString("CategoryTransportation", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryUrbanSystems {
            get {
                return GetResourceString("CategoryUrbanSystems", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategory3DCities {
            get {
                return GetResourceString("SubCategory3DCities", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryBasemapImagery {
            get {
                return GetResourceString("SubCategoryBasemapImagery", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryBoundaries {
            get {
                return GetResourceString("SubCategoryBoundaries", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryBusiness {
            get {
                return GetResourceString("SubCategoryBusiness", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryClimate {
            get {
                return GetResourceString("SubCategoryClimate", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryDisturbance {
            get {
                return GetResourceString("SubCategoryDisturbance", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryEcology {
            get {
                return GetResourceString("SubCategoryEcology", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryElevation {
            get {
                return GetResourceString("SubCategoryElevation", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryEsriBasemaps {
            get {
                return GetResourceString("SubCategoryEsriBasemaps", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryEvent {
            get {
                return GetResourceString("SubCategoryEvent", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryHazards {
            get {
                return GetResourceString("SubCategoryHazards", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryIncome {
            get {
                return GetResourceString("SubCategoryIncome", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryLand {
            get {
                return GetResourceString("SubCategoryLand", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryMovement {
            get {
                return GetResourceString("SubCategoryMovement", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryMultiSpectral {
            get {
                return GetResourceString("SubCategoryMultiSpectral", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryOceans {
            get {
                return GetResourceString("SubCategoryOceans", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryParcels {
            get {
                return GetResourceString("SubCategoryParcels", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPartnerBasemaps {
            get {
                return GetResourceString("SubCategoryPartnerBasemaps", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPeople {
            get {
                return GetResourceString("SubCategoryPeople", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPlaces {
            get {
                return GetResourceString("SubCategoryPlaces", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPlanning {
            get {
                return GetResourceString("SubCategoryPlanning", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPopulation {
            get {
                return GetResourceString("SubCategoryPopulation", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPoverty {
            get {
                return GetResourceString("SubCategoryPoverty", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryPublic {
            get {
                return GetResourceString("SubCategoryPublic", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategorySegmentation {
            get {
                return GetResourceString("SubCategorySegmentation", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategorySoils {
            get {
                return GetResourceString("SubCategorySoils", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategorySpecies {
            get {
                return GetResourceString("SubCategorySpecies", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategorySpending {
            get {
                return GetResourceString("SubCategorySpending", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategorySubsurface {
            get {
                return GetResourceString("SubCategorySubsurface", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryTemporal {
            get {
                return GetResourceString("SubCategoryTemporal", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryUserBasemaps {
            get {
                return GetResourceString("SubCategoryUserBasemaps", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryWater {
            get {
                return GetResourceString("SubCategoryWater", global::System.Array.Empty<string>());
            }
        }

        public static string subCategoryWeather {
            get {
                return GetResourceString("subCategoryWeather", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryWork {
            get {
                return GetResourceString("SubCategoryWork", global::System.Array.Empty<string>());
            }
        }

        public static string TZCDaylightSaving {
            get {
                return GetResourceString("TZCDaylightSaving", global::System.Array.Empty<string>());
            }
        }

        public static string TZCLocalTimeZoneFmt {
            get {
                return GetResourceString("TZCLocalTimeZoneFmt", global::System.Array.Empty<string>());
            }
        }
        
        public static string TZCComboTooltip {
            get {
                return GetResourceString("TZCComboTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string TZCComboTooltipHeader {
            get {
                return GetResourceString("TZCComboTooltipHeader", global::System.Array.Empty<string>());
            }
        }

        public static string TZCDaylightSavingsDisabledTooltip {
            get {
                return GetResourceString("TZCDaylightSavingsDisabledTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string TZCDaylightSavingsTooltip {
            get {
                return GetResourceString("TZCDaylightSavingsTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string TZCDaylightSavingsTooltipHeader {
            get {
                return GetResourceString("TZCDaylightSavingsTooltipHeader", global::System.Array.Empty<string>());
            }
        }

        public static string TZCNoTimeZone {
            get {
                return GetResourceString("TZCNoTimeZone", global::System.Array.Empty<string>());
            }
        }

        public static string TZCSystemTimeZone {
            get {
                return GetResourceString("TZCSystemTimeZone", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryLivingAtlasDisabledTooltip {
            get {
                return GetResourceString("CategoryLivingAtlasDisabledTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Informational_MakeSelection {
            get {
                return GetResourceString("ProjectView_Informational_MakeSelection", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_SelectItem {
            get {
                return GetResourceString("ProjectView_SelectItem", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_No_Metadata_Support {
            get {
                return GetResourceString("ProjectView_Warning_No_Metadata_Support", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_Select_One_Item {
            get {
                return GetResourceString("ProjectView_Warning_Select_One_Item", global::System.Array.Empty<string>());
            }
        }

        public static string Delete_Confirm_Message {
            get {
                return GetResourceString("Delete_Confirm_Message", global::System.Array.Empty<string>());
            }
        }

        public static string Delete_Confirm_Message_Item {
            get {
                return GetResourceString("Delete_Confirm_Message_Item", global::System.Array.Empty<string>());
            }
        }

        public static string Delete_ConfirmMultiple_Message {
            get {
                return GetResourceString("Delete_ConfirmMultiple_Message", global::System.Array.Empty<string>());
            }
        }

        public static string Delete_Confirm_Title {
            get {
                return GetResourceString("Delete_Confirm_Title", global::System.Array.Empty<string>());
            }
        }

        public static string Contents_List {
            get {
                return GetResourceString("Contents_List", global::System.Array.Empty<string>());
            }
        }

        public static string Search_Results {
            get {
                return GetResourceString("Search_Results", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_Browse_Groups {
            get {
                return GetResourceString("ProjectView_Warning_Browse_Groups", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_Project_Root {
            get {
                return GetResourceString("ProjectView_Warning_Project_Root", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_Search_Portal {
            get {
                return GetResourceString("ProjectView_Warning_Search_Portal", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectView_Warning_Root {
            get {
                return GetResourceString("ProjectView_Warning_Root", global::System.Array.Empty<string>());
            }
        }

        public static string StartPage_Open {
            get {
                return GetResourceString("StartPage_Open", global::System.Array.Empty<string>());
            }
        }

        public static string StartPage_RemoveFromList {
            get {
                return GetResourceString("StartPage_RemoveFromList", global::System.Array.Empty<string>());
            }
        }

        public static string OpenHigherVersionIncompatibility {
            get {
                return GetResourceString("OpenHigherVersionIncompatibility", global::System.Array.Empty<string>());
            }
        }

        public static string OpenHigherVersionPortalIncompatibility {
            get {
                return GetResourceString("OpenHigherVersionPortalIncompatibility", global::System.Array.Empty<string>());
            }
        }

        public static string SavingToProjectWithNewerVersionWarning {
            get {
                return GetResourceString("SavingToProjectWithNewerVersionWarning", global::System.Array.Empty<string>());
            }
        }

        public static string CategoryStoryMaps {
            get {
                return GetResourceString("CategoryStoryMaps", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryAccessibility {
            get {
                return GetResourceString("SubCategoryAccessibility", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryAgriculture {
            get {
                return GetResourceString("SubCategoryAgriculture", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryInfrastructure {
            get {
                return GetResourceString("SubCategoryInfrastructure", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryLogistics {
            get {
                return GetResourceString("SubCategoryLogistics", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryTraffic {
            get {
                return GetResourceString("SubCategoryTraffic", global::System.Array.Empty<string>());
            }
        }

        public static string SubCategoryTransit {
            get {
                return GetResourceString("SubCategoryTransit", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitMap {
            get {
                return GetResourceString("MultiUnitMap", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitMapTip {
            get {
                return GetResourceString("MultiUnitMapTip", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitPage {
            get {
                return GetResourceString("MultiUnitPage", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitPageTip {
            get {
                return GetResourceString("MultiUnitPageTip", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitPercent {
            get {
                return GetResourceString("MultiUnitPercent", global::System.Array.Empty<string>());
            }
        }

        public static string MultiUnitPercentTip {
            get {
                return GetResourceString("MultiUnitPercentTip", global::System.Array.Empty<string>());
            }
        }

        public static string Percent {
            get {
                return GetResourceString("Percent", global::System.Array.Empty<string>());
            }
        }

        public static string Degrees {
            get {
                return GetResourceString("Degrees", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeDegrees {
            get {
                return GetResourceString("UnitTypeDegrees", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeDegreesTip {
            get {
                return GetResourceString("UnitTypeDegreesTip", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeDisplay {
            get {
                return GetResourceString("UnitTypeDisplay", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeDisplayTip {
            get {
                return GetResourceString("UnitTypeDisplayTip", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeNative {
            get {
                return GetResourceString("UnitTypeNative", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeNativeTip {
            get {
                return GetResourceString("UnitTypeNativeTip", global::System.Array.Empty<string>());
            }
        }

        public static string UnitLabelFormat {
            get {
                return GetResourceString("UnitLabelFormat", global::System.Array.Empty<string>());
            }
        }

        public static string UnitType {
            get {
                return GetResourceString("UnitType", global::System.Array.Empty<string>());
            }
        }

        public static string Units {
            get {
                return GetResourceString("Units", global::System.Array.Empty<string>());
            }
        }

        public static string UnitTypeTip {
            get {
                return GetResourceString("UnitTypeTip", global::System.Array.Empty<string>());
            }
        }

        public static string ItemDetails_CannotPreviewItem {
            get {
                return GetResourceString("ItemDetails_CannotPreviewItem", global::System.Array.Empty<string>());
            }
        }

        public static string ItemDetails_Details {
            get {
                return GetResourceString("ItemDetails_Details", global::System.Array.Empty<string>());
            }
        }

        public static string ItemDetails_Preview {
            get {
                return GetResourceString("ItemDetails_Preview", global::System.Array.Empty<string>());
            }
        }

        public static string SearchPortal {
            get {
                return GetResourceString("SearchPortal", global::System.Array.Empty<string>());
            }
        }

        public static string SearchProject {
            get {
                return GetResourceString("SearchProject", global::System.Array.Empty<string>());
            }
        }

        public static string SearchLivingAtlas {
            get {
                return GetResourceString("SearchLivingAtlas", global::System.Array.Empty<string>());
            }
        }

        public static string ToggleDetails {
            get {
                return GetResourceString("ToggleDetails", global::System.Array.Empty<string>());
            }
        }

        public static string FeatureLayer {
            get {
                return GetResourceString("FeatureLayer", global::System.Array.Empty<string>());
            }
        }

        public static string SceneLayer {
            get {
                return GetResourceString("SceneLayer", global::System.Array.Empty<string>());
            }
        }

        public static string TileLayer {
            get {
                return GetResourceString("TileLayer", global::System.Array.Empty<string>());
            }
        }

        public static string VectorTileLayer {
            get {
                return GetResourceString("VectorTileLayer", global::System.Array.Empty<string>());
            }
        }

        public static string ImageryLayer {
            get {
                return GetResourceString("ImageryLayer", global::System.Array.Empty<string>());
            }
        }

        public static string ElevationLayer {
            get {
                return GetResourceString("ElevationLayer", global::System.Array.Empty<string>());
            }
        }

        public static string Copy {
            get {
                return GetResourceString("Copy", global::System.Array.Empty<string>());
            }
        }

        public static string Cut {
            get {
                return GetResourceString("Cut", global::System.Array.Empty<string>());
            }
        }

        public static string Paste {
            get {
                return GetResourceString("Paste", global::System.Array.Empty<string>());
            }
        }

        public static string BrowseDialog_SelectedName {
            get {
                return GetResourceString("BrowseDialog_SelectedName", global::System.Array.Empty<string>());
            }
        }

        public static string SceneLayerPackage {
            get {
                return GetResourceString("SceneLayerPackage", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectItemPopupField_Name {
            get {
                return GetResourceString("ProjectItemPopupField_Name", global::System.Array.Empty<string>());
            }
        }

        public static string PortalItem_SubLayer {
            get {
                return GetResourceString("PortalItem_SubLayer", global::System.Array.Empty<string>());
            }
        }

        public static string PortalItem_SubTable {
            get {
                return GetResourceString("PortalItem_SubTable", global::System.Array.Empty<string>());
            }
        }

        public static string PortalItem_Image {
            get {
                return GetResourceString("PortalItem_Image", global::System.Array.Empty<string>());
            }
        }

        public static string PortalItem_GroupLayer {
            get {
                return GetResourceString("PortalItem_GroupLayer", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectOnlineAllGroups  {
            get {
                return GetResourceString("ProjectOnlineAllGroups", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectOnlineAllOnline {
            get {
                return GetResourceString("ProjectOnlineAllOnline", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectOnlineLivingAtlas {
            get {
                return GetResourceString("ProjectOnlineLivingAtlas", global::System.Array.Empty<string>());
            }
        }

        public static string BrowseDialog_ActionText_Select {
            get {
                return GetResourceString("BrowseDialog_ActionText_Select", global::System.Array.Empty<string>());
            }
        }

        public static string ThemeDark {
            get {
                return GetResourceString("ThemeDark", global::System.Array.Empty<string>());
            }
        }

        public static string ThemeDefault {
            get {
                return GetResourceString("ThemeDefault", global::System.Array.Empty<string>());
            }
        }

        public static string Theme {
            get {
                return GetResourceString("Theme", global::System.Array.Empty<string>());
            }
        }

        public static string Personalize {
            get {
                return GetResourceString("Personalize", global::System.Array.Empty<string>());
            }
        }

        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees", global::System.Array.Empty<string>());
            }
        }

        public static string DegreeDecimalMinutes {
            get {
                return GetResourceString("DegreeDecimalMinutes", global::System.Array.Empty<string>());
            }
        }

        public static string DegreeMinutesSeconds {
            get {
                return GetResourceString("DegreeMinutesSeconds", global::System.Array.Empty<string>());
            }
        }

        public static string DirectionEast {
            get {
                return GetResourceString("DirectionEast", global::System.Array.Empty<string>());
            }
        }

        public static string DirectionNorth {
            get {
                return GetResourceString("DirectionNorth", global::System.Array.Empty<string>());
            }
        }

        public static string DirectionSouth {
            get {
                return GetResourceString("DirectionSouth", global::System.Array.Empty<string>());
            }
        }

        public static string DirectionWest {
            get {
                return GetResourceString("DirectionWest", global::System.Array.Empty<string>());
            }
        }

        public static string RasterFunctions {
            get {
                return GetResourceString("RasterFunctions", global::System.Array.Empty<string>());
            }
        }

        public static string RestartTheme {
            get {
                return GetResourceString("RestartTheme", global::System.Array.Empty<string>());
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading", global::System.Array.Empty<string>());
            }
        }

        public static string Categories {
            get {
                return GetResourceString("Categories", global::System.Array.Empty<string>());
            }
        }

        public static string Tooltip_SearchInActivePortal {
            get {
                return GetResourceString("Tooltip_SearchInActivePortal", global::System.Array.Empty<string>());
            }
        }

        public static string Tooltip_SearchInOrganization {
            get {
                return GetResourceString("Tooltip_SearchInOrganization", global::System.Array.Empty<string>());
            }
        }

        public static string UnitAbbrevFootUS {
            get {
                return GetResourceString("UnitAbbrevFootUS", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidNameWithSpecialChars {
            get {
                return GetResourceString("InvalidNameWithSpecialChars", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidNameTitle {
            get {
                return GetResourceString("InvalidNameTitle", global::System.Array.Empty<string>());
            }
        }

        public static string ProgressStatusCompleted {
            get {
                return GetResourceString("ProgressStatusCompleted", global::System.Array.Empty<string>());
            }
        }

        public static string ProgressStatusFailed {
            get {
                return GetResourceString("ProgressStatusFailed", global::System.Array.Empty<string>());
            }
        }

        public static string ProgressStatusRunning {
            get {
                return GetResourceString("ProgressStatusRunning", global::System.Array.Empty<string>());
            }
        }

        public static string ProgressStopTooltip {
            get {
                return GetResourceString("ProgressStopTooltip", global::System.Array.Empty<string>());
            }
        }

        public static string ProgressStatusCanceling {
            get {
                return GetResourceString("ProgressStatusCanceling", global::System.Array.Empty<string>());
            }
        }

        public static string FailedToDeleteTitle {
            get {
                return GetResourceString("FailedToDeleteTitle", global::System.Array.Empty<string>());
            }
        }

        public static string IndexingIsGoingOnText {
            get {
                return GetResourceString("IndexingIsGoingOnText", global::System.Array.Empty<string>());
            }
        }

        public static string NoMatchingContentFound {
            get {
                return GetResourceString("NoMatchingContentFound", global::System.Array.Empty<string>());
            }
        }

        public static string UseServerManagerToDeleteMsg {
            get {
                return GetResourceString("UseServerManagerToDeleteMsg", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidNameWithSpace {
            get {
                return GetResourceString("InvalidNameWithSpace", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidPathMessage {
            get {
                return GetResourceString("InvalidPathMessage", global::System.Array.Empty<string>());
            }
        }

        public static string ReadOnlyTitleAppendage {
            get {
                return GetResourceString("ReadOnlyTitleAppendage", global::System.Array.Empty<string>());
            }
        }

        public static string BackupInProgressTitleAppendage {
            get {
                return GetResourceString("BackupInProgressTitleAppendage", global::System.Array.Empty<string>());
            }
        }

        public static string NoContentFound {
            get {
                return GetResourceString("NoContentFound", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidDefaultGDB {
            get {
                return GetResourceString("InvalidDefaultGDB", global::System.Array.Empty<string>());
            }
        }

        public static string InvalidDefaultToolbox {
            get {
                return GetResourceString("InvalidDefaultToolbox", global::System.Array.Empty<string>());
            }
        }

        public static string DefaultFolderNotExistMsg {
            get {
                return GetResourceString("DefaultFolderNotExistMsg", global::System.Array.Empty<string>());
            }
        }

        public static string BrowseDialogSelectItemToViewDetails {
            get {
                return GetResourceString("BrowseDialogSelectItemToViewDetails", global::System.Array.Empty<string>());
            }
        }

        public static string ProjectAlreadyInUse {
            get {
                return GetResourceString("ProjectAlreadyInUse", global::System.Array.Empty<string>());
            }
        }

        public static string MobileStyle {
            get {
                return GetResourceString("MobileStyle", global::System.Array.Empty<string>());
            }
        }

        public static string PersonalStyle {
            get {
                return GetResourceString("PersonalStyle", global::System.Array.Empty<string>());
            }
        }

        public static string SystemStyle {
            get {
                return GetResourceString("SystemStyle", global::System.Array.Empty<string>());
            }
        }
    }
}
