namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AddDataRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.AddDataRes", typeof(AddDataRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string format = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i = i + 2) {
                format = format.Replace(tokens[i], tokens[i + 1]);
            }
            // Replace 'ArcGIS Pro' with App Name
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    format = System.Text.RegularExpressions.Regex.Replace(format, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }
            return format;
        }





        public static string AddButtonText {
            get {
                return GetResourceString("AddButtonText");
            }
        }
        
        public static string AddDataFromPathDescription {
            get {
                return GetResourceString("AddDataFromPathDescription");
            }
        }
        
        public static string AddDataFromPathTitle {
            get {
                return GetResourceString("AddDataFromPathTitle");
            }
        }
        
        public static string AddDataProgressorCaption {
            get {
                return GetResourceString("AddDataProgressorCaption");
            }
        }
        
        public static string AddDataWarningCaption {
            get {
                return GetResourceString("AddDataWarningCaption");
            }
        }
        
        public static string AddressLayer {
            get {
                return GetResourceString("AddressLayer");
            }
        }
        
        public static string AddressLayerTip {
            get {
                return GetResourceString("AddressLayerTip");
            }
        }
        
        public static string AddSubtypeLayer {
            get {
                return GetResourceString("AddSubtypeLayer");
            }
        }
        
        public static string Data {
            get {
                return GetResourceString("Data");
            }
        }
        
        public static string DataFromPath {
            get {
                return GetResourceString("DataFromPath");
            }
        }
        
        public static string DataFromPathTip {
            get {
                return GetResourceString("DataFromPathTip");
            }
        }
        
        public static string DataTip {
            get {
                return GetResourceString("DataTip");
            }
        }
        
        public static string HelpTopicString {
            get {
                return GetResourceString("HelpTopicString");
            }
        }
        
        public static string InvalidPathCaption {
            get {
                return GetResourceString("InvalidPathCaption");
            }
        }
        
        public static string PathLabel {
            get {
                return GetResourceString("PathLabel");
            }
        }
        
        public static string QueryLayer {
            get {
                return GetResourceString("QueryLayer");
            }
        }
        
        public static string QueryLayerTip {
            get {
                return GetResourceString("QueryLayerTip");
            }
        }
        
        public static string RouteEvents {
            get {
                return GetResourceString("RouteEvents");
            }
        }
        
        public static string RouteEventsTip {
            get {
                return GetResourceString("RouteEventsTip");
            }
        }
        
        public static string XYEventData {
            get {
                return GetResourceString("XYEventData");
            }
        }
        
        public static string XYEventDataTip {
            get {
                return GetResourceString("XYEventDataTip");
            }
        }
        
        public static string MultidimensionalRasterLayer {
            get {
                return GetResourceString("MultidimensionalRasterLayer");
            }
        }
        
        public static string MultidimensionalRasterLayerTip {
            get {
                return GetResourceString("MultidimensionalRasterLayerTip");
            }
        }

        public static string AddDataWFSParsingProgressorCaption {
            get {
                return GetResourceString("AddDataWFSParsingProgressorCaption");
            }
        }

        public static string AddDataOGCAPIParsingProgressorCaption {
            get {
                return GetResourceString("AddDataOGCAPIParsingProgressorCaption");
            }
        }

        public static string SelectWFSLayer {
            get {
                return GetResourceString("SelectWFSLayer");
            }
        }
        
        public static string SelectOGCAPILayer {
            get {
                return GetResourceString("SelectOGCAPILayer");
            }
        }
        
        public static string AddOGCAPILayer {
            get {
                return GetResourceString("AddOGCAPILayer");
            }
        }

        public static string WFSLayer {
            get {
                return GetResourceString("WFSLayer");
            }
        }
        
        public static string OGCAPILayer {
            get {
                return GetResourceString("OGCAPILayer");
            }
        }

        public static string WFSSelectionMessage {
            get {
                return GetResourceString("WFSSelectionMessage");
            }
        }
        
        public static string OGCAPISelectionMessage {
            get {
                return GetResourceString("OGCAPISelectionMessage");
            }
        }
        
        public static string WFSService {
            get {
                return GetResourceString("WFSService");
            }
        }
        
        public static string OGCAPIService {
            get {
                return GetResourceString("OGCAPIService");
            }
        }

        public static string AddDataFailed {
            get {
                return GetResourceString("AddDataFailed");
            }
        }

        public static string AddDataFailedUtilityNetwork {
            get {
                return GetResourceString("AddDataFailedUtilityNetwork");
            }
        }
        
        public static string AddDataFailedInvalidInput {
            get {
                return GetResourceString("AddDataFailedInvalidInput");
            }
        }
        
        public static string AddDataFailedQueryLayer {
            get {
                return GetResourceString("AddDataFailedQueryLayer");
            }
        }
        
        public static string AddDataNotificationsMessage {
            get {
                return GetResourceString("AddDataNotificationsMessage");
            }
        }

        public static string DefaultGDBEmpty {
            get {
                return GetResourceString("DefaultGDBEmpty");
            }
        }

        public static string ParseWFSFailed {
            get {
                return GetResourceString("ParseWFSFailed");
            }
        }

        public static string AddCloudDataWarehouseQuestion {
            get {
                return GetResourceString("AddCloudDataWarehouseQuestion");
            }
        }

        public static string ParseOGCAPIFailed {
            get {
                return GetResourceString("ParseOGCAPIFailed");
            }
        }

        public static string UnsupportedDataType {
            get {
                return GetResourceString("UnsupportedDataType");
            }
        }

        public static string ElevationSource {
            get {
                return GetResourceString("ElevationSource");
            }
        }

        public static string ElevationSourceTip {
            get {
                return GetResourceString("ElevationSourceTip");
            }
        }

        public static string EditableSceneServiceLayerAddedNotificationMessage {
            get {
                return GetResourceString("EditableSceneServiceLayerAddedNotificationMessage");
            }
        }

        public static string EditableSceneServiceLayerAddedNotificationDetails {
            get {
                return GetResourceString("EditableSceneServiceLayerAddedNotificationDetails");
            }
        }

        public static string InvalidElevationSource {
            get {
                return GetResourceString("InvalidElevationSource");
            }
        }

        public static string ExtractLocations {
            get {
                return GetResourceString("ExtractLocations");
            }
        }

        public static string ExtractLocationsTip {
            get {
                return GetResourceString("ExtractLocationsTip");
            }
        }

        public static string MultidimensionalVoxelLayer {
            get {
                return GetResourceString("MultidimensionalVoxelLayer");
            }
        }
        
        public static string MultidimensionalVoxelLayerTip {
            get {
                return GetResourceString("MultidimensionalVoxelLayerTip");
            }
        }

        public static string Unknown_CoordinateSystem_ToastTitle {
            get {
                return GetResourceString("Unknown_CoordinateSystem_ToastTitle");
            }
        }

        public static string Unknown_CoordinateSystems_ToastMessage {
            get {
                return GetResourceString("Unknown_CoordinateSystems_ToastMessage");
            }
        }

        public static string Unknown_CoordinateSystems_ToastTitle {
            get {
                return GetResourceString("Unknown_CoordinateSystems_ToastTitle");
            }
        }

        public static string LayersWithUnknownCoordinateSystems {
            get {
                return GetResourceString("LayersWithUnknownCoordinateSystems");
            }
        }

        public static string TransformationWarningMessage {
            get {
                return GetResourceString("TransformationWarningMessage");
            }
        }

        public static string TransformationWarningTitle {
            get {
                return GetResourceString("TransformationWarningTitle");
            }
        }

        public static string DownloadUtilityNetworkErrorMessage {
            get {
                return GetResourceString("DownloadUtilityNetworkErrorMessage");
            }
        }
        
        public static string DownloadUtilityNetworkWarningTitle {
            get {
                return GetResourceString("DownloadUtilityNetworkWarningTitle");
            }
        }

        public static string LayersWithUnknownCoordinateSystem {
            get {
                return GetResourceString("LayersWithUnknownCoordinateSystem");
            }
        }

        public static string Unknown_CoordinateSystem_ToastMessage {
            get {
                return GetResourceString("Unknown_CoordinateSystem_ToastMessage");
            }
        }

        public static string UseDefineProjectionToolMessage {
            get {
                return GetResourceString("UseDefineProjectionToolMessage");
            }
        }

        public static string AddDataFailedTraceNetwork {
            get {
                return GetResourceString("AddDataFailedTraceNetwork");
            }
        }
        public static string MissingTransformationWarningNotificationMessage {
            get {
                return GetResourceString("MissingTransformationWarningNotificationMessage");
            }
        }

        public static string MissingTransformationWarningToastMessage {
            get {
                return GetResourceString("MissingTransformationWarningToastMessage");
            }
        }

        public static string AddModificationLayerError {
            get {
                return GetResourceString("AddModificationLayerError");
            }
        }

        public static string RepairModificationLayerDatasourceError {
            get {
                return GetResourceString("RepairModificationLayerDatasourceError");
            }
        }

        public static string EditableBSLAddedNotificationDetails {
            get {
                return GetResourceString("EditableBSLAddedNotificationDetails");
            }
        }

        public static string EditableBSLAddedNotificationMessage {
            get {
                return GetResourceString("EditableBSLAddedNotificationMessage");
            }
        }

        public static string Browse {
            get {
                return GetResourceString("Browse");
            }
        }

        public static string InvalidElevationSource_RasterBands {
            get {
                return GetResourceString("InvalidElevationSource_RasterBands");
            }
        }

        public static string SubtypeGroupLayer {
            get {
                return GetResourceString("SubtypeGroupLayer");
            }
        }

        public static string SubtypeGroupLayerTip {
            get {
                return GetResourceString("SubtypeGroupLayerTip");
            }
        }

        public static string AddedSceneLayerVersionMessage {
            get {
                return GetResourceString("AddedSceneLayerVersionMessage");
            }
        }

        public static string AddedSceneLayerDefinitionQueryUsesLegacyDateTimeField {
            get {
                return GetResourceString("AddedSceneLayerDefinitionQueryUsesLegacyDateTimeField");
            }
        }
        public static string LegacyDateTimeFieldDetails {
            get {
                return GetResourceString("LegacyDateTimeFieldDetails");
            }
        }
        public static string AddedServiceBasedSceneLayerDefinitionQueryUsesLegacyDateTimeField {
            get {
                return GetResourceString("AddedServiceBasedSceneLayerDefinitionQueryUsesLegacyDateTimeField");
            }
        }
        public static string TrajectoryLayer {
            get {
                return GetResourceString("TrajectoryLayer");
            }
        }

        public static string TrajectoryLayerTip {
            get {
                return GetResourceString("TrajectoryLayerTip");
            }
        }

        public static string Tiles3DLayer {
            get {
                return GetResourceString("Tiles3DLayer");
            }
        }

        public static string Tiles3DLayerTip {
            get {
                return GetResourceString("Tiles3DLayerTip");
            }
        }

        public static string Canceling {
            get {
                return GetResourceString("Canceling");
            }
        }

        public static string Creating {
            get {
                return GetResourceString("Creating");
            }
        }

        public static string Importing {
            get {
                return GetResourceString("Importing");
            }
        }

        public static string Opening {
            get {
                return GetResourceString("Opening");
            }
        }

        public static string LayerHasNoVcsDetails {
            get {
                return GetResourceString("LayerHasNoVcsDetails");
            }
        }

        public static string LayerHasNoVcsMessage {
            get {
                return GetResourceString("LayerHasNoVcsMessage");
            }
        }

        public static string AddSubtypeTable {
            get {
                return GetResourceString("AddSubtypeTable");
            }
        }

        public static string SubtypeGroupTable {
            get {
                return GetResourceString("SubtypeGroupTable");
            }
        }

        public static string SubtypeGroupTableTip {
            get {
                return GetResourceString("SubtypeGroupTableTip");
            }
        }

        public static string AddParcelLayerCancel {
            get {
                return GetResourceString("AddParcelLayerCancel");
            }
        }
        public static string AddParcelLayerCaption {
            get {
                return GetResourceString("AddParcelLayerCaption");
            }
        }
        public static string AddParcelLayerEditing {
            get {
                return GetResourceString("AddParcelLayerEditing");
            }
        }
        public static string AddParcelLayerOK {
            get {
                return GetResourceString("AddParcelLayerOK");
            }
        }
        public static string AddParcelLayerPublication {
            get {
                return GetResourceString("AddParcelLayerPublication");
            }
        }
        public static string AddParcelLayerQuestion {
            get {
                return GetResourceString("AddParcelLayerQuestion");
            }
        }

        public static string AddDataFailedParcelFabric {
            get {
                return GetResourceString("AddDataFailedParcelFabric");
            }
        }

        public static string AddParcelEditingLayersTip {
            get {
                return GetResourceString("AddParcelEditingLayersTip");
            }
        }

        public static string AddParcelPublishingLayersTip {
            get {
                return GetResourceString("AddParcelPublishingLayersTip");
            }
        }
        public static string AddParcelEditingLayersDisabledTip {
            get {
                return GetResourceString("AddParcelEditingLayersDisabledTip");
            }
        }
        public static string AddParcelEnterpriseEditingLayersDisabledTip {
            get {
                return GetResourceString("AddParcelEnterpriseEditingLayersDisabledTip");
            }
        }
        public static string AddParcelLayersLearnMore {
            get {
                return GetResourceString("AddParcelLayersLearnMore");
            }
        }
        public static string AddParcelPortalPublishingDisabledTip {
            get {
                return GetResourceString("AddParcelPortalPublishingDisabledTip");
            }
        }
        public static string AddParcelPublishingLayersDisabledTip {
            get {
                return GetResourceString("AddParcelPublishingLayersDisabledTip");
            }
        }
        
        
        public static string ParcelVersionIncompatible{
            get {
                return GetResourceString("ParcelVersionIncompatible");
            }
        }

        public static string ParcelVersionIncompatibleTitle {
            get {
                return GetResourceString("ParcelVersionIncompatibleTitle");
            }
        }

        public static string ParcelVersionUnsupported {
            get {
                return GetResourceString("ParcelVersionUnsupported");
            }
        }

        public static string ParcelVersionUnsupportedTitle {
            get {
                return GetResourceString("ParcelVersionUnsupportedTitle");
            }
        }

        public static string AddDataFailedParcelFabricOnePerMap {
            get {
                return GetResourceString("AddDataFailedParcelFabricOnePerMap");
            }
        }

        public static string LasDatasetDialog_Caption {
            get {
                return GetResourceString("LasDatasetDialog_Caption");
            }
        }

        public static string LasDatasetDialog_Text {
            get {
                return GetResourceString("LasDatasetDialog_Text");
            }
        }

        public static string LasStandaloneNotificationPane_ActionText {
            get {
                return GetResourceString("LasStandaloneNotificationPane_ActionText");
            }
        }

        public static string LasStandaloneNotificationPane_Message {
            get {
                return GetResourceString("LasStandaloneNotificationPane_Message");
            }
        }

        public static string LasStandaloneToastNotification_HelpText {
            get {
                return GetResourceString("LasStandaloneToastNotification_HelpText");
            }
        }

        public static string LasStandaloneToastNotification_Title {
            get {
                return GetResourceString("LasStandaloneToastNotification_Title");
            }
        }
        
        public static string AddWFSLayer {
            get {
                return GetResourceString("AddWFSLayer");
            }
        }

        public static string AddErrorLayersFailed {
            get {
                return GetResourceString("AddErrorLayersFailed");
            }
        }

        public static string ErrorLayersCannotBeFound {
            get {
                return GetResourceString("ErrorLayersCannotBeFound");
            }
        }

        public AddDataRes() {
        }
    }
}
