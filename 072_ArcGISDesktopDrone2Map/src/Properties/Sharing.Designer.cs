namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   Строго типизированный класс ресурсов для поиска локализованных строк и т.д.
    /// </summary>
    internal class Sharing {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static readonly System.Collections.Generic.List<string> DontChangeStrings = new() { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation" };

        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.Sharing", typeof(Sharing).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string result = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2) {
                result = result.Replace(tokens[i], tokens[i + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if(!DontChangeStrings.Contains(key)) {
                        result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }
                } catch {

                }
            }
            return result;
        }

        public static string AnUnknownSharingErrorOccurred {
            get {
                return GetResourceString("AnUnknownSharingErrorOccurred");
            }
        }
        
        public static string CouldNotUploadFeaturePackage {
            get {
                return GetResourceString("CouldNotUploadFeaturePackage");
            }
        }
        
        public static string CouldNotUploadSceneLayerPackage {
            get {
                return GetResourceString("CouldNotUploadSceneLayerPackage");
            }
        }
        
        public static string CouldNotUploadTilePackage {
            get {
                return GetResourceString("CouldNotUploadTilePackage");
            }
        }
        
        public static string PublishingService {
            get {
                return GetResourceString("PublishingService");
            }
        }
        
        public static string SharingService {
            get {
                return GetResourceString("SharingService");
            }
        }
        
        public static string UploadingProduct {
            get {
                return GetResourceString("UploadingProduct");
            }
        }
        
        public static string FeatureLayer {
            get {
                return GetResourceString("FeatureLayer");
            }
        }
        
        public static string ImageLayer {
            get {
                return GetResourceString("ImageLayer");
            }
        }
        
        public static string SceneLayer {
            get {
                return GetResourceString("SceneLayer");
            }
        }
        
        public static string TileLayer {
            get {
                return GetResourceString("TileLayer");
            }
        }
        
        public static string SharingComplete {
            get {
                return GetResourceString("SharingComplete");
            }
        }
        
        public static string SharingStart {
            get {
                return GetResourceString("SharingStart");
            }
        }
        
        public static string CannotShare {
            get {
                return GetResourceString("CannotShare");
            }
        }
        
        public static string NoActiveSharingPortal {
            get {
                return GetResourceString("NoActiveSharingPortal");
            }
        }
        
        public static string NotSignedIntoSharingPortal {
            get {
                return GetResourceString("NotSignedIntoSharingPortal");
            }
        }
        
        public static string ServiceNameExistsChooseAnotherName {
            get {
                return GetResourceString("ServiceNameExistsChooseAnotherName");
            }
        }
        
        public static string ServiceSuccessfullyPublished {
            get {
                return GetResourceString("ServiceSuccessfullyPublished");
            }
        }
        
        public static string ThereWasAnErrorPublishingTheService {
            get {
                return GetResourceString("ThereWasAnErrorPublishingTheService");
            }
        }
        
        public static string CouldNotRetrieveTileServiceInformation {
            get {
                return GetResourceString("CouldNotRetrieveTileServiceInformation");
            }
        }
        
        public static string ZoomLevels {
            get {
                return GetResourceString("ZoomLevels");
            }
        }
        
        public static string CouldNotGenerateImageryLayerServiceDescription {
            get {
                return GetResourceString("CouldNotGenerateImageryLayerServiceDescription");
            }
        }
        
        public static string ErrorStagingServiceDefinition {
            get {
                return GetResourceString("ErrorStagingServiceDefinition");
            }
        }
        
        public static string ErrorUploadingServiceDefinition {
            get {
                return GetResourceString("ErrorUploadingServiceDefinition");
            }
        }
        
        public static string CannotRunProcessingWhileSharing {
            get {
                return GetResourceString("CannotRunProcessingWhileSharing");
            }
        }
        
        public static string CannotRunSharingWhileProcessing {
            get {
                return GetResourceString("CannotRunSharingWhileProcessing");
            }
        }
        
        public static string ThereAreNoPendingProductsToShare {
            get {
                return GetResourceString("ThereAreNoPendingProductsToShare");
            }
        }
        
        public static string CancelAllSharingJobs {
            get {
                return GetResourceString("CancelAllSharingJobs");
            }
        }
        
        public static string CancelJob {
            get {
                return GetResourceString("CancelJob");
            }
        }
        
        public static string JobWasCancelled {
            get {
                return GetResourceString("JobWasCancelled");
            }
        }
        
        public static string ClearFinishedSharingJobs {
            get {
                return GetResourceString("ClearFinishedSharingJobs");
            }
        }
        
        public static string SharingCancelled {
            get {
                return GetResourceString("SharingCancelled");
            }
        }
        
        public static string SharingStarted {
            get {
                return GetResourceString("SharingStarted");
            }
        }
        
        public static string SharingItemsCannotShareTheSameServiceName {
            get {
                return GetResourceString("SharingItemsCannotShareTheSameServiceName");
            }
        }
        
        public static string ThereAreQueuedSharingItemsWithTheSameServiceName {
            get {
                return GetResourceString("ThereAreQueuedSharingItemsWithTheSameServiceName");
            }
        }
        
        public static string ThereIsNothingToShare {
            get {
                return GetResourceString("ThereIsNothingToShare");
            }
        }
        
        public static string ShareType {
            get {
                return GetResourceString("ShareType");
            }
        }
        
        public static string BuildInitialCache {
            get {
                return GetResourceString("BuildInitialCache");
            }
        }
        
        public static string MaxRecordCount {
            get {
                return GetResourceString("MaxRecordCount");
            }
        }
        
        public static string UnableToPublishImageryHostingRequired {
            get {
                return GetResourceString("UnableToPublishImageryHostingRequired");
            }
        }
        
        public static string UnableToPublishImageryRasterAnalyticsRequired {
            get {
                return GetResourceString("UnableToPublishImageryRasterAnalyticsRequired");
            }
        }
        
        public static string CouldNotSetSymbologyForSharedFeatureLayer {
            get {
                return GetResourceString("CouldNotSetSymbologyForSharedFeatureLayer");
            }
        }
        
        public static string CancelSharing {
            get {
                return GetResourceString("CancelSharing");
            }
        }
        
        public static string CannotShareNotPublisherRole {
            get {
                return GetResourceString("CannotShareNotPublisherRole");
            }
        }
        
        public static string WebMap {
            get {
                return GetResourceString("WebMap");
            }
        }
        
        public static string CouldNotCreateWebMap {
            get {
                return GetResourceString("CouldNotCreateWebMap");
            }
        }
        
        public static string AttachAnnotatedImagesToFlightPoints {
            get {
                return GetResourceString("AttachAnnotatedImagesToFlightPoints");
            }
        }
        
        public static string AttachAnnotatedImagesToFlightPointsTooltip {
            get {
                return GetResourceString("AttachAnnotatedImagesToFlightPointsTooltip");
            }
        }
        
        public static string AttachImagesToFlightPoints {
            get {
                return GetResourceString("AttachImagesToFlightPoints");
            }
        }
        
        public static string AttachImagesToFlightPointsTooltip {
            get {
                return GetResourceString("AttachImagesToFlightPointsTooltip");
            }
        }
        
        public static string OriginalSize {
            get {
                return GetResourceString("OriginalSize");
            }
        }
        
        public static string CouldNotPrepareProductForTileExport {
            get {
                return GetResourceString("CouldNotPrepareProductForTileExport");
            }
        }
        
        public static string ThereWasAnErrorGeneratingTilePackage {
            get {
                return GetResourceString("ThereWasAnErrorGeneratingTilePackage");
            }
        }
        
        public static string TheServiceFailedToStart {
            get {
                return GetResourceString("TheServiceFailedToStart");
            }
        }
        
        public static string ErrorExportingTileCache {
            get {
                return GetResourceString("ErrorExportingTileCache");
            }
        }
        
        public static string ElevationLayer {
            get {
                return GetResourceString("ElevationLayer");
            }
        }
        
        public static string EnterpriseIsReadOnly {
            get {
                return GetResourceString("EnterpriseIsReadOnly");
            }
        }
        
        public static string ImageryHostingDisabledText {
            get {
                return GetResourceString("ImageryHostingDisabledText");
            }
        }
        
        public static string GlobalScene {
            get {
                return GetResourceString("GlobalScene");
            }
        }
        
        public static string GlobalSceneCheckedMessage {
            get {
                return GetResourceString("GlobalSceneCheckedMessage");
            }
        }
        
        public static string GlobalSceneUncheckedMessage {
            get {
                return GetResourceString("GlobalSceneUncheckedMessage");
            }
        }
        
        public static string PackageType {
            get {
                return GetResourceString("PackageType");
            }
        }
        
        public static string ChooseTilePackageCachingFormat {
            get {
                return GetResourceString("ChooseTilePackageCachingFormat");
            }
        }
        
        public static string TPK {
            get {
                return GetResourceString("TPK");
            }
        }
        
        public static string TPKX {
            get {
                return GetResourceString("TPKX");
            }
        }
        
        public static string UseProductSpatialReference {
            get {
                return GetResourceString("UseProductSpatialReference");
            }
        }
        
        public static string UseProductSpatialReferenceTooltip {
            get {
                return GetResourceString("UseProductSpatialReferenceTooltip");
            }
        }
        
        public static string TilePackageUseProductSpatialReferenceTooltip {
            get {
                return GetResourceString("TilePackageUseProductSpatialReferenceTooltip");
            }
        }
        
        public static string ExportImageLinkesTooltip {
            get {
                return GetResourceString("ExportImageLinkesTooltip");
            }
        }
        
        public static string ExportImageLinks {
            get {
                return GetResourceString("ExportImageLinks");
            }
        }
        
        public static string AttachGCPPhotos {
            get {
                return GetResourceString("AttachGCPPhotos");
            }
        }
        
        public static string ImportImageLinks {
            get {
                return GetResourceString("ImportImageLinks");
            }
        }
        
        public static string SharedItem {
            get {
                return GetResourceString("SharedItem");
            }
        }
        
        public static string RasterItemSuccessfullyCreated {
            get {
                return GetResourceString("RasterItemSuccessfullyCreated");
            }
        }
        
        public static string WaitingForItemId {
            get {
                return GetResourceString("WaitingForItemId");
            }
        }
        
        public static string WaitingForRasterItemIdOnServer {
            get {
                return GetResourceString("WaitingForRasterItemIdOnServer");
            }
        }
        
        public static string CreateRasterAnalysisOutputServiceItem {
            get {
                return GetResourceString("CreateRasterAnalysisOutputServiceItem");
            }
        }
        
        public static string RasterDataIsBeingCopiedToHostedImageryServer {
            get {
                return GetResourceString("RasterDataIsBeingCopiedToHostedImageryServer");
            }
        }
        
        public static string UpdateLayerItemProperties {
            get {
                return GetResourceString("UpdateLayerItemProperties");
            }
        }
        
        public static string CannotAccessRasterAnalysisService {
            get {
                return GetResourceString("CannotAccessRasterAnalysisService");
            }
        }
        
        public static string SharingSettings {
            get {
                return GetResourceString("SharingSettings");
            }
        }
        
        public static string UseTheseDefaultTagsForSharing {
            get {
                return GetResourceString("UseTheseDefaultTagsForSharing");
            }
        }
        
        public static string CommittingItem {
            get {
                return GetResourceString("CommittingItem");
            }
        }
        
        public static string CouldNotCommitItemForMultipart {
            get {
                return GetResourceString("CouldNotCommitItemForMultipart");
            }
        }
        
        public static string CouldNotRegisterItemForMultipart {
            get {
                return GetResourceString("CouldNotRegisterItemForMultipart");
            }
        }
        
        public static string CouldNotUploadPartMultipart {
            get {
                return GetResourceString("CouldNotUploadPartMultipart");
            }
        }
        
        public static string FinalizingServicePublish {
            get {
                return GetResourceString("FinalizingServicePublish");
            }
        }
        
        public static string ItemCommitCompleted {
            get {
                return GetResourceString("ItemCommitCompleted");
            }
        }
        
        public static string ItemCommitFailed {
            get {
                return GetResourceString("ItemCommitFailed");
            }
        }
        
        public static string ItemCommitPending {
            get {
                return GetResourceString("ItemCommitPending");
            }
        }
        
        public static string ItemHasBeenCreatedForService {
            get {
                return GetResourceString("ItemHasBeenCreatedForService");
            }
        }
        
        public static string AttachInspectionSnapshots {
            get {
                return GetResourceString("AttachInspectionSnapshots");
            }
        }
        
        public static string AttachInspectionSnapshotsTooltip {
            get {
                return GetResourceString("AttachInspectionSnapshotsTooltip");
            }
        }
        
        public static string PublishingServiceFromImageryLayer {
            get {
                return GetResourceString("PublishingServiceFromImageryLayer");
            }
        }
        
        public static string RasterItemCreated {
            get {
                return GetResourceString("RasterItemCreated");
            }
        }
        
        public static string UploadingFiles {
            get {
                return GetResourceString("UploadingFiles");
            }
        }
        
        public static string WebScene {
            get {
                return GetResourceString("WebScene");
            }
        }
        
        public static string CouldNotCreateWebScene {
            get {
                return GetResourceString("CouldNotCreateWebScene");
            }
        }
        
        public static string CouldNotUploadGaussianSplatsPackage {
            get {
                return GetResourceString("CouldNotUploadGaussianSplatsPackage");
            }
        }
        
        public static string UseProductSpatialReferenceTooltipDisabled {
            get {
                return GetResourceString("UseProductSpatialReferenceTooltipDisabled");
            }
        }
    }
}
