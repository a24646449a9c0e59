namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DataSourceViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.DataSourceViewRes", typeof(DataSourceViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Goes to the resource manager and fetches the current resource given the
        ///   passed resoure name and replaces the tokens with their values passed in.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var rVal = ResourceManager.GetString(key, culture);
            for(var i = 0; i < tokens.Length; i += 2)
                rVal = rVal.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    rVal = System.Text.RegularExpressions.Regex.Replace(rVal, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                { 
                }
            }            
            return rVal;
        }
        
        public static string AngularUnit {
            get {
                return GetResourceString("AngularUnit");
            }
        }
        
        public static string CentralMeridian {
            get {
                return GetResourceString("CentralMeridian");
            }
        }
        
        public static string DataSourceSummary_CopyToClipboard_Tooltip {
            get {
                return GetResourceString("DataSourceSummary_CopyToClipboard_Tooltip");
            }
        }
        
        public static string DataSource {
            get {
                return GetResourceString("DataSource");
            }
        }
        
        public static string DataSourceSummary {
            get {
                return GetResourceString("DataSourceSummary");
            }
        }
        
        public static string Datum {
            get {
                return GetResourceString("Datum");
            }
        }
        
        public static string Empty {
            get {
                return GetResourceString("Empty");
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }
        
        public static string ExtentBottom {
            get {
                return GetResourceString("ExtentBottom");
            }
        }
        
        public static string ExtentLeft {
            get {
                return GetResourceString("ExtentLeft");
            }
        }
        
        public static string ExtentRight {
            get {
                return GetResourceString("ExtentRight");
            }
        }
        
        public static string ExtentTop {
            get {
                return GetResourceString("ExtentTop");
            }
        }
        
        public static string FalseEasting {
            get {
                return GetResourceString("FalseEasting");
            }
        }
        
        public static string FalseNorthing {
            get {
                return GetResourceString("FalseNorthing");
            }
        }
        
        public static string GeoCoordSys {
            get {
                return GetResourceString("GeoCoordSys");
            }
        }
        
        public static string LattitudeOrigin {
            get {
                return GetResourceString("LattitudeOrigin");
            }
        }
        
        public static string LinearUnit {
            get {
                return GetResourceString("LinearUnit");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string PrimeMeridian {
            get {
                return GetResourceString("PrimeMeridian");
            }
        }
        
        public static string ProjectedCoordSys {
            get {
                return GetResourceString("ProjectedCoordSys");
            }
        }
        
        public static string Projection {
            get {
                return GetResourceString("Projection");
            }
        }
        
        public static string RasterInfo {
            get {
                return GetResourceString("RasterInfo");
            }
        }
        
        public static string ScaleFactor {
            get {
                return GetResourceString("ScaleFactor");
            }
        }
        
        public static string ServiceCapabilities {
            get {
                return GetResourceString("ServiceCapabilities");
            }
        }
        
        public static string SetDataSource {
            get {
                return GetResourceString("SetDataSource");
            }
        }
        
        public static string SetDataSourceToolTip {
            get {
                return GetResourceString("SetDataSourceToolTip");
            }
        }
        
        public static string SpatialReference {
            get {
                return GetResourceString("SpatialReference");
            }
        }
        
        public static string RecalcExtentToolTip {
            get {
                return GetResourceString("RecalcExtentToolTip");
            }
        }
        
        public static string SpatialRefExtentToolTip {
            get {
                return GetResourceString("SpatialRefExtentToolTip");
            }
        }
        
        public static string CoordsHaveMValue {
            get {
                return GetResourceString("CoordsHaveMValue");
            }
        }
        
        public static string CoordsHaveZValue {
            get {
                return GetResourceString("CoordsHaveZValue");
            }
        }
        
        public static string DataType {
            get {
                return GetResourceString("DataType");
            }
        }
        
        public static string GeometryType {
            get {
                return GetResourceString("GeometryType");
            }
        }
        
        public static string ShapeFile {
            get {
                return GetResourceString("ShapeFile");
            }
        }
        
        public static string Database {
            get {
                return GetResourceString("Database");
            }
        }
        
        public static string FeatureClass {
            get {
                return GetResourceString("FeatureClass");
            }
        }
        
        public static string FeatureType {
            get {
                return GetResourceString("FeatureType");
            }
        }
        
        public static string DatabasePlatform {
            get {
                return GetResourceString("DatabasePlatform");
            }
        }
        
        public static string AuthenticationType {
            get {
                return GetResourceString("AuthenticationType");
            }
        }
        
        public static string ConnectionProperties {
            get {
                return GetResourceString("ConnectionProperties");
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        public static string FeatureDataset {
            get {
                return GetResourceString("FeatureDataset");
            }
        }
        
        public static string Server {
            get {
                return GetResourceString("Server");
            }
        }
        
        public static string UserName {
            get {
                return GetResourceString("UserName");
            }
        }
        
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }
        
        public static string Client {
            get {
                return GetResourceString("Client");
            }
        }
        
        public static string FileFormat {
            get {
                return GetResourceString("FileFormat");
            }
        }
        
        public static string HasObjectIdField {
            get {
                return GetResourceString("HasObjectIdField");
            }
        }
        
        public static string IsCached {
            get {
                return GetResourceString("IsCached");
            }
        }
        
        public static string LayerName {
            get {
                return GetResourceString("LayerName");
            }
        }
        
        public static string ServiceName {
            get {
                return GetResourceString("ServiceName");
            }
        }
        
        public static string TableName {
            get {
                return GetResourceString("TableName");
            }
        }
        
        public static string TableType {
            get {
                return GetResourceString("TableType");
            }
        }
        
        public static string CellSize {
            get {
                return GetResourceString("CellSize");
            }
        }
        
        public static string ColumnsAndRows {
            get {
                return GetResourceString("ColumnsAndRows");
            }
        }
        
        public static string DataRepresentationType {
            get {
                return GetResourceString("DataRepresentationType");
            }
        }
        
        public static string ItemMetadataLevel {
            get {
                return GetResourceString("ItemMetadataLevel");
            }
        }
        
        public static string NumberBands {
            get {
                return GetResourceString("NumberBands");
            }
        }
        
        public static string AntiAliasing {
            get {
                return GetResourceString("AntiAliasing");
            }
        }
        
        public static string CachedScalesAt {
            get {
                return GetResourceString("CachedScalesAt");
            }
        }
        
        public static string Catalog {
            get {
                return GetResourceString("Catalog");
            }
        }
        
        public static string DataFindQuery {
            get {
                return GetResourceString("DataFindQuery");
            }
        }
        
        public static string Identify {
            get {
                return GetResourceString("Identify");
            }
        }
        
        public static string IdentifyRelatedRecords {
            get {
                return GetResourceString("IdentifyRelatedRecords");
            }
        }
        
        public static string Image {
            get {
                return GetResourceString("Image");
            }
        }
        
        public static string ImageHeight {
            get {
                return GetResourceString("ImageHeight");
            }
        }
        
        public static string ImageWidth {
            get {
                return GetResourceString("ImageWidth");
            }
        }
        
        public static string LegendInformation {
            get {
                return GetResourceString("LegendInformation");
            }
        }
        
        public static string LevelOfDetail {
            get {
                return GetResourceString("LevelOfDetail");
            }
        }
        
        public static string MapDisplay {
            get {
                return GetResourceString("MapDisplay");
            }
        }
        
        public static string MaxImageHeight {
            get {
                return GetResourceString("MaxImageHeight");
            }
        }
        
        public static string MaxImageWidth {
            get {
                return GetResourceString("MaxImageWidth");
            }
        }
        
        public static string MaxNumItemsDownPerRequest {
            get {
                return GetResourceString("MaxNumItemsDownPerRequest");
            }
        }
        
        public static string MaxNumRastersPerMosaic {
            get {
                return GetResourceString("MaxNumRastersPerMosaic");
            }
        }
        
        public static string MaxNumRecords {
            get {
                return GetResourceString("MaxNumRecords");
            }
        }
        
        public static string MaxRequestSize {
            get {
                return GetResourceString("MaxRequestSize");
            }
        }
        
        public static string Mensuration {
            get {
                return GetResourceString("Mensuration");
            }
        }
        
        public static string Metadata {
            get {
                return GetResourceString("Metadata");
            }
        }
        
        public static string OperationsAllowed {
            get {
                return GetResourceString("OperationsAllowed");
            }
        }
        
        public static string QueryIdentify {
            get {
                return GetResourceString("QueryIdentify");
            }
        }
        
        public static string Restriction {
            get {
                return GetResourceString("Restriction");
            }
        }
        
        public static string SupportDynamicLayers {
            get {
                return GetResourceString("SupportDynamicLayers");
            }
        }
        
        public static string SupportsTime {
            get {
                return GetResourceString("SupportsTime");
            }
        }
        
        public static string TextAntiAliasing {
            get {
                return GetResourceString("TextAntiAliasing");
            }
        }
        
        public static string NA {
            get {
                return GetResourceString("NA");
            }
        }
        
        public static string BrowseDataSource {
            get {
                return GetResourceString("BrowseDataSource");
            }
        }
        
        public static string UnknownCoordSys {
            get {
                return GetResourceString("UnknownCoordSys");
            }
        }
        
        public static string QuestionMark {
            get {
                return GetResourceString("QuestionMark");
            }
        }
        
        public static string LevelID {
            get {
                return GetResourceString("LevelID");
            }
        }
        
        public static string Resolution {
            get {
                return GetResourceString("Resolution");
            }
        }
        
        public static string Scale {
            get {
                return GetResourceString("Scale");
            }
        }
        
        public static string DataSourceUnavailable {
            get {
                return GetResourceString("DataSourceUnavailable");
            }
        }
        
        public static string Location {
            get {
                return GetResourceString("Location");
            }
        }
        
        public static string EventKeyField {
            get {
                return GetResourceString("EventKeyField");
            }
        }
        
        public static string FromField {
            get {
                return GetResourceString("FromField");
            }
        }
        
        public static string LocationField {
            get {
                return GetResourceString("LocationField");
            }
        }
        
        public static string OffsetField {
            get {
                return GetResourceString("OffsetField");
            }
        }
        
        public static string RouteKeyField {
            get {
                return GetResourceString("RouteKeyField");
            }
        }
        
        public static string RouteRef {
            get {
                return GetResourceString("RouteRef");
            }
        }
        
        public static string Table {
            get {
                return GetResourceString("Table");
            }
        }
        
        public static string ToField {
            get {
                return GetResourceString("ToField");
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        public static string XField {
            get {
                return GetResourceString("XField");
            }
        }
        
        public static string YField {
            get {
                return GetResourceString("YField");
            }
        }
        
        public static string ArcGISGlobeService {
            get {
                return GetResourceString("ArcGISGlobeService");
            }
        }
        
        public static string ArcGISMapService {
            get {
                return GetResourceString("ArcGISMapService");
            }
        }
        
        public static string FeatureServiceFeatureClass {
            get {
                return GetResourceString("FeatureServiceFeatureClass");
            }
        }
        
        public static string FGDBFeatureClass {
            get {
                return GetResourceString("FGDBFeatureClass");
            }
        }
        
        public static string NetCDFFeatureClass {
            get {
                return GetResourceString("NetCDFFeatureClass");
            }
        }
        
        public static string QueryFeatureClass {
            get {
                return GetResourceString("QueryFeatureClass");
            }
        }
        
        public static string RouteEventSource {
            get {
                return GetResourceString("RouteEventSource");
            }
        }
        
        public static string SDEFeatureClass {
            get {
                return GetResourceString("SDEFeatureClass");
            }
        }
        
        public static string ShapeFileFeatureClass {
            get {
                return GetResourceString("ShapeFileFeatureClass");
            }
        }
        
        public static string TiledInternetLayer {
            get {
                return GetResourceString("TiledInternetLayer");
            }
        }
        
        public static string WMSService {
            get {
                return GetResourceString("WMSService");
            }
        }
        
        public static string WMTSService {
            get {
                return GetResourceString("WMTSService");
            }
        }
        
        public static string XYEventSource {
            get {
                return GetResourceString("XYEventSource");
            }
        }
        
        public static string DBAuth {
            get {
                return GetResourceString("DBAuth");
            }
        }
        
        public static string OSA {
            get {
                return GetResourceString("OSA");
            }
        }
        
        public static string Provider {
            get {
                return GetResourceString("Provider");
            }
        }
        
        public static string LayerTypeAnnotation {
            get {
                return GetResourceString("LayerTypeAnnotation");
            }
        }
        
        public static string LayerTypeAnnotationSubLayer {
            get {
                return GetResourceString("LayerTypeAnnotationSubLayer");
            }
        }
        
        public static string LayerTypeDimension {
            get {
                return GetResourceString("LayerTypeDimension");
            }
        }
        
        public static string LayerTypeFacilityNetwork {
            get {
                return GetResourceString("LayerTypeFacilityNetwork");
            }
        }
        
        public static string LayerTypeFeature {
            get {
                return GetResourceString("LayerTypeFeature");
            }
        }
        
        public static string LayerTypeMosaic {
            get {
                return GetResourceString("LayerTypeMosaic");
            }
        }
        
        public static string LayerTypeNA {
            get {
                return GetResourceString("LayerTypeNA");
            }
        }
        
        public static string LayerTypeNetworkDataset {
            get {
                return GetResourceString("LayerTypeNetworkDataset");
            }
        }
        
        public static string LayerTypeParcelFabric {
            get {
                return GetResourceString("LayerTypeParcelFabric");
            }
        }
        
        public static string LayerTypeRasterCatalog {
            get {
                return GetResourceString("LayerTypeRasterCatalog");
            }
        }
        
        public static string LayerTypeTerrain {
            get {
                return GetResourceString("LayerTypeTerrain");
            }
        }
        
        public static string LayerTypeTin {
            get {
                return GetResourceString("LayerTypeTin");
            }
        }
        
        public static string BandMetadata {
            get {
                return GetResourceString("BandMetadata");
            }
        }
        
        public static string BandName {
            get {
                return GetResourceString("BandName");
            }
        }
        
        public static string DataSourceImageService {
            get {
                return GetResourceString("DataSourceImageService");
            }
        }
        
        public static string Max {
            get {
                return GetResourceString("Max");
            }
        }
        
        public static string Mean {
            get {
                return GetResourceString("Mean");
            }
        }
        
        public static string Min {
            get {
                return GetResourceString("Min");
            }
        }
        
        public static string NoStats {
            get {
                return GetResourceString("NoStats");
            }
        }
        
        public static string PropertyHeader {
            get {
                return GetResourceString("PropertyHeader");
            }
        }
        
        public static string RadianceBias {
            get {
                return GetResourceString("RadianceBias");
            }
        }
        
        public static string RadianceGain {
            get {
                return GetResourceString("RadianceGain");
            }
        }
        
        public static string RasterMetadata {
            get {
                return GetResourceString("RasterMetadata");
            }
        }
        
        public static string ReflectanceBias {
            get {
                return GetResourceString("ReflectanceBias");
            }
        }
        
        public static string ReflectanceGain {
            get {
                return GetResourceString("ReflectanceGain");
            }
        }
        
        public static string SolarIrradiance {
            get {
                return GetResourceString("SolarIrradiance");
            }
        }
        
        public static string Statistics {
            get {
                return GetResourceString("Statistics");
            }
        }
        
        public static string StatsInfo {
            get {
                return GetResourceString("StatsInfo");
            }
        }
        
        public static string StatsParams {
            get {
                return GetResourceString("StatsParams");
            }
        }
        
        public static string StdDev {
            get {
                return GetResourceString("StdDev");
            }
        }
        
        public static string WavelengthMax {
            get {
                return GetResourceString("WavelengthMax");
            }
        }
        
        public static string WavelengthMin {
            get {
                return GetResourceString("WavelengthMin");
            }
        }
        
        public static string DetailsNotAvailable {
            get {
                return GetResourceString("DetailsNotAvailable");
            }
        }
        
        public static string SupportedCoordinateSystems {
            get {
                return GetResourceString("SupportedCoordinateSystems");
            }
        }
        
        public static string LayerChangingDatasourceError {
            get {
                return GetResourceString("LayerChangingDatasourceError");
            }
        }
        
        public static string TableChangingDatasourceError {
            get {
                return GetResourceString("TableChangingDatasourceError");
            }
        }
        
        public static string DomainResolutionTolerance {
            get {
                return GetResourceString("DomainResolutionTolerance");
            }
        }
        
        public static string MaxM {
            get {
                return GetResourceString("MaxM");
            }
        }
        
        public static string MaxX {
            get {
                return GetResourceString("MaxX");
            }
        }
        
        public static string MaxY {
            get {
                return GetResourceString("MaxY");
            }
        }
        
        public static string MaxZ {
            get {
                return GetResourceString("MaxZ");
            }
        }
        
        public static string MinM {
            get {
                return GetResourceString("MinM");
            }
        }
        
        public static string MinX {
            get {
                return GetResourceString("MinX");
            }
        }
        
        public static string MinY {
            get {
                return GetResourceString("MinY");
            }
        }
        
        public static string MinZ {
            get {
                return GetResourceString("MinZ");
            }
        }
        
        public static string XYResolution {
            get {
                return GetResourceString("XYResolution");
            }
        }
        
        public static string XYTolerance {
            get {
                return GetResourceString("XYTolerance");
            }
        }
        
        public static string MResolution {
            get {
                return GetResourceString("MResolution");
            }
        }
        
        public static string MTolerance {
            get {
                return GetResourceString("MTolerance");
            }
        }
        
        public static string ZResolution {
            get {
                return GetResourceString("ZResolution");
            }
        }
        
        public static string ZTolerance {
            get {
                return GetResourceString("ZTolerance");
            }
        }
        
        public static string ObjectClassID {
            get {
                return GetResourceString("ObjectClassID");
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }
        
        public static string Query {
            get {
                return GetResourceString("Query");
            }
        }
        
        public static string EditQuery {
            get {
                return GetResourceString("EditQuery");
            }
        }
        
        public static string NetworkAnalysisDatasourceHeader {
            get {
                return GetResourceString("NetworkAnalysisDatasourceHeader");
            }
        }
        
        public static string Annotation {
            get {
                return GetResourceString("Annotation");
            }
        }
        
        public static string AnnotationCreatedWithNewFeatures {
            get {
                return GetResourceString("AnnotationCreatedWithNewFeatures");
            }
        }
        
        public static string AnnotationSymbolIDRequired {
            get {
                return GetResourceString("AnnotationSymbolIDRequired");
            }
        }
        
        public static string AnnotationUpdateWithShape {
            get {
                return GetResourceString("AnnotationUpdateWithShape");
            }
        }
        
        public static string FeatureLinkedAnno {
            get {
                return GetResourceString("FeatureLinkedAnno");
            }
        }
        
        public static string LabelEngine {
            get {
                return GetResourceString("LabelEngine");
            }
        }
        
        public static string LabelEngineMaplex {
            get {
                return GetResourceString("LabelEngineMaplex");
            }
        }
        
        public static string LabelEngineStandard {
            get {
                return GetResourceString("LabelEngineStandard");
            }
        }
        
        public static string RelatedFeatureClassName {
            get {
                return GetResourceString("RelatedFeatureClassName");
            }
        }
        
        public static string AnnotationRelatedFeatureClassName {
            get {
                return GetResourceString("AnnotationRelatedFeatureClassName");
            }
        }
        
        public static string Subtype {
            get {
                return GetResourceString("Subtype");
            }
        }
        
        public static string AnnotationUpgraded {
            get {
                return GetResourceString("AnnotationUpgraded");
            }
        }
        
        public static string Dimensions {
            get {
                return GetResourceString("Dimensions");
            }
        }
        
        public static string DimensionsUpgraded {
            get {
                return GetResourceString("DimensionsUpgraded");
            }
        }
        
        public static string MapMemberChangingDatasourceError {
            get {
                return GetResourceString("MapMemberChangingDatasourceError");
            }
        }
        
        public static string VideoChangingDatasourceError {
            get {
                return GetResourceString("VideoChangingDatasourceError");
            }
        }
        
        public static string FeatureClassNoSubtypes {
            get {
                return GetResourceString("FeatureClassNoSubtypes");
            }
        }
        
        public static string Undefined {
            get {
                return GetResourceString("Undefined");
            }
        }
        
        public static string StatisticsMissing {
            get {
                return GetResourceString("StatisticsMissing");
            }
        }
        
        public static string StatisticsOutOfDate {
            get {
                return GetResourceString("StatisticsOutOfDate");
            }
        }
        
        public static string StatisticsUpToDate {
            get {
                return GetResourceString("StatisticsUpToDate");
            }
        }
        
        public static string IntegratedMeshModLayerDataSourceRepair {
            get {
                return GetResourceString("IntegratedMeshModLayerDataSourceRepair");
            }
        }
        
        public static string VoxelLayerDataSourceNotCompatible {
            get {
                return GetResourceString("VoxelLayerDataSourceNotCompatible");
            }
        }
        
        public static string DSE_FindClearTooltip {
            get {
                return GetResourceString("DSE_FindClearTooltip");
            }
        }
        
        public static string DSE_FindCloseTooltip {
            get {
                return GetResourceString("DSE_FindCloseTooltip");
            }
        }
        
        public static string DSE_FindReplaceAllTooltip {
            get {
                return GetResourceString("DSE_FindReplaceAllTooltip");
            }
        }
        
        public static string DSE_FindTooltip {
            get {
                return GetResourceString("DSE_FindTooltip");
            }
        }
        
        public static string DSE_ColumnHeader_Container {
            get {
                return GetResourceString("DSE_ColumnHeader_Container");
            }
        }
        
        public static string DSE_ColumnHeader_CurrentPath {
            get {
                return GetResourceString("DSE_ColumnHeader_CurrentPath");
            }
        }
        
        public static string DSE_ColumnHeader_ItemName {
            get {
                return GetResourceString("DSE_ColumnHeader_ItemName");
            }
        }
        
        public static string DSE_ColumnHeader_ItemType {
            get {
                return GetResourceString("DSE_ColumnHeader_ItemType");
            }
        }
        
        public static string DSE_ColumnHeader_NewPath {
            get {
                return GetResourceString("DSE_ColumnHeader_NewPath");
            }
        }
        
        public static string DSE_ColumnHeader_Status {
            get {
                return GetResourceString("DSE_ColumnHeader_Status");
            }
        }
        
        public static string DSE_SelectDataSourceTitle {
            get {
                return GetResourceString("DSE_SelectDataSourceTitle");
            }
        }
        
        public static string DSE_UpdateDataSourcesLabel {
            get {
                return GetResourceString("DSE_UpdateDataSourcesLabel");
            }
        }
        
        public static string DSE_DataSourcesEditingNotSupportedMessage {
            get {
                return GetResourceString("DSE_DataSourcesEditingNotSupportedMessage");
            }
        }
        
        public static string DSE_UpdateOperation_Category {
            get {
                return GetResourceString("DSE_UpdateOperation_Category");
            }
        }
        
        public static string DSE_UpdateOperation_Name {
            get {
                return GetResourceString("DSE_UpdateOperation_Name");
            }
        }
        
        public static string DSE_FindReplaceTooltip {
            get {
                return GetResourceString("DSE_FindReplaceTooltip");
            }
        }
        
        public static string DSE_DataSourcesUncommitedMessage {
            get {
                return GetResourceString("DSE_DataSourcesUncommitedMessage");
            }
        }
        
        public static string DSE_FindReplaceSelectedItems {
            get {
                return GetResourceString("DSE_FindReplaceSelectedItems");
            }
        }
        
        public static string DSE_FindReplaceSelectedItemsTooltip {
            get {
                return GetResourceString("DSE_FindReplaceSelectedItemsTooltip");
            }
        }
        
        public static string DSE_SelectDataSourceTooltip {
            get {
                return GetResourceString("DSE_SelectDataSourceTooltip");
            }
        }
        
        public static string DSE_UnsupportedDataSourcesMessage {
            get {
                return GetResourceString("DSE_UnsupportedDataSourcesMessage");
            }
        }
        
        public static string DSE_FindHint {
            get {
                return GetResourceString("DSE_FindHint");
            }
        }
        
        public static string DSE_ReplaceHint {
            get {
                return GetResourceString("DSE_ReplaceHint");
            }
        }
        
        public static string DSE_UpdateDataSourcesTitle {
            get {
                return GetResourceString("DSE_UpdateDataSourcesTitle");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string ExtentMaxM {
            get {
                return GetResourceString("ExtentMaxM");
            }
        }
        
        public static string ExtentMaxZ {
            get {
                return GetResourceString("ExtentMaxZ");
            }
        }
        
        public static string ExtentMinM {
            get {
                return GetResourceString("ExtentMinM");
            }
        }
        
        public static string ExtentMinZ {
            get {
                return GetResourceString("ExtentMinZ");
            }
        }
        
        public static string HasMKey {
            get {
                return GetResourceString("HasMKey");
            }
        }
        
        public static string HasZKey {
            get {
                return GetResourceString("HasZKey");
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string DSE_ApplyFailed {
            get {
                return GetResourceString("DSE_ApplyFailed");
            }
        }
       
        public static string DSE_ApplySucceeded {
            get {
                return GetResourceString("DSE_ApplySucceeded");
            }
        }
        
        public static string DSE_FindReplace {
            get {
                return GetResourceString("DSE_FindReplace");
            }
        }
        
        public static string DSE_NoMatch {
            get {
                return GetResourceString("DSE_NoMatch");
            }
        }
        
        public static string DSE_ReplacedStatus {
            get {
                return GetResourceString("DSE_ReplacedStatus");
            }
        }
        
        public static string DSE_SupportedItems {
            get {
                return GetResourceString("DSE_SupportedItems");
            }
        }
        
        public static string DSE_Title {
            get {
                return GetResourceString("DSE_Title");
            }
        }
        
        public static string DSE_UnsupportedItems {
            get {
                return GetResourceString("DSE_UnsupportedItems");
            }
        }
        
        public static string DSE_LoadingMessage {
            get {
                return GetResourceString("DSE_LoadingMessage");
            }
        }
        
        public static string DataSourceCannotChange {
            get {
                return GetResourceString("DataSourceCannotChange");
            }
        }
        
        public static string DataSourceLayerEdited {
            get {
                return GetResourceString("DataSourceLayerEdited");
            }
        }
        
        public static string DataSourceUpdating {
            get {
                return GetResourceString("DataSourceUpdating");
            }
        }
        
        public static string DataSourceQueryWorkspace {
            get {
                return GetResourceString("DataSourceQueryWorkspace");
            }
        }
        
        public static string WorkspacePath {
            get {
                return GetResourceString("WorkspacePath");
            }
        }
        
        public static string WorkspaceType {
            get {
                return GetResourceString("WorkspaceType");
            }
        }
        
        public static string MaterializedViewName {
            get {
                return GetResourceString("MaterializedViewName");
            }
        }
        
        public static string RepairMap {
            get {
                return GetResourceString("RepairMap");
            }
        }
        
        public static string RepairMapUpdateCIM {
            get {
                return GetResourceString("RepairMapUpdateCIM");
            }
        }
        
        public static string ItemUpdateFailed {
            get {
                return GetResourceString("ItemUpdateFailed");
            }
        }
        
        public static string SelectedStatusFormatter {
            get {
                return GetResourceString("SelectedStatusFormatter");
            }
        }
        
        public static string ExclusionSelectionWarning {
            get {
                return GetResourceString("ExclusionSelectionWarning");
            }
        }
        
        public static string ExclusionSetWarning {
            get {
                return GetResourceString("ExclusionSetWarning");
            }
        }
        
        public static string SelectionSetWarning {
            get {
                return GetResourceString("SelectionSetWarning");
            }
        }
        
        public static string PyramidMissing {
            get {
                return GetResourceString("PyramidMissing");
            }
        }
        
        public static string PyramidOutOfDate {
            get {
                return GetResourceString("PyramidOutOfDate");
            }
        }
        
        public static string PyramidStatus {
            get {
                return GetResourceString("PyramidStatus");
            }
        }
        
        public static string PyramidUpToDate {
            get {
                return GetResourceString("PyramidUpToDate");
            }
        }
        
        public static string AnnotationCIMVersion10xFormat {
            get {
                return GetResourceString("AnnotationCIMVersion10xFormat");
            }
        }
        
        public static string AnnotationCIMVersionLabel {
            get {
                return GetResourceString("AnnotationCIMVersionLabel");
            }
        }
        
        public static string AnnotationCIMVersionProFormat {
            get {
                return GetResourceString("AnnotationCIMVersionProFormat");
            }
        }
        
        public static string DimensionsCIMVersionLabel {
            get {
                return GetResourceString("DimensionsCIMVersionLabel");
            }
        }
        
        public static string VerticalUnitOverride {
            get {
                return GetResourceString("VerticalUnitOverride");
            }
        }
        
        public static string ProgramInfo {
            get {
                return GetResourceString("ProgramInfo");
            }
        }
        
        public static string StreamMetadata {
            get {
                return GetResourceString("StreamMetadata");
            }
        }
        
        public static string FrameInfo {
            get {
                return GetResourceString("FrameInfo");
            }
        }
        
        public static string StandaloneVideoDatasourceError {
            get {
                return GetResourceString("StandaloneVideoDatasourceError");
            }
        }
        
        public static string PyramidNotApplicable {
            get {
                return GetResourceString("PyramidNotApplicable");
            }
        }
        
        public static string DSE_ApplyProgressorMessage {
            get {
                return GetResourceString("DSE_ApplyProgressorMessage");
            }
        }
        
        public static string DSE_ValidateApplyProgressorMessage {
            get {
                return GetResourceString("DSE_ValidateApplyProgressorMessage");
            }
        }
        
        public static string ClipboardFormatBandStats {
            get {
                return GetResourceString("ClipboardFormatBandStats");
            }
        }
        
        public static string ClipboardFormatExtent {
            get {
                return GetResourceString("ClipboardFormatExtent");
            }
        }
        
        public static string ClipboardFormatLevelOfDetail {
            get {
                return GetResourceString("ClipboardFormatLevelOfDetail");
            }
        }
        
        public static string ClipboardFormatNameValuePair {
            get {
                return GetResourceString("ClipboardFormatNameValuePair");
            }
        }
        
        public static string UpdateExtent {
            get {
                return GetResourceString("UpdateExtent");
            }
        }
        
        public static string UpdateExtentToolTip {
            get {
                return GetResourceString("UpdateExtentToolTip");
            }
        }
        
        public static string LayerUpdatingExtentError {
            get {
                return GetResourceString("LayerUpdatingExtentError");
            }
        }
        
        public static string UpdateExtentDisabledToolTip {
            get {
                return GetResourceString("UpdateExtentDisabledToolTip");
            }
        }
        
        public static string UnableToEditQuery {
            get {
                return GetResourceString("UnableToEditQuery");
            }
        }
        
        public static string UpdatingDataSource {
            get {
                return GetResourceString("UpdatingDataSource");
            }
        }
        
        public static string TableNoSubtypes {
            get {
                return GetResourceString("TableNoSubtypes");
            }
        }
        
        public static string FeatureClassNotMAware {
            get {
                return GetResourceString("FeatureClassNotMAware");
            }
        }
        
        public static string DSE_RouteFeatureClassApplyFailed {
            get {
                return GetResourceString("DSE_RouteFeatureClassApplyFailed");
            }
        }
        
        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }
        
        public static string Variables {
            get {
                return GetResourceString("Variables");
            }
        }
        
        public static string VoxelInformation {
            get {
                return GetResourceString("VoxelInformation");
            }
        }
        
        public static string VoxelLearnMoreAboutZInterval {
            get {
                return GetResourceString("VoxelLearnMoreAboutZInterval");
            }
        }
        
        public static string VoxelLearnMoreAboutVoxelOrigin {
            get {
                return GetResourceString("VoxelLearnMoreAboutVoxelOrigin");
            }
        }
        
        public static string ClipboardFormatBandMetadata {
            get {
                return GetResourceString("ClipboardFormatBandMetadata");
            }
        }
        
        public static string FeatureSceneLayerMaskLayerDataSourceRepair {
            get {
                return GetResourceString("FeatureSceneLayerMaskLayerDataSourceRepair");
            }
        }
    }
}
