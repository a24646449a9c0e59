namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Messages {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        #region Changed Strings
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string> { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation" };

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo usCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string localized = ResourceManager.GetString(key, usCulture);
            for (int x = 0; x < tokens.Length; x += 2) {
                localized = localized.Replace(tokens[x], tokens[x + 1]);
            }
            //string configured version
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key))
                        localized = System.Text.RegularExpressions.Regex.Replace(localized, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return localized;
        }
        #endregion
        public static string CannotExportGCPsCannotWriteFile {
            get {
                return GetResourceString("CannotExportGCPsCannotWriteFile");
            }
        }
        
        public static string CannotExportImageCSV {
            get {
                return GetResourceString("CannotExportImageCSV");
            }
        }
        
        public static string CannotLoadGCPFileNotFound {
            get {
                return GetResourceString("CannotLoadGCPFileNotFound");
            }
        }
        
        public static string CouldNotReadCSV {
            get {
                return GetResourceString("CouldNotReadCSV");
            }
        }
        
        public static string GCPImportError {
            get {
                return GetResourceString("GCPImportError");
            }
        }
        
        public static string ImageInfoExportedToCSV {
            get {
                return GetResourceString("ImageInfoExportedToCSV");
            }
        }
        
        public static string NoAttachmentsOnGDBFeatureClass {
            get {
                return GetResourceString("NoAttachmentsOnGDBFeatureClass");
            }
        }
        
        public static string NotAllGcpsImported {
            get {
                return GetResourceString("NotAllGcpsImported");
            }
        }
        
        public static string NoValidGcpSwatchPath {
            get {
                return GetResourceString("NoValidGcpSwatchPath");
            }
        }
        
        public static string UnableToExportGCPNoProject {
            get {
                return GetResourceString("UnableToExportGCPNoProject");
            }
        }
        
        public static string UnableToReadPlainTextFile {
            get {
                return GetResourceString("UnableToReadPlainTextFile");
            }
        }
        
        public static string UnableToWriteGCPExport {
            get {
                return GetResourceString("UnableToWriteGCPExport");
            }
        }
        
        public static string CouldNotAddGcpsPleaseCheckSr {
            get {
                return GetResourceString("CouldNotAddGcpsPleaseCheckSr");
            }
        }
        
        public static string CannotReadProjectImages {
            get {
                return GetResourceString("CannotReadProjectImages");
            }
        }
        
        public static string ClipAreaGeometryInvalid {
            get {
                return GetResourceString("ClipAreaGeometryInvalid");
            }
        }
        
        public static string ClipAreaNoFeatures {
            get {
                return GetResourceString("ClipAreaNoFeatures");
            }
        }
        
        public static string ClipAreaNotAllValid {
            get {
                return GetResourceString("ClipAreaNotAllValid");
            }
        }
        
        public static string ProcessingForProjectHasFinished {
            get {
                return GetResourceString("ProcessingForProjectHasFinished");
            }
        }
        
        public static string ConfirmDisableSelectedImages {
            get {
                return GetResourceString("ConfirmDisableSelectedImages");
            }
        }
        
        public static string ConfirmEnableSelectedImages {
            get {
                return GetResourceString("ConfirmEnableSelectedImages");
            }
        }
        
        public static string ConfirmRemoveSelectedImages {
            get {
                return GetResourceString("ConfirmRemoveSelectedImages");
            }
        }
        
        public static string SelectOneOrMoreImagesToRemove {
            get {
                return GetResourceString("SelectOneOrMoreImagesToRemove");
            }
        }
        
        public static string SelectOneOrMoreImageToDisable {
            get {
                return GetResourceString("SelectOneOrMoreImageToDisable");
            }
        }
        
        public static string SelectOneOrMoreImageToEnable {
            get {
                return GetResourceString("SelectOneOrMoreImageToEnable");
            }
        }
        
        public static string ThereMustBeAtLeastEnabledImages {
            get {
                return GetResourceString("ThereMustBeAtLeastEnabledImages");
            }
        }
        
        public static string ExportOnlySelectedImages {
            get {
                return GetResourceString("ExportOnlySelectedImages");
            }
        }
        
        public static string ThereMustBeAtLeastImagesToCreateProject {
            get {
                return GetResourceString("ThereMustBeAtLeastImagesToCreateProject");
            }
        }
        
        public static string ConfirmRemoveGcps {
            get {
                return GetResourceString("ConfirmRemoveGcps");
            }
        }
        
        public static string NotLoggedIntoSharingPortal {
            get {
                return GetResourceString("NotLoggedIntoSharingPortal");
            }
        }
        
        public static string ClickDragToCreateCircle {
            get {
                return GetResourceString("ClickDragToCreateCircle");
            }
        }
        
        public static string ExportingImagesWithAnnotations {
            get {
                return GetResourceString("ExportingImagesWithAnnotations");
            }
        }
        
        public static string LeftClickToAddText {
            get {
                return GetResourceString("LeftClickToAddText");
            }
        }
        
        public static string LeftClickToDrawLines {
            get {
                return GetResourceString("LeftClickToDrawLines");
            }
        }
        
        public static string LeftClickToDrawPoint {
            get {
                return GetResourceString("LeftClickToDrawPoint");
            }
        }
        
        public static string LeftClickToDrawPolygon {
            get {
                return GetResourceString("LeftClickToDrawPolygon");
            }
        }
        
        public static string SelectOneOrMoreControlPointsToEdit {
            get {
                return GetResourceString("SelectOneOrMoreControlPointsToEdit");
            }
        }
        
        public static string SetControlType {
            get {
                return GetResourceString("SetControlType");
            }
        }
        
        public static string StartProcessingProject {
            get {
                return GetResourceString("StartProcessingProject");
            }
        }
        
        public static string StopProcessingProject {
            get {
                return GetResourceString("StopProcessingProject");
            }
        }
        
        public static string Create2dProductsForArcGIS {
            get {
                return GetResourceString("Create2dProductsForArcGIS");
            }
        }
        
        public static string Create3dProductsForArcGIS {
            get {
                return GetResourceString("Create3dProductsForArcGIS");
            }
        }
        
        public static string CreateDifferentProductsPerProject {
            get {
                return GetResourceString("CreateDifferentProductsPerProject");
            }
        }
        
        public static string CreateMultispectralForAnalysis {
            get {
                return GetResourceString("CreateMultispectralForAnalysis");
            }
        }
        
        public static string MinSettingsInProcessingOptions {
            get {
                return GetResourceString("MinSettingsInProcessingOptions");
            }
        }
        
        public static string PrioritizeProjectsToFinishFirst {
            get {
                return GetResourceString("PrioritizeProjectsToFinishFirst");
            }
        }
        
        public static string ProcessMultipleProjectsInSequence {
            get {
                return GetResourceString("ProcessMultipleProjectsInSequence");
            }
        }
        
        public static string QuicklyVerifyDroneCollection {
            get {
                return GetResourceString("QuicklyVerifyDroneCollection");
            }
        }
        
        public static string ShareImageryAsTileLayers {
            get {
                return GetResourceString("ShareImageryAsTileLayers");
            }
        }
        
        public static string ShareTexturedMeshes {
            get {
                return GetResourceString("ShareTexturedMeshes");
            }
        }
        
        public static string Visualize3dInSceneView {
            get {
                return GetResourceString("Visualize3dInSceneView");
            }
        }
        
        public static string GiveYourProjectAName {
            get {
                return GetResourceString("GiveYourProjectAName");
            }
        }
        
        public static string SelectWhereToStoreYourProject {
            get {
                return GetResourceString("SelectWhereToStoreYourProject");
            }
        }
        
        public static string TemplateExportFailed {
            get {
                return GetResourceString("TemplateExportFailed");
            }
        }
        
        public static string TemplateExportSuccess {
            get {
                return GetResourceString("TemplateExportSuccess");
            }
        }
        
        public static string ProjectCanBeLoaded {
            get {
                return GetResourceString("ProjectCanBeLoaded");
            }
        }
        
        public static string ProjectCannotBeLoaded {
            get {
                return GetResourceString("ProjectCannotBeLoaded");
            }
        }
        
        public static string ProjectHasAlreadyBeenAddedToBatchProcessing {
            get {
                return GetResourceString("ProjectHasAlreadyBeenAddedToBatchProcessing");
            }
        }
        
        public static string Drone2MapBatchProjectCouldNotBeLoaded {
            get {
                return GetResourceString("Drone2MapBatchProjectCouldNotBeLoaded");
            }
        }
        
        public static string Drone2MapProjectCouldNotBeLoaded {
            get {
                return GetResourceString("Drone2MapProjectCouldNotBeLoaded");
            }
        }
        
        public static string ConfirmRemoveSelectedProjects {
            get {
                return GetResourceString("ConfirmRemoveSelectedProjects");
            }
        }
        
        public static string SelectOneOrMoreProjectsToRemove {
            get {
                return GetResourceString("SelectOneOrMoreProjectsToRemove");
            }
        }
        
        public static string CouldNotReadProjectFile {
            get {
                return GetResourceString("CouldNotReadProjectFile");
            }
        }
        
        public static string SelectExportGcps {
            get {
                return GetResourceString("SelectExportGcps");
            }
        }
        
        public static string SelectRemoveGcps {
            get {
                return GetResourceString("SelectRemoveGcps");
            }
        }
        
        public static string ValidationErrorDouble0to100 {
            get {
                return GetResourceString("ValidationErrorDouble0to100");
            }
        }
        
        public static string ValidationErrorFileExists {
            get {
                return GetResourceString("ValidationErrorFileExists");
            }
        }
        
        public static string ValidationErrorPositiveInteger {
            get {
                return GetResourceString("ValidationErrorPositiveInteger");
            }
        }
        
        public static string TheSelectedTemplateCouldNotBeLoaded {
            get {
                return GetResourceString("TheSelectedTemplateCouldNotBeLoaded");
            }
        }
        
        public static string ResetAllDrone2MapSettingsToDefaultQuestion {
            get {
                return GetResourceString("ResetAllDrone2MapSettingsToDefaultQuestion");
            }
        }
        
        public static string SelectedItemCannotBeUsedAsAnElevationSource {
            get {
                return GetResourceString("SelectedItemCannotBeUsedAsAnElevationSource");
            }
        }
        
        public static string NoControlImageLinks {
            get {
                return GetResourceString("NoControlImageLinks");
            }
        }
        
        public static string AreYouSureYouWantToCancelProcessing {
            get {
                return GetResourceString("AreYouSureYouWantToCancelProcessing");
            }
        }
        
        public static string ValidationErrorPositiveDouble {
            get {
                return GetResourceString("ValidationErrorPositiveDouble");
            }
        }
        
        public static string ProjectFilePathTooLong {
            get {
                return GetResourceString("ProjectFilePathTooLong");
            }
        }
        
        public static string InvalidImagesImageViewer {
            get {
                return GetResourceString("InvalidImagesImageViewer");
            }
        }
        
        public static string InvalidImagesProcessing {
            get {
                return GetResourceString("InvalidImagesProcessing");
            }
        }
        
        public static string ProjectImagesNotFoundProject {
            get {
                return GetResourceString("ProjectImagesNotFoundProject");
            }
        }
        
        public static string NoControl {
            get {
                return GetResourceString("NoControl");
            }
        }
        
        public static string InvalidImagesCantAdd {
            get {
                return GetResourceString("InvalidImagesCantAdd");
            }
        }
        
        public static string InvalidImagesGTMPTemplate {
            get {
                return GetResourceString("InvalidImagesGTMPTemplate");
            }
        }
        
        public static string AreYouSureYouWantToCancelAllJobs {
            get {
                return GetResourceString("AreYouSureYouWantToCancelAllJobs");
            }
        }
        
        public static string AreYouSureYouWantToCancelRunningJob {
            get {
                return GetResourceString("AreYouSureYouWantToCancelRunningJob");
            }
        }
        
        public static string AreYouSureYouWantToRemoveQueuedJob {
            get {
                return GetResourceString("AreYouSureYouWantToRemoveQueuedJob");
            }
        }
        
        public static string NotEnoughFreeSpace {
            get {
                return GetResourceString("NotEnoughFreeSpace");
            }
        }
        
        public static string CannotAddBatchProjectsToThisTemplate {
            get {
                return GetResourceString("CannotAddBatchProjectsToThisTemplate");
            }
        }
        
        public static string ConfirmChangeProjectsWhileClipping {
            get {
                return GetResourceString("ConfirmChangeProjectsWhileClipping");
            }
        }
        
        public static string ConfirmChangeProjectsWhileImporting {
            get {
                return GetResourceString("ConfirmChangeProjectsWhileImporting");
            }
        }
        
        public static string ConfirmChangeProjectsWhileProcessing {
            get {
                return GetResourceString("ConfirmChangeProjectsWhileProcessing");
            }
        }
        
        public static string ConfirmChangeProjectsWhileSharing {
            get {
                return GetResourceString("ConfirmChangeProjectsWhileSharing");
            }
        }
        
        public static string ConfirmCloseApplicationWhileClipping {
            get {
                return GetResourceString("ConfirmCloseApplicationWhileClipping");
            }
        }
        
        public static string ConfirmCloseApplicationWhileImporting {
            get {
                return GetResourceString("ConfirmCloseApplicationWhileImporting");
            }
        }
        
        public static string ConfirmCloseApplicationWhileProcessing {
            get {
                return GetResourceString("ConfirmCloseApplicationWhileProcessing");
            }
        }
        
        public static string ConfirmCloseApplicationWhileSharing {
            get {
                return GetResourceString("ConfirmCloseApplicationWhileSharing");
            }
        }
        
        public static string Clip2DImageryProducts {
            get {
                return GetResourceString("Clip2DImageryProducts");
            }
        }
        
        public static string ProjectCurrentlyProcessingElsewhere {
            get {
                return GetResourceString("ProjectCurrentlyProcessingElsewhere");
            }
        }
        
        public static string CannotProcessProjectProcessingInAnotherInstance {
            get {
                return GetResourceString("CannotProcessProjectProcessingInAnotherInstance");
            }
        }
        
        public static string UnsavedEdits {
            get {
                return GetResourceString("UnsavedEdits");
            }
        }
        
        public static string CannotProcessInputFileVerifyHeadersExist {
            get {
                return GetResourceString("CannotProcessInputFileVerifyHeadersExist");
            }
        }
        
        public static string PleaseAddElevationProfile {
            get {
                return GetResourceString("PleaseAddElevationProfile");
            }
        }
        
        public static string ConfirmRemoveProfile {
            get {
                return GetResourceString("ConfirmRemoveProfile");
            }
        }
        
        public static string ClickAnnotationToDelete {
            get {
                return GetResourceString("ClickAnnotationToDelete");
            }
        }
        
        public static string GeneratingProductTemplate {
            get {
                return GetResourceString("GeneratingProductTemplate");
            }
        }
        
        public static string AreYouSureYouWantToDeleteProductBackups {
            get {
                return GetResourceString("AreYouSureYouWantToDeleteProductBackups");
            }
        }
        
        public static string AreYouSureYouWantToDeleteProduct {
            get {
                return GetResourceString("AreYouSureYouWantToDeleteProduct");
            }
        }
        
        public static string ProjectImageNotFoundProject {
            get {
                return GetResourceString("ProjectImageNotFoundProject");
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheProjectsLogFiles {
            get {
                return GetResourceString("AreYouSureYouWantToDeleteTheProjectsLogFiles");
            }
        }
        
        public static string CannotSaveUnauthorizedAccess {
            get {
                return GetResourceString("CannotSaveUnauthorizedAccess");
            }
        }
        
        public static string ErrorWhileTryingToExportImages {
            get {
                return GetResourceString("ErrorWhileTryingToExportImages");
            }
        }
        
        public static string ThereAreUnsavedEdits {
            get {
                return GetResourceString("ThereAreUnsavedEdits");
            }
        }
        
        public static string ChangingProjectCoordinateSystemRequiresRecreatingProjectDataQuestion {
            get {
                return GetResourceString("ChangingProjectCoordinateSystemRequiresRecreatingProjectDataQuestion");
            }
        }
        
        public static string ConfirmResetEstimatedImageLinks {
            get {
                return GetResourceString("ConfirmResetEstimatedImageLinks");
            }
        }
        
        public static string ClearAlIImageLinksForControlQuestion {
            get {
                return GetResourceString("ClearAlIImageLinksForControlQuestion");
            }
        }
        
        public static string EstimateImageLinksUsingThisImageLinkQuestion {
            get {
                return GetResourceString("EstimateImageLinksUsingThisImageLinkQuestion");
            }
        }
        
        public static string OpenProjectError {
            get {
                return GetResourceString("OpenProjectError");
            }
        }
        
        public static string ImageLinkSortToolTip {
            get {
                return GetResourceString("ImageLinkSortToolTip");
            }
        }
        
        public static string ValidationErrorPositiveDoubleGT0 {
            get {
                return GetResourceString("ValidationErrorPositiveDoubleGT0");
            }
        }
        
        public static string ImageCSToolTip {
            get {
                return GetResourceString("ImageCSToolTip");
            }
        }
        
        public static string ProjectCSToolTip {
            get {
                return GetResourceString("ProjectCSToolTip");
            }
        }
        
        public static string UpdatingProjectCoordinateSystem {
            get {
                return GetResourceString("UpdatingProjectCoordinateSystem");
            }
        }
        
        public static string ProjectUpgradeHeader {
            get {
                return GetResourceString("ProjectUpgradeHeader");
            }
        }
        
        public static string UpgradeProjectCopy {
            get {
                return GetResourceString("UpgradeProjectCopy");
            }
        }
        
        public static string UpgradeProjectMinimum {
            get {
                return GetResourceString("UpgradeProjectMinimum");
            }
        }
        
        public static string ApplyingProcessingChanges {
            get {
                return GetResourceString("ApplyingProcessingChanges");
            }
        }
        
        public static string VerticalUnitsDoNotMatchHorizontalUnits {
            get {
                return GetResourceString("VerticalUnitsDoNotMatchHorizontalUnits");
            }
        }
        
        public static string BatchProjectTooOldToOpen {
            get {
                return GetResourceString("BatchProjectTooOldToOpen");
            }
        }
        
        public static string ProjectMustBeOpenedAndUpgradedBeforeAddingToBatchProject {
            get {
                return GetResourceString("ProjectMustBeOpenedAndUpgradedBeforeAddingToBatchProject");
            }
        }
        
        public static string InvalidImagesCameraModel {
            get {
                return GetResourceString("InvalidImagesCameraModel");
            }
        }
        
        public static string ControlCannotBeGeographic {
            get {
                return GetResourceString("ControlCannotBeGeographic");
            }
        }
        
        public static string ProjectCannotBeGeographic {
            get {
                return GetResourceString("ProjectCannotBeGeographic");
            }
        }
        
        public static string PleaseSelectProjected {
            get {
                return GetResourceString("PleaseSelectProjected");
            }
        }
        
        public static string ProjectSRUnitsMismatch {
            get {
                return GetResourceString("ProjectSRUnitsMismatch");
            }
        }
        
        public static string PleaseSelectAVCS {
            get {
                return GetResourceString("PleaseSelectAVCS");
            }
        }
        
        public static string CameraParametersNotUpdated {
            get {
                return GetResourceString("CameraParametersNotUpdated");
            }
        }
        
        public static string ProcessingNotCompleted {
            get {
                return GetResourceString("ProcessingNotCompleted");
            }
        }
        
        public static string HowToEnableDroppedImages {
            get {
                return GetResourceString("HowToEnableDroppedImages");
            }
        }
        
        public static string CouldNotConstructDroneProject {
            get {
                return GetResourceString("CouldNotConstructDroneProject");
            }
        }
        
        public static string CreatingWaterbodyFeatureClass {
            get {
                return GetResourceString("CreatingWaterbodyFeatureClass");
            }
        }
        
        public static string CouldNotCreateWaterbodyFeatureClass {
            get {
                return GetResourceString("CouldNotCreateWaterbodyFeatureClass");
            }
        }
        
        public static string WaterbodyGeometryInvalid {
            get {
                return GetResourceString("WaterbodyGeometryInvalid");
            }
        }
        
        public static string WaterbodyNotAllValid {
            get {
                return GetResourceString("WaterbodyNotAllValid");
            }
        }
        
        public static string WaterbodyNoValidGeometries {
            get {
                return GetResourceString("WaterbodyNoValidGeometries");
            }
        }
        
        public static string CouldNotCreateProjectAreaFeatureClass {
            get {
                return GetResourceString("CouldNotCreateProjectAreaFeatureClass");
            }
        }
        
        public static string CreatingProjectAreaFeatureClass {
            get {
                return GetResourceString("CreatingProjectAreaFeatureClass");
            }
        }
        
        public static string ProjectAreaGeometryInvalid {
            get {
                return GetResourceString("ProjectAreaGeometryInvalid");
            }
        }
        
        public static string ProjectAreaNotAllValid {
            get {
                return GetResourceString("ProjectAreaNotAllValid");
            }
        }
        
        public static string AreYouSureYouWantToClearProjectArea {
            get {
                return GetResourceString("AreYouSureYouWantToClearProjectArea");
            }
        }
        
        public static string AreYouSureYouWantToClearWaterbodyMask {
            get {
                return GetResourceString("AreYouSureYouWantToClearWaterbodyMask");
            }
        }
        
        public static string ClearProjectArea {
            get {
                return GetResourceString("ClearProjectArea");
            }
        }
        
        public static string ClearWaterBody {
            get {
                return GetResourceString("ClearWaterBody");
            }
        }
        
        public static string NoValidGeometriesInImageCollection {
            get {
                return GetResourceString("NoValidGeometriesInImageCollection");
            }
        }
        
        public static string CreateContoursFromTemplate {
            get {
                return GetResourceString("CreateContoursFromTemplate");
            }
        }
        
        public static string CreateMergedLasInfo {
            get {
                return GetResourceString("CreateMergedLasInfo");
            }
        }
        
        public static string AreYouSureYouWantToCancelCreatingContours {
            get {
                return GetResourceString("AreYouSureYouWantToCancelCreatingContours");
            }
        }
        
        public static string AreYouSureYouWantToCancelMergeLasTiles {
            get {
                return GetResourceString("AreYouSureYouWantToCancelMergeLasTiles");
            }
        }
        
        public static string ThisWillResetImageGeolocationToValuesFoundInExifContinue {
            get {
                return GetResourceString("ThisWillResetImageGeolocationToValuesFoundInExifContinue");
            }
        }
        
        public static string AreYouSureYouWantToClearCorrectionFeature {
            get {
                return GetResourceString("AreYouSureYouWantToClearCorrectionFeature");
            }
        }
        
        public static string ClearCorrectionFeature {
            get {
                return GetResourceString("ClearCorrectionFeature");
            }
        }
        
        public static string CorrectionFeatureGeometryInvalid {
            get {
                return GetResourceString("CorrectionFeatureGeometryInvalid");
            }
        }
        
        public static string CorrectionFeatureNotAllValid {
            get {
                return GetResourceString("CorrectionFeatureNotAllValid");
            }
        }
        
        public static string CouldNotCreateCorrectionFeatureFeatureClass {
            get {
                return GetResourceString("CouldNotCreateCorrectionFeatureFeatureClass");
            }
        }
        
        public static string CreatingCorrectionFeatureFeatureClass {
            get {
                return GetResourceString("CreatingCorrectionFeatureFeatureClass");
            }
        }
        
        public static string AreYouSureYouWantToClearClipArea {
            get {
                return GetResourceString("AreYouSureYouWantToClearClipArea");
            }
        }
        
        public static string ClearClipArea {
            get {
                return GetResourceString("ClearClipArea");
            }
        }
        
        public static string CouldNotCreateClipAreaFeatureClass {
            get {
                return GetResourceString("CouldNotCreateClipAreaFeatureClass");
            }
        }
        
        public static string CreatingClipAreaFeatureClass {
            get {
                return GetResourceString("CreatingClipAreaFeatureClass");
            }
        }
        
        public static string FeatureClassContainsNoFeatures {
            get {
                return GetResourceString("FeatureClassContainsNoFeatures");
            }
        }
        
        public static string ProcessingWillClearExistingClipProducts {
            get {
                return GetResourceString("ProcessingWillClearExistingClipProducts");
            }
        }
        
        public static string InitializingProjectCoordinateSystems {
            get {
                return GetResourceString("InitializingProjectCoordinateSystems");
            }
        }
        
        public static string ConfirmRemoveAllMapNotes {
            get {
                return GetResourceString("ConfirmRemoveAllMapNotes");
            }
        }
        
        public static string FixImageLocationTip {
            get {
                return GetResourceString("FixImageLocationTip");
            }
        }
        
        public static string InitialImageScaleTip {
            get {
                return GetResourceString("InitialImageScaleTip");
            }
        }
        
        public static string MatchingNeighborhoodTip {
            get {
                return GetResourceString("MatchingNeighborhoodTip");
            }
        }
        
        public static string RefineAdjustmentTip {
            get {
                return GetResourceString("RefineAdjustmentTip");
            }
        }
        
        public static string TiePointResidualErrorTip {
            get {
                return GetResourceString("TiePointResidualErrorTip");
            }
        }
        
        public static string CameraCalibrationTip {
            get {
                return GetResourceString("CameraCalibrationTip");
            }
        }
        
        public static string GeographicCSMustBeMeters {
            get {
                return GetResourceString("GeographicCSMustBeMeters");
            }
        }
        
        public static string NoValidTransform {
            get {
                return GetResourceString("NoValidTransform");
            }
        }
        
        public static string LocalUTMWarning {
            get {
                return GetResourceString("LocalUTMWarning");
            }
        }
        
        public static string CameraInvalid {
            get {
                return GetResourceString("CameraInvalid");
            }
        }
        
        public static string CannotProcessInvalidImagePaths {
            get {
                return GetResourceString("CannotProcessInvalidImagePaths");
            }
        }
        
        public static string CreatingIndexLayer {
            get {
                return GetResourceString("CreatingIndexLayer");
            }
        }
        
        public static string MaxNewProjectAreaConfirmation {
            get {
                return GetResourceString("MaxNewProjectAreaConfirmation");
            }
        }
        
        public static string PixelEditDsmLayerTooltip {
            get {
                return GetResourceString("PixelEditDsmLayerTooltip");
            }
        }
        
        public static string PixelEditDtmLayerTooltip {
            get {
                return GetResourceString("PixelEditDtmLayerTooltip");
            }
        }
        
        public static string NoEditRasterSessionTooltip {
            get {
                return GetResourceString("NoEditRasterSessionTooltip");
            }
        }
        
        public static string InvalidD2MExportFile {
            get {
                return GetResourceString("InvalidD2MExportFile");
            }
        }
        
        public static string AVerticalCoordinateSystemMustBeSpecified {
            get {
                return GetResourceString("AVerticalCoordinateSystemMustBeSpecified");
            }
        }
        
        public static string TheSelectedFeatureClassContainsNoFeatures {
            get {
                return GetResourceString("TheSelectedFeatureClassContainsNoFeatures");
            }
        }
        
        public static string TheSelectedFeatureLayerContainsNoFeatures {
            get {
                return GetResourceString("TheSelectedFeatureLayerContainsNoFeatures");
            }
        }
        
        public static string ThereMustBeAHorizontalAndVerticalCoordinateSystemDefined {
            get {
                return GetResourceString("ThereMustBeAHorizontalAndVerticalCoordinateSystemDefined");
            }
        }
        
        public static string OpenOldProjectMessage {
            get {
                return GetResourceString("OpenOldProjectMessage");
            }
        }
        
        public static string CreateShadedReliefFromTemplate {
            get {
                return GetResourceString("CreateShadedReliefFromTemplate");
            }
        }
        
        public static string AreYouSureYouWantToCancelCreatingShadedRelief {
            get {
                return GetResourceString("AreYouSureYouWantToCancelCreatingShadedRelief");
            }
        }
        
        public static string CameraMinimumNotMet {
            get {
                return GetResourceString("CameraMinimumNotMet");
            }
        }
        
        public static string CannotProcessMinImages {
            get {
                return GetResourceString("CannotProcessMinImages");
            }
        }
        
        public static string TilePublishingHasBeenStartedOnTheServer {
            get {
                return GetResourceString("TilePublishingHasBeenStartedOnTheServer");
            }
        }
        
        public static string AreYouSureYouWantToCancelCreatingTilePackage {
            get {
                return GetResourceString("AreYouSureYouWantToCancelCreatingTilePackage");
            }
        }
        
        public static string CreateTilePackageFromTheSelectedLayer {
            get {
                return GetResourceString("CreateTilePackageFromTheSelectedLayer");
            }
        }
        
        public static string ChooseWhereToSaveYourTilePackage {
            get {
                return GetResourceString("ChooseWhereToSaveYourTilePackage");
            }
        }
        
        public static string ConfirmChangeProjectsWhileGeneratingTilePackage {
            get {
                return GetResourceString("ConfirmChangeProjectsWhileGeneratingTilePackage");
            }
        }
        
        public static string ConfirmCloseApplicationWhileGeneratingTilePackage {
            get {
                return GetResourceString("ConfirmCloseApplicationWhileGeneratingTilePackage");
            }
        }
        
        public static string CannotCreateATilePackageWhileProcessing {
            get {
                return GetResourceString("CannotCreateATilePackageWhileProcessing");
            }
        }
        
        public static string CannotRunProcessingWhileCreatingTilePackage {
            get {
                return GetResourceString("CannotRunProcessingWhileCreatingTilePackage");
            }
        }
        
        public static string ImagesFixed {
            get {
                return GetResourceString("ImagesFixed");
            }
        }
        
        public static string ImagesNotFixed {
            get {
                return GetResourceString("ImagesNotFixed");
            }
        }
        
        public static string InvalidImages {
            get {
                return GetResourceString("InvalidImages");
            }
        }
        
        public static string Drone2MapDoesNotCurrentlySupportBitDepth {
            get {
                return GetResourceString("Drone2MapDoesNotCurrentlySupportBitDepth");
            }
        }
        
        public static string CSTransformationTooltip {
            get {
                return GetResourceString("CSTransformationTooltip");
            }
        }
        
        public static string AreYouSureYouWantToCancel {
            get {
                return GetResourceString("AreYouSureYouWantToCancel");
            }
        }
        
        public static string BatchTemplateDescription {
            get {
                return GetResourceString("BatchTemplateDescription");
            }
        }
        
        public static string CustomTemplateDescription {
            get {
                return GetResourceString("CustomTemplateDescription");
            }
        }
        
        public static string Products2DTemplateDescription {
            get {
                return GetResourceString("Products2DTemplateDescription");
            }
        }
        
        public static string Products3DTemplateDescription {
            get {
                return GetResourceString("Products3DTemplateDescription");
            }
        }
        
        public static string RapidTemplateDescription {
            get {
                return GetResourceString("RapidTemplateDescription");
            }
        }
        
        public static string ChooseProductTypeDesc {
            get {
                return GetResourceString("ChooseProductTypeDesc");
            }
        }
        
        public static string ProductMultispectralDescription {
            get {
                return GetResourceString("ProductMultispectralDescription");
            }
        }
        
        public static string ProductPanchromaticDescription {
            get {
                return GetResourceString("ProductPanchromaticDescription");
            }
        }
        
        public static string ProductPansharpenedDescription {
            get {
                return GetResourceString("ProductPansharpenedDescription");
            }
        }
        
        public static string ProductRGBDescription {
            get {
                return GetResourceString("ProductRGBDescription");
            }
        }
        
        public static string ProductThermalDescription {
            get {
                return GetResourceString("ProductThermalDescription");
            }
        }
        
        public static string CloseCurrentInspectionToContinueProcessing {
            get {
                return GetResourceString("CloseCurrentInspectionToContinueProcessing");
            }
        }
        
        public static string ThereAreNoInspectionFeaturesToShare {
            get {
                return GetResourceString("ThereAreNoInspectionFeaturesToShare");
            }
        }
        
        public static string OptionsNoDefaultTrans {
            get {
                return GetResourceString("OptionsNoDefaultTrans");
            }
        }
        
        public static string OptionsNoCoordinateSystemsData {
            get {
                return GetResourceString("OptionsNoCoordinateSystemsData");
            }
        }
        
        public static string ProcessingWithoutCoordinateSystemsData {
            get {
                return GetResourceString("ProcessingWithoutCoordinateSystemsData");
            }
        }
        
        public static string TransNotNeeded {
            get {
                return GetResourceString("TransNotNeeded");
            }
        }
        
        public static string FileGeodatabasePathTooLong {
            get {
                return GetResourceString("FileGeodatabasePathTooLong");
            }
        }
        
        public static string CatalogNameExistsTemplate {
            get {
                return GetResourceString("CatalogNameExistsTemplate");
            }
        }
        
        public static string FlightAltAccuracy {
            get {
                return GetResourceString("FlightAltAccuracy");
            }
        }
        
        public static string FixImageWithGCPs {
            get {
                return GetResourceString("FixImageWithGCPs");
            }
        }
        
        public static string ThereAreNoFeaturesToShare {
            get {
                return GetResourceString("ThereAreNoFeaturesToShare");
            }
        }
        
        public static string ErrorGCPZ {
            get {
                return GetResourceString("ErrorGCPZ");
            }
        }
        
        public static string WarningGCPZ {
            get {
                return GetResourceString("WarningGCPZ");
            }
        }
        
        public static string ControlSwatchMissing {
            get {
                return GetResourceString("ControlSwatchMissing");
            }
        }
        
        public static string NotAllDroneImagesCanBeProjectedToProjectCoordSystemQuestion {
            get {
                return GetResourceString("NotAllDroneImagesCanBeProjectedToProjectCoordSystemQuestion");
            }
        }
        
        public static string ThereAreNotEnoughImagesThatCanBeProjectedToCreateProject {
            get {
                return GetResourceString("ThereAreNotEnoughImagesThatCanBeProjectedToCreateProject");
            }
        }
        
        public static string NoControlPhotosWereFoundInTheSpecifiedDirectory {
            get {
                return GetResourceString("NoControlPhotosWereFoundInTheSpecifiedDirectory");
            }
        }
        
        public static string ThisControlPhotoAlreadyExistsForTheSelectedControlPoint {
            get {
                return GetResourceString("ThisControlPhotoAlreadyExistsForTheSelectedControlPoint");
            }
        }
        
        public static string ControlPhotosAlreadyExistInProject {
            get {
                return GetResourceString("ControlPhotosAlreadyExistInProject");
            }
        }
        
        public static string IDS_PHOTOGRAMMETRIC_ORIENTATION_MSG {
            get {
                return GetResourceString("IDS_PHOTOGRAMMETRIC_ORIENTATION_MSG");
            }
        }
        
        public static string EstimatingInitialOrientation {
            get {
                return GetResourceString("EstimatingInitialOrientation");
            }
        }
        
        public static string ThisWillResetImageGeolocationToProjectCreation {
            get {
                return GetResourceString("ThisWillResetImageGeolocationToProjectCreation");
            }
        }
        
        public static string NoProductsAreSelectedForProcessing {
            get {
                return GetResourceString("NoProductsAreSelectedForProcessing");
            }
        }
        
        public static string RequireCUDAComputeVersionAndMinimumVram {
            get {
                return GetResourceString("RequireCUDAComputeVersionAndMinimumVram");
            }
        }
        
        public static string CurrentCorrectionFeatureIs2DPleaseClearBefore3D {
            get {
                return GetResourceString("CurrentCorrectionFeatureIs2DPleaseClearBefore3D");
            }
        }
        
        public static string CurrentCorrectionFeatureIs3DPleaseClearBefore2D {
            get {
                return GetResourceString("CurrentCorrectionFeatureIs3DPleaseClearBefore2D");
            }
        }
        
        public static string ProductRequiresADrone2MapAdvancedLicense {
            get {
                return GetResourceString("ProductRequiresADrone2MapAdvancedLicense");
            }
        }
        
        public static string RequiresADrone2MapAdvancedLicense {
            get {
                return GetResourceString("RequiresADrone2MapAdvancedLicense");
            }
        }
        
        public static string RequiresDeepLearningInstallation {
            get {
                return GetResourceString("RequiresDeepLearningInstallation");
            }
        }
        
        public static string InspectInfrastructure {
            get {
                return GetResourceString("InspectInfrastructure");
            }
        }
        
        public static string ViewDroneImagery {
            get {
                return GetResourceString("ViewDroneImagery");
            }
        }
        
        public static string QuicklyViewImagery {
            get {
                return GetResourceString("QuicklyViewImagery");
            }
        }
    }
}
