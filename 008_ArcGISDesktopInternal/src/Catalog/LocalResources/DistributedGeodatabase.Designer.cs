namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DistributedGeodatabase {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.DistributedGeodatabase", typeof(DistributedGeodatabase).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }

            // Replace 'ArcGIS Pro' with the actual running app name
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try {
                    value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }

            return value;
        }

        public static string AddressLocator {
            get {
                return GetResourceString("AddressLocator");
            }
        }
        
        public static string AddToCurrentMap {
            get {
                return GetResourceString("AddToCurrentMap");
            }
        }
        
        public static string AddToNewMap {
            get {
                return GetResourceString("AddToNewMap");
            }
        }

        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        public static string AllFeatures {
            get {
                return GetResourceString("AllFeatures");
            }
        }
        
        public static string AllFeaturesQuery {
            get {
                return GetResourceString("AllFeaturesQuery");
            }
        }
        
        public static string AllRecords {
            get {
                return GetResourceString("AllRecords");
            }
        }
        
        public static string AllRecordsQuery {
            get {
                return GetResourceString("AllRecordsQuery");
            }
        }
        
        public static string AllTypes {
            get {
                return GetResourceString("AllTypes");
            }
        }
        
        public static string Archiving {
            get {
                return GetResourceString("Archiving");
            }
        }
        
        public static string Backward {
            get {
                return GetResourceString("Backward");
            }
        }

        public static string BimFile {
            get {
                return GetResourceString("BimFile");
            }
        }

        public static string Browse {
            get {
                return GetResourceString("Browse");
            }
        }

        public static string ByDate {
            get {
                return GetResourceString("ByDate");
            }
        }

        public static string ByName {
            get {
                return GetResourceString("ByName");
            }
        }
        
        public static string ByOwner {
            get {
                return GetResourceString("ByOwner");
            }
        }
        
        public static string ByRole {
            get {
                return GetResourceString("ByRole");
            }
        }
        
        public static string ByVersion {
            get {
                return GetResourceString("ByVersion");
            }
        }
        
        public static string CadastralFabric {
            get {
                return GetResourceString("CadastralFabric");
            }
        }
        
        public static string CadDrawingDataset {
            get {
                return GetResourceString("CadDrawingDataset");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string CheckOut {
            get {
                return GetResourceString("CheckOut");
            }
        }
        
        public static string CheckoutReplica {
            get {
                return GetResourceString("CheckoutReplica");
            }
        }

        public static string Child {
            get {
                return GetResourceString("Child");
            }
        }
        
        public static string Conflict {
            get {
                return GetResourceString("Conflict");
            }
        }
        
        public static string Conflicts {
            get {
                return GetResourceString("Conflicts");
            }
        }
        
        public static string Container {
            get {
                return GetResourceString("Container");
            }
        }
        
        public static string Created {
            get {
                return GetResourceString("Created");
            }
        }

        public static string CollapseAll {
            get {
                return GetResourceString("CollapseAll");
            }
        }

        public static string CreateReplica {
            get {
                return GetResourceString("CreateReplica");
            }
        }
        
        public static string CurrentGeneration {
            get {
                return GetResourceString("CurrentGeneration");
            }
        }
        
        public static string Data {
            get {
                return GetResourceString("Data");
            }
        }
        
        public static string DataReceiver {
            get {
                return GetResourceString("DataReceiver");
            }
        }
        
        public static string DataSender {
            get {
                return GetResourceString("DataSender");
            }
        }
        
        public static string DateCreated {
            get {
                return GetResourceString("DateCreated");
            }
        }
        
        public static string DiagramDataset {
            get {
                return GetResourceString("DiagramDataset");
            }
        }
        
        public static string DiagramFolder {
            get {
                return GetResourceString("DiagramFolder");
            }
        }
        
        public static string Direction {
            get {
                return GetResourceString("Direction");
            }
        }
        
        public static string Debug {
            get {
                return GetResourceString("Debug");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ErrorReport {
            get {
                return GetResourceString("ErrorReport");
            }
        }

        public static string Error_ReplicaAddCurrentMapGeneral {
            get {
                return GetResourceString("Error_ReplicaAddCurrentMapGeneral");
            }
        }

        public static string Error_ReplicaAddCurrentMapIncomplete {
            get {
                return GetResourceString("Error_ReplicaAddCurrentMapIncomplete");
            }
        }
        
        public static string Error_ReplicaAddNewMapGeneral {
            get {
                return GetResourceString("Error_ReplicaAddNewMapGeneral");
            }
        }

        public static string Error_ReplicaAddNewMapIncomplete {
            get {
                return GetResourceString("Error_ReplicaAddNewMapIncomplete");
            }
        }
        
        public static string Error_ReplicaRefresh {
            get {
                return GetResourceString("Error_ReplicaRefresh");
            }
        }
        
        public static string Error_ReplicaValidation {
            get {
                return GetResourceString("Error_ReplicaValidation");
            }
        }

        public static string Error_UnregisterReplica {
            get {
                return GetResourceString("Error_UnregisterReplica");
            }
        }
        
        public static string Event {
            get {
                return GetResourceString("Event");
            }
        }
        
        public static string ExpandAll {
            get {
                return GetResourceString("ExpandAll");
            }
        }
        
        public static string FacilityNetwork {
            get {
                return GetResourceString("FacilityNetwork");
            }
        }

        public static string FeatureClass {
            get {
                return GetResourceString("FeatureClass");
            }
        }
        
        public static string FeatureClassRepresentation {
            get {
                return GetResourceString("FeatureClassRepresentation");
            }
        }
        
        public static string FeatureDataset {
            get {
                return GetResourceString("FeatureDataset");
            }
        }
        
        public static string Forward {
            get {
                return GetResourceString("Forward");
            }
        }
        
        public static string Full {
            get {
                return GetResourceString("Full");
            }
        }
        
        public static string GenerationLastMessage {
            get {
                return GetResourceString("GenerationLastMessage");
            }
        }
        
        public static string GeoDataset {
            get {
                return GetResourceString("GeoDataset");
            }
        }
        
        public static string GeometricNetwork {
            get {
                return GetResourceString("GeometricNetwork");
            }
        }
        
        public static string LasDataset {
            get {
                return GetResourceString("LasDataset");
            }
        }
        
        public static string LastGeneration {
            get {
                return GetResourceString("LastGeneration");
            }
        }

        public static string Layer {
            get {
                return GetResourceString("Layer");
            }
        }

        public static string Layout {
            get {
                return GetResourceString("Layout");
            }
        }

        public static string InfoDetailed {
            get {
                return GetResourceString("InfoDetailed");
            }
        }

        public static string InfoSimple {
            get {
                return GetResourceString("InfoSimple");
            }
        }

        public static string InfoStandard {
            get {
                return GetResourceString("InfoStandard");
            }
        }

        public static string ListMessagesResult {
            get {
                return GetResourceString("ListMessagesResult");
            }
        }

        public static string ListMessagesSince {
            get {
                return GetResourceString("ListMessagesSince");
            }
        }
        
        public static string LoadingReplicas {
            get {
                return GetResourceString("LoadingReplicas");
            }
        }
        
        public static string LogDate {
            get {
                return GetResourceString("LogDate");
            }
        }

        public static string Map {
            get {
                return GetResourceString("Map");
            }
        }

        public static string LogFilePath {
            get {
                return GetResourceString("LogFilePath");
            }
        }
        
        public static string LoggingProperties {
            get {
                return GetResourceString("LoggingProperties");
            }
        }
        
        public static string LogLevel {
            get {
                return GetResourceString("LogLevel");
            }
        }
        
        public static string MessageOutOfOrder {
            get {
                return GetResourceString("MessageOutOfOrder");
            }
        }
        
        public static string MissingAcknowledgement {
            get {
                return GetResourceString("MissingAcknowledgement");
            }
        }
        
        public static string Model {
            get {
                return GetResourceString("Model");
            }
        }
        
        public static string MosaicDataset {
            get {
                return GetResourceString("MosaicDataset");
            }
        }

        public static string SpatialRelation {
            get {
                return GetResourceString("SpatialRelation");
            }
        }

        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string NetworkDataset {
            get {
                return GetResourceString("NetworkDataset");
            }
        }
        
        public static string NetworkDiagram {
            get {
                return GetResourceString("NetworkDiagram");
            }
        }
        
        public static string No {
            get {
                return GetResourceString("No");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string OneWay {
            get {
                return GetResourceString("OneWay");
            }
        }
        
        public static string OneWayChildToParent {
            get {
                return GetResourceString("OneWayChildToParent");
            }
        }
        
        public static string OneWayParentToChild {
            get {
                return GetResourceString("OneWayParentToChild");
            }
        }
        
        public static string OneWayReplica {
            get {
                return GetResourceString("OneWayReplica");
            }
        }
        
        public static string OpenGeodatabase {
            get {
                return GetResourceString("OpenGeodatabase");
            }
        }
        
        public static string Owner {
            get {
                return GetResourceString("Owner");
            }
        }
        
        public static string OwnerColon {
            get {
                return GetResourceString("OwnerColon");
            }
        }
        
        public static string ParcelDataset {
            get {
                return GetResourceString("ParcelDataset");
            }
        }
        
        public static string Parent {
            get {
                return GetResourceString("Parent");
            }
        }
        
        public static string PersistNamePassword {
            get {
                return GetResourceString("PersistNamePassword");
            }
        }
        
        public static string PlanarGraph {
            get {
                return GetResourceString("PlanarGraph");
            }
        }
        
        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }
        
        public static string RasterBand {
            get {
                return GetResourceString("RasterBand");
            }
        }

        public static string RasterCatalog {
            get {
                return GetResourceString("RasterCatalog");
            }
        }
        
        public static string RasterDataset {
            get {
                return GetResourceString("RasterDataset");
            }
        }
        
        public static string RecChanges {
            get {
                return GetResourceString("RecChanges");
            }
        }
        
        public static string ReconciledFailed {
            get {
                return GetResourceString("ReconciledFailed");
            }
        }
        
        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }
        
        public static string RelatedAreReplicated {
            get {
                return GetResourceString("RelatedAreReplicated");
            }
        }
        
        public static string RelationshipClass {
            get {
                return GetResourceString("RelationshipClass");
            }
        }
        
        public static string RelativeReplica {
            get {
                return GetResourceString("RelativeReplica");
            }
        }
        
        public static string RelativeReplicaConnection {
            get {
                return GetResourceString("RelativeReplicaConnection");
            }
        }
        
        public static string ReplicaInConflict {
            get {
                return GetResourceString("ReplicaInConflict");
            }
        }
        
        public static string ReplicaProperties {
            get {
                return GetResourceString("ReplicaProperties");
            }
        }
        
        public static string Replicate {
            get {
                return GetResourceString("Replicate");
            }
        }
        
        public static string ReplicatedData {
            get {
                return GetResourceString("ReplicatedData");
            }
        }
        
        public static string ReplicaVersion {
            get {
                return GetResourceString("ReplicaVersion");
            }
        }
        
        public static string Report {
            get {
                return GetResourceString("Report");
            }
        }
        
        public static string Result {
            get {
                return GetResourceString("Result");
            }
        }
        
        public static string Role {
            get {
                return GetResourceString("Role");
            }
        }
        
        public static string SchemaOnly {
            get {
                return GetResourceString("SchemaOnly");
            }
        }
        
        public static string SchematicDataset {
            get {
                return GetResourceString("SchematicDataset");
            }
        }
        
        public static string SelectedFeaturesOnly {
            get {
                return GetResourceString("SelectedFeaturesOnly");
            }
        }
        
        public static string SelectedFeaturesQuery {
            get {
                return GetResourceString("SelectedFeaturesQuery");
            }
        }
        
        public static string SelectedRecordsOnly {
            get {
                return GetResourceString("SelectedRecordsOnly");
            }
        }
        
        public static string SelectedRecordsQuery {
            get {
                return GetResourceString("SelectedRecordsQuery");
            }
        }
        
        public static string SentChanges {
            get {
                return GetResourceString("SentChanges");
            }
        }
        
        public static string Simple {
            get {
                return GetResourceString("Simple");
            }
        }
        
        public static string StandaloneVideo {
            get {
                return GetResourceString("StandaloneVideo");
            }
        }
        
        public static string StandaloneTable {
            get {
                return GetResourceString("StandaloneTable");
            }
        }
        
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string Style {
            get {
                return GetResourceString("Style");
            }
        }
        
        public static string Success {
            get {
                return GetResourceString("Success");
            }
        }
        
        public static string Success_ReplicaAddCurrentMap {
            get {
                return GetResourceString("Success_ReplicaAddCurrentMap");
            }
        }
        
        public static string Success_ReplicaAddNewMap {
            get {
                return GetResourceString("Success_ReplicaAddNewMap");
            }
        }
        
        public static string Success_ReplicaRefresh {
            get {
                return GetResourceString("Success_ReplicaRefresh");
            }
        }
        
        public static string Success_ReplicaValidateSchema {
            get {
                return GetResourceString("Success_ReplicaValidateSchema");
            }
        }
        
        public static string SynchronizationVersion {
            get {
                return GetResourceString("SynchronizationVersion");
            }
        }
        
        public static string SynchronizeChanges {
            get {
                return GetResourceString("SynchronizeChanges");
            }
        }
        
        public static string SynchronizeFailed {
            get {
                return GetResourceString("SynchronizeFailed");
            }
        }
        
        public static string SystemError {
            get {
                return GetResourceString("SystemError");
            }
        }
        
        public static string Table {
            get {
                return GetResourceString("Table");
            }
        }
        
        public static string TableDataset {
            get {
                return GetResourceString("TableDataset");
            }
        }
        
        public static string TerrainDataset {
            get {
                return GetResourceString("TerrainDataset");
            }
        }
        
        public static string TextDataset {
            get {
                return GetResourceString("TextDataset");
            }
        }
        
        public static string ThisReplica {
            get {
                return GetResourceString("ThisReplica");
            }
        }
        
        public static string TinDataset {
            get {
                return GetResourceString("TinDataset");
            }
        }

        public static string Tool {
            get {
                return GetResourceString("Tool");
            }
        }

        public static string Toolbox {
            get {
                return GetResourceString("Toolbox");
            }
        }

        public static string Topology {
            get {
                return GetResourceString("Topology");
            }
        }

        public static string TwoWay {
            get {
                return GetResourceString("TwoWay");
            }
        }

        public static string TwoWayReplica {
            get {
                return GetResourceString("TwoWayReplica");
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }
        
        public static string Unregister {
            get {
                return GetResourceString("Unregister");
            }
        }
        
        public static string UnregisterFromReplica {
            get {
                return GetResourceString("UnregisterFromReplica");
            }
        }
        
        public static string UseGeometry {
            get {
                return GetResourceString("UseGeometry");
            }
        }
        
        public static string ValidateSchema {
            get {
                return GetResourceString("ValidateSchema");
            }
        }
        
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }
        
        public static string Versioning {
            get {
                return GetResourceString("Versioning");
            }
        }
        
        public static string ViewFilters {
            get {
                return GetResourceString("ViewFilters");
            }
        }
        
        public static string ViewLog {
            get {
                return GetResourceString("ViewLog");
            }
        }
        
        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string Days {
            get {
                return GetResourceString("Days");
            }
        }

        public static string SchemaDataset {
            get
            {
                return GetResourceString("SchemaDataset");
            }
        }

        public static string ManageReplicas
        {
            get
            {
                return GetResourceString("ManageReplicas");
            }
        }

        public static string RefreshReplicas
        {
            get
            {
                return GetResourceString("RefreshReplicas");
            }
        }

        public static string UnregisterReplica
        {
            get
            {
                return GetResourceString("UnregisterReplica");
            }
        }

        public static string UnregisterReplicaConfirmationMessage
        {
            get
            {
                return GetResourceString("UnregisterReplicaConfirmationMessage");
            }
        }

        public static string BranchVersionedNotSupported
        {
            get
            {
                return GetResourceString("BranchVersionedNotSupported");
            }
        }

        public static string RelatedAreNotReplicated
        {
            get
            {
                return GetResourceString("RelatedAreNotReplicated");
            }
        }

        public static string BeWithin
        {
            get
            {
                return GetResourceString("BeWithin");
            }
        }

        public static string Contain
        {
            get
            {
                return GetResourceString("Contain");
            }
        }

        public static string Cross
        {
            get
            {
                return GetResourceString("Cross");
            }
        }

        public static string EnvelopeIntersect
        {
            get
            {
                return GetResourceString("EnvelopeIntersect");
            }
        }

        public static string IndexIntersect
        {
            get
            {
                return GetResourceString("IndexIntersect");
            }
        }

        public static string Intersect
        {
            get
            {
                return GetResourceString("Intersect");
            }
        }

        public static string Overlap
        {
            get
            {
                return GetResourceString("Overlap");
            }
        }

        public static string Relate
        {
            get
            {
                return GetResourceString("Relate");
            }
        }

        public static string Touch
        {
            get
            {
                return GetResourceString("Touch");
            }
        }

        public static string ReplicaDatasetsFilters
        {
            get
            {
                return GetResourceString("ReplicaDatasetsFilters");
            }
        }

        public static string DefinitionQuery
        {
            get
            {
                return GetResourceString("DefinitionQuery");
            }
        }

        public static string SelectionSet
        {
            get
            {
                return GetResourceString("SelectionSet");
            }
        }

        public static string SelectionSetIncludes
        {
            get
            {
                return GetResourceString("SelectionSetIncludes");
            }
        }


        public static string Error_GetReplicaFilterInfo
        {
            get
            {
                return GetResourceString("Error_GetReplicaFilterInfo");
            }
        }

        public static string Error_FetchReplicaAdvancedInfo
        {
            get
            {
                return GetResourceString("Error_FetchReplicaAdvancedInfo");
            }
        }

        public static string Error_GetReplicaDatasets
        {
            get
            {
                return GetResourceString("Error_GetReplicaDatasets");
            }
        }

        public static string Error_FetchReplicaLogItems
        {
            get
            {
                return GetResourceString("Error_FetchReplicaLogItems");
            }
        }

        public static string BeginningGenerationForMessage
        {
            get
            {
                return GetResourceString("BeginningGenerationForMessage");
            }
        }

        public static string EndGenerationForMessage
        {
            get
            {
                return GetResourceString("EndGenerationForMessage");
            }
        }
        
        public static string ErrorDescription_Conflict
        {
            get
            {
                return GetResourceString("ErrorDescription_Conflict");
            }
        }

        public static string ErrorDescription_MissingAcknowledgement
        {
            get
            {
                return GetResourceString("ErrorDescription_MissingAcknowledgement");
            }
        }
        
        public static string ErrorDescription_OutOfOrder
        {
            get
            {
                return GetResourceString("ErrorDescription_OutOfOrder");
            }
        }
        
        public static string ErrorDescription_SystemError
        {
            get
            {
                return GetResourceString("ErrorDescription_SystemError");
            }
        }
        
        public static string ErrorInfoAndSolution
        {
            get
            {
                return GetResourceString("ErrorInfoAndSolution");
            }
        }
        
        public static string Error_GetReplicaLogErrorReport
        {
            get
            {
                return GetResourceString("Error_GetReplicaLogErrorReport");
            }
        }

        public static string TargetGenerationForMessage
        {
            get
            {
                return GetResourceString("TargetGenerationForMessage");
            }
        }

        public static string NumberOfReplicas
        {
            get
            {
                return GetResourceString("NumberOfReplicas");
            }
        }

        public static string Filter
        {
            get
            {
                return GetResourceString("Filter");
            }
        }

        public static string Sort
        {
            get
            {
                return GetResourceString("Sort");
            }
        }

        public static string Options
        {
            get
            {
                return GetResourceString("Options");
            }
        }

        public static string UnexpectedError
        {
            get
            {
                return GetResourceString("UnexpectedError");
            }
        }

        public static string Menu
        {
            get
            {
                return GetResourceString("Menu");
            }
        }


        public static string LearnMoreReplica
        {
            get
            {
                return GetResourceString("LearnMoreReplica");
            }
        }

        public static string BackstageLogFilePath
        {
            get
            {
                return GetResourceString("BackstageLogFilePath");
            }
        }

        public static string BackstageLogLevel
        {
            get
            {
                return GetResourceString("BackstageLogLevel");
            }
        }

        public static string LogFileFilterType
        {
            get
            {
                return GetResourceString("LogFileFilterType");
            }
        }

        public static string ExportAcknowledgmentMessage
        {
            get
            {
                return GetResourceString("ExportAcknowledgmentMessage");
            }
        }

        public static string ExportDataChangesMessage
        {
            get
            {
                return GetResourceString("ExportDataChangesMessage");
            }
        }

        public static string ImportMessage
        {
            get
            {
                return GetResourceString("ImportMessage");
            }
        }

        public static string ReExportUnacknowledgedMessages
        {
            get
            {
                return GetResourceString("ReExportUnacknowledgedMessages");
            }
        }

        public static string CreateReplicaFromServer
        {
            get
            {
                return GetResourceString("CreateReplicaFromServer");
            }
        }

        public static string CreationDate
        {
            get
            {
                return GetResourceString("CreationDate");
            }
        }

        public static string ReplicaId
        {
            get
            {
                return GetResourceString("ReplicaId");
            }
        }

        public static string ReplicaType
        {
            get
            {
                return GetResourceString("ReplicaType");
            }
        }

        public static string SyncReplica
        {
            get
            {
                return GetResourceString("SyncReplica");
            }
        }

        public static string Error_DoesNotParticipateInReplica
        {
            get
            {
                return GetResourceString("Error_DoesNotParticipateInReplica");
            }
        }

        public static string ServiceUrl
        {
            get
            {
                return GetResourceString("ServiceUrl");
            }
        }

        public static string FeatureServiceReplicas
        {
            get
            {
                return GetResourceString("FeatureServiceReplicas");
            }
        }
        
        public static string GeodatabaseReplicas
        {
            get
            {
                return GetResourceString("GeodatabaseReplicas");
            }
        }
        
        public static string ByLastSyncDate
        {
            get
            {
                return GetResourceString("ByLastSyncDate");
            }
        }
        
        public static string ByReplicaID
        {
            get
            {
                return GetResourceString("ByReplicaID");
            }
        }
        
        public static string ByServiceURL
        {
            get
            {
                return GetResourceString("ByServiceURL");
            }
        }
        
        public static string LastSyncDate
        {
            get
            {
                return GetResourceString("LastSyncDate");
            }
        }
        
        public static string FeatureServiceReplica
        {
            get
            {
                return GetResourceString("FeatureServiceReplica");
            }
        }
        
        public static string Loading
        {
            get
            {
                return GetResourceString("Loading");
            }
        }
        
        public static string LayerId
        {
            get
            {
                return GetResourceString("LayerId");
            }
        }
        
        public static string LayerName
        {
            get
            {
                return GetResourceString("LayerName");
            }
        }
        
        public static string Layers
        {
            get
            {
                return GetResourceString("Layers");
            }
        }
        
        public static string CompareReplicaSchema
        {
            get
            {
                return GetResourceString("CompareReplicaSchema");
            }
        }
        
        public static string ExportReplicaSchema
        {
            get
            {
                return GetResourceString("ExportReplicaSchema");
            }
        }
        
        public static string ImportSchemaChanges
        {
            get
            {
                return GetResourceString("ImportSchemaChanges");
            }
        }
        
        public static string Error_ReplicaRename
        {
            get
            {
                return GetResourceString("Error_ReplicaRename");
            }
        }
        
        public static string Rename
        {
            get
            {
                return GetResourceString("Rename");
            }
        }
        
        public static string Success_ReplicaRename
        {
            get
            {
                return GetResourceString("Success_ReplicaRename");
            }
        }

        public static string AdminLockTip
        {
            get
            {
                return GetResourceString("AdminLockTip");
            }
        }
    }
}
