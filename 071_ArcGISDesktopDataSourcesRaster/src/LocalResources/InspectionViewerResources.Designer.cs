namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    using System;
    using System.Resources;
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class InspectionViewerResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.InspectionViewerResources", typeof(InspectionViewerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string translation = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2) {
                translation = translation.Replace(tokens[i], tokens[i + 1]);
            }

            // ArcGIS Pro -> ArcGIS Pro for Drone2Map replacement
            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    translation = System.Text.RegularExpressions.Regex.Replace(translation, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return translation;
        }
        
        public static string AddArea {
            get {
                return GetResourceString("AddArea");
            }
        }
        
        public static string AddField {
            get {
                return GetResourceString("AddField");
            }
        }
        
        public static string AddLine {
            get {
                return GetResourceString("AddLine");
            }
        }
        
        public static string AddPoint {
            get {
                return GetResourceString("AddPoint");
            }
        }
        
        public static string AdjustDisplaySettings {
            get {
                return GetResourceString("AdjustDisplaySettings");
            }
        }
        
        public static string AllProjectImages {
            get {
                return GetResourceString("AllProjectImages");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        public static string ApplyAdjustmentToInspectionFailed {
            get {
                return GetResourceString("ApplyAdjustmentToInspectionFailed");
            }
        }
        
        public static string ApplyingAdjustmentToInspection {
            get {
                return GetResourceString("ApplyingAdjustmentToInspection");
            }
        }
        
        public static string ApplyingAdjustmentToInspectionComplete {
            get {
                return GetResourceString("ApplyingAdjustmentToInspectionComplete");
            }
        }
        
        public static string ArcGISDrone2MapInspectionReport {
            get {
                return GetResourceString("ArcGISDrone2MapInspectionReport");
            }
        }
        
        public static string Area {
            get {
                return GetResourceString("Area");
            }
        }
        
        public static string AreaMeasurement {
            get {
                return GetResourceString("AreaMeasurement");
            }
        }
        
        public static string AssociateCurrentImageWithInspectionFeature {
            get {
                return GetResourceString("AssociateCurrentImageWithInspectionFeature");
            }
        }
        
        public static string AttachingSnapshots {
            get {
                return GetResourceString("AttachingSnapshots");
            }
        }
        
        public static string AttachingUpdatedSnapshots {
            get {
                return GetResourceString("AttachingUpdatedSnapshots");
            }
        }
        
        public static string AttachSnapshotsDescription {
            get {
                return GetResourceString("AttachSnapshotsDescription");
            }
        }
        
        public static string AttachSnapshotsToFeatures {
            get {
                return GetResourceString("AttachSnapshotsToFeatures");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string Canceled {
            get {
                return GetResourceString("Canceled");
            }
        }
        
        public static string Canceling {
            get {
                return GetResourceString("Canceling");
            }
        }
        
        public static string CannotHaveDuplicateDomainCodes {
            get {
                return GetResourceString("CannotHaveDuplicateDomainCodes");
            }
        }
        
        public static string ChooseAnImage {
            get {
                return GetResourceString("ChooseAnImage");
            }
        }
        
        public static string ChooseASchema {
            get {
                return GetResourceString("ChooseASchema");
            }
        }
        
        public static string ChooseHowReportsAreGenerated {
            get {
                return GetResourceString("ChooseHowReportsAreGenerated");
            }
        }
        
        public static string Clear {
            get {
                return GetResourceString("Clear");
            }
        }
        
        public static string ClearFilter {
            get {
                return GetResourceString("ClearFilter");
            }
        }
        
        public static string ClearingExistingInspection {
            get {
                return GetResourceString("ClearingExistingInspection");
            }
        }
        
        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection");
            }
        }
        
        public static string ClearSetting {
            get {
                return GetResourceString("ClearSetting");
            }
        }
        
        public static string ConfirmDeleteAllInspectionFeatures {
            get {
                return GetResourceString("ConfirmDeleteAllInspectionFeatures");
            }
        }
        
        public static string ConfirmDeleteInspection {
            get {
                return GetResourceString("ConfirmDeleteInspection");
            }
        }
        
        public static string CouldNotComputeDepthMap {
            get {
                return GetResourceString("CouldNotComputeDepthMap");
            }
        }
        
        public static string CouldNotCreateInspectionData {
            get {
                return GetResourceString("CouldNotCreateInspectionData");
            }
        }
        
        public static string CouldNotUpdateInspectionFeature {
            get {
                return GetResourceString("CouldNotUpdateInspectionFeature");
            }
        }
        
        public static string Create {
            get {
                return GetResourceString("Create");
            }
        }
        
        public static string Created {
            get {
                return GetResourceString("Created");
            }
        }
        
        public static string CreateInspectionFeature {
            get {
                return GetResourceString("CreateInspectionFeature");
            }
        }
        
        public static string CreateOrImportDescription1 {
            get {
                return GetResourceString("CreateOrImportDescription1");
            }
        }
        
        public static string CreateOrImportDescription2 {
            get {
                return GetResourceString("CreateOrImportDescription2");
            }
        }
        
        public static string CreatingInspectionData {
            get {
                return GetResourceString("CreatingInspectionData");
            }
        }
        
        public static string CurrentDate {
            get {
                return GetResourceString("CurrentDate");
            }
        }
        
        public static string Date {
            get {
                return GetResourceString("Date");
            }
        }
        
        public static string DateTime {
            get {
                return GetResourceString("DateTime");
            }
        }
        
        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }
        
        public static string DefineFields {
            get {
                return GetResourceString("DefineFields");
            }
        }
        
        public static string DefineFieldsDescription {
            get {
                return GetResourceString("DefineFieldsDescription");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }
        
        public static string DeleteAll {
            get {
                return GetResourceString("DeleteAll");
            }
        }
        
        public static string DeleteInspection {
            get {
                return GetResourceString("DeleteInspection");
            }
        }
        
        public static string DeleteInspectionFeature {
            get {
                return GetResourceString("DeleteInspectionFeature");
            }
        }
        
        public static string DeleteSelectedInspectionFeatureQuestion {
            get {
                return GetResourceString("DeleteSelectedInspectionFeatureQuestion");
            }
        }
        
        public static string DeleteSelectedInspectionFeaturesQuestion {
            get {
                return GetResourceString("DeleteSelectedInspectionFeaturesQuestion");
            }
        }
        
        public static string DeleteSketches {
            get {
                return GetResourceString("DeleteSketches");
            }
        }
        
        public static string DeleteSketchesTooltip {
            get {
                return GetResourceString("DeleteSketchesTooltip");
            }
        }
        
        public static string DeleteUserSketch {
            get {
                return GetResourceString("DeleteUserSketch");
            }
        }
        
        public static string DeleteUserSketchDescription {
            get {
                return GetResourceString("DeleteUserSketchDescription");
            }
        }
        
        public static string DeleteUserSketchDisabledDescription {
            get {
                return GetResourceString("DeleteUserSketchDisabledDescription");
            }
        }
        
        public static string DeleteUserSketchNoAdjustedMDDescription {
            get {
                return GetResourceString("DeleteUserSketchNoAdjustedMDDescription");
            }
        }
        
        public static string DeletingInspection {
            get {
                return GetResourceString("DeletingInspection");
            }
        }
        
        public static string DepthOffset {
            get {
                return GetResourceString("DepthOffset");
            }
        }
        
        public static string DepthOffsetDescription {
            get {
                return GetResourceString("DepthOffsetDescription");
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        public static string DisplaySettings {
            get {
                return GetResourceString("DisplaySettings");
            }
        }
        
        public static string DisplaySketch {
            get {
                return GetResourceString("DisplaySketch");
            }
        }
        
        public static string Distance {
            get {
                return GetResourceString("Distance");
            }
        }
        
        public static string DistanceMeasurement {
            get {
                return GetResourceString("DistanceMeasurement");
            }
        }
        
        public static string DRA {
            get {
                return GetResourceString("DRA");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }
        
        public static string Exporting {
            get {
                return GetResourceString("Exporting");
            }
        }
        
        public static string ExportSchema {
            get {
                return GetResourceString("ExportSchema");
            }
        }
        
        public static string FieldLength {
            get {
                return GetResourceString("FieldLength");
            }
        }
        
        public static string Fields {
            get {
                return GetResourceString("Fields");
            }
        }
        
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }
        
        public static string FilterByMapPoint {
            get {
                return GetResourceString("FilterByMapPoint");
            }
        }
        
        public static string FilterByMapPointTooltip {
            get {
                return GetResourceString("FilterByMapPointTooltip");
            }
        }
        
        public static string FilterTooltip {
            get {
                return GetResourceString("FilterTooltip");
            }
        }
        
        public static string Float {
            get {
                return GetResourceString("Float");
            }
        }
        
        public static string FullExtent {
            get {
                return GetResourceString("FullExtent");
            }
        }
        
        public static string FullExtentTooltip {
            get {
                return GetResourceString("FullExtentTooltip");
            }
        }
        
        public static string Generate {
            get {
                return GetResourceString("Generate");
            }
        }
        
        public static string GenerateHtmlReport {
            get {
                return GetResourceString("GenerateHtmlReport");
            }
        }
        
        public static string GeneratePDFReport {
            get {
                return GetResourceString("GeneratePDFReport");
            }
        }
        
        public static string GenerateReport {
            get {
                return GetResourceString("GenerateReport");
            }
        }
        
        public static string GenerateThumbnails {
            get {
                return GetResourceString("GenerateThumbnails");
            }
        }
        
        public static string GeneratingInspectionSnapshots {
            get {
                return GetResourceString("GeneratingInspectionSnapshots");
            }
        }
        
        public static string GeneratingReport {
            get {
                return GetResourceString("GeneratingReport");
            }
        }
        
        public static string GeneratingThumbnails {
            get {
                return GetResourceString("GeneratingThumbnails");
            }
        }
        
        public static string GraphicsLayer {
            get {
                return GetResourceString("GraphicsLayer");
            }
        }
        
        public static string Height {
            get {
                return GetResourceString("Height");
            }
        }
        
        public static string HeightMeasurement {
            get {
                return GetResourceString("HeightMeasurement");
            }
        }
        
        public static string HTML {
            get {
                return GetResourceString("HTML");
            }
        }
        
        public static string IdentifyingInspectionImages {
            get {
                return GetResourceString("IdentifyingInspectionImages");
            }
        }
        
        public static string ImageInformation {
            get {
                return GetResourceString("ImageInformation");
            }
        }
        
        public static string ImageInformationTooltip {
            get {
                return GetResourceString("ImageInformationTooltip");
            }
        }
        
        public static string Import {
            get {
                return GetResourceString("Import");
            }
        }
        
        public static string Include {
            get {
                return GetResourceString("Include");
            }
        }
        
        public static string IncludedInInspection {
            get {
                return GetResourceString("IncludedInInspection");
            }
        }
        
        public static string IncludeImageAltP {
            get {
                return GetResourceString("IncludeImageAltP");
            }
        }
        
        public static string IncludeInInspection {
            get {
                return GetResourceString("IncludeInInspection");
            }
        }
        
        public static string Inclusion {
            get {
                return GetResourceString("Inclusion");
            }
        }
        
        public static string Inspect {
            get {
                return GetResourceString("Inspect");
            }
        }
        
        public static string Inspected {
            get {
                return GetResourceString("Inspected");
            }
        }
        
        public static string Inspection {
            get {
                return GetResourceString("Inspection");
            }
        }
        
        public static string InspectionAOIsFcName {
            get {
                return GetResourceString("InspectionAOIsFcName");
            }
        }
        
        public static string InspectionCreated {
            get {
                return GetResourceString("InspectionCreated");
            }
        }
        
        public static string InspectionData {
            get {
                return GetResourceString("InspectionData");
            }
        }
        
        public static string InspectionDoesNotHaveASymbolizedDomain {
            get {
                return GetResourceString("InspectionDoesNotHaveASymbolizedDomain");
            }
        }
        
        public static string InspectionFeatures {
            get {
                return GetResourceString("InspectionFeatures");
            }
        }
        
        public static string InspectionImage {
            get {
                return GetResourceString("InspectionImage");
            }
        }
        
        public static string InspectionLinesFcName {
            get {
                return GetResourceString("InspectionLinesFcName");
            }
        }
        
        public static string InspectionPointsFcName {
            get {
                return GetResourceString("InspectionPointsFcName");
            }
        }
        
        public static string InspectionProperties {
            get {
                return GetResourceString("InspectionProperties");
            }
        }
        
        public static string InspectionReport {
            get {
                return GetResourceString("InspectionReport");
            }
        }
        
        public static string InspectionReportDirectory {
            get {
                return GetResourceString("InspectionReportDirectory");
            }
        }
        
        public static string InspectionReportProperties {
            get {
                return GetResourceString("InspectionReportProperties");
            }
        }
        
        public static string InspectionSchema {
            get {
                return GetResourceString("InspectionSchema");
            }
        }
        
        public static string InspectionSketchRefined {
            get {
                return GetResourceString("InspectionSketchRefined");
            }
        }
        
        public static string InspectionUpdated {
            get {
                return GetResourceString("InspectionUpdated");
            }
        }
        
        public static string Inspector {
            get {
                return GetResourceString("Inspector");
            }
        }
        
        public static string Integer {
            get {
                return GetResourceString("Integer");
            }
        }
        
        public static string LearnMoreAboutInspectionProperties {
            get {
                return GetResourceString("LearnMoreAboutInspectionProperties");
            }
        }
        
        public static string LearnMoreAboutInspections {
            get {
                return GetResourceString("LearnMoreAboutInspections");
            }
        }
        
        public static string Length {
            get {
                return GetResourceString("Length");
            }
        }
        
        public static string LoadAll {
            get {
                return GetResourceString("LoadAll");
            }
        }
        
        public static string LoadingThumbnails {
            get {
                return GetResourceString("LoadingThumbnails");
            }
        }
        
        public static string LoadMore {
            get {
                return GetResourceString("LoadMore");
            }
        }
        
        public static string Logo {
            get {
                return GetResourceString("Logo");
            }
        }
        
        public static string Major {
            get {
                return GetResourceString("Major");
            }
        }
        
        public static string Manage {
            get {
                return GetResourceString("Manage");
            }
        }
        
        public static string ManageDomain {
            get {
                return GetResourceString("ManageDomain");
            }
        }
        
        public static string Map {
            get {
                return GetResourceString("Map");
            }
        }
        
        public static string MarkCurrentImageAsInspected {
            get {
                return GetResourceString("MarkCurrentImageAsInspected");
            }
        }
        
        public static string MarkInspected {
            get {
                return GetResourceString("MarkInspected");
            }
        }
        
        public static string MarkInspectedAltI {
            get {
                return GetResourceString("MarkInspectedAltI");
            }
        }
        
        public static string MarkMutipleImagesAsInspected {
            get {
                return GetResourceString("MarkMutipleImagesAsInspected");
            }
        }
        
        public static string MaxFindResults {
            get {
                return GetResourceString("MaxFindResults");
            }
        }
        
        public static string MaxFindResultsDescription {
            get {
                return GetResourceString("MaxFindResultsDescription");
            }
        }
        
        public static string Measure {
            get {
                return GetResourceString("Measure");
            }
        }
        
        public static string MeasureArea {
            get {
                return GetResourceString("MeasureArea");
            }
        }
        
        public static string MeasureDistance {
            get {
                return GetResourceString("MeasureDistance");
            }
        }
        
        public static string MeasureHeight {
            get {
                return GetResourceString("MeasureHeight");
            }
        }
        
        public static string Measurement {
            get {
                return GetResourceString("Measurement");
            }
        }
        
        public static string Minor {
            get {
                return GetResourceString("Minor");
            }
        }
        
        public static string NA {
            get {
                return GetResourceString("NA");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string NewEntry {
            get {
                return GetResourceString("NewEntry");
            }
        }
        
        public static string NoInspectionFeatures {
            get {
                return GetResourceString("NoInspectionFeatures");
            }
        }
        
        public static string NotIncludedInInspection {
            get {
                return GetResourceString("NotIncludedInInspection");
            }
        }
        
        public static string NotInspected {
            get {
                return GetResourceString("NotInspected");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string Open {
            get {
                return GetResourceString("Open");
            }
        }
        
        public static string OpenInspectionFeature {
            get {
                return GetResourceString("OpenInspectionFeature");
            }
        }
        
        public static string Overview {
            get {
                return GetResourceString("Overview");
            }
        }
        
        public static string OverwriteExisting {
            get {
                return GetResourceString("OverwriteExisting");
            }
        }
        
        public static string OverwriteExistingInspectionSchemaQuestion {
            get {
                return GetResourceString("OverwriteExistingInspectionSchemaQuestion");
            }
        }
        
        public static string PDF {
            get {
                return GetResourceString("PDF");
            }
        }
        
        public static string PDFReport {
            get {
                return GetResourceString("PDFReport");
            }
        }
        
        public static string Point {
            get {
                return GetResourceString("Point");
            }
        }
        
        public static string Project {
            get {
                return GetResourceString("Project");
            }
        }
        
        public static string QuicklyInspectMultipleImages {
            get {
                return GetResourceString("QuicklyInspectMultipleImages");
            }
        }
        
        public static string RefineSketch {
            get {
                return GetResourceString("RefineSketch");
            }
        }
        
        public static string RefineSketchDescription {
            get {
                return GetResourceString("RefineSketchDescription");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string RemoveDomainEntry {
            get {
                return GetResourceString("RemoveDomainEntry");
            }
        }
        
        public static string RemoveField {
            get {
                return GetResourceString("RemoveField");
            }
        }
        
        public static string RemoveFromInspection {
            get {
                return GetResourceString("RemoveFromInspection");
            }
        }
        
        public static string Report {
            get {
                return GetResourceString("Report");
            }
        }
        
        public static string ReportImage {
            get {
                return GetResourceString("ReportImage");
            }
        }
        
        public static string ReportTitle {
            get {
                return GetResourceString("ReportTitle");
            }
        }
        
        public static string RequiredField {
            get {
                return GetResourceString("RequiredField");
            }
        }
        
        public static string ResetBrightness {
            get {
                return GetResourceString("ResetBrightness");
            }
        }
        
        public static string ResetContrast {
            get {
                return GetResourceString("ResetContrast");
            }
        }
        
        public static string ResetDisplaySettings {
            get {
                return GetResourceString("ResetDisplaySettings");
            }
        }
        
        public static string ResetGamma {
            get {
                return GetResourceString("ResetGamma");
            }
        }
        
        public static string ScrollToThumbnailImage {
            get {
                return GetResourceString("ScrollToThumbnailImage");
            }
        }
        
        public static string SelectionColon {
            get {
                return GetResourceString("SelectionColon");
            }
        }
        
        public static string SetOptionsForWorkingWIthInspections {
            get {
                return GetResourceString("SetOptionsForWorkingWIthInspections");
            }
        }
        
        public static string Severe {
            get {
                return GetResourceString("Severe");
            }
        }
        
        public static string Severity {
            get {
                return GetResourceString("Severity");
            }
        }
        
        public static string Sketch {
            get {
                return GetResourceString("Sketch");
            }
        }
        
        public static string SnapshotDisabledText {
            get {
                return GetResourceString("SnapshotDisabledText");
            }
        }
        
        public static string Snapshots {
            get {
                return GetResourceString("Snapshots");
            }
        }
        
        public static string SomeDepthMapsCouldNotBeComputed {
            get {
                return GetResourceString("SomeDepthMapsCouldNotBeComputed");
            }
        }
        
        public static string SortDomain {
            get {
                return GetResourceString("SortDomain");
            }
        }
        
        public static string sq {
            get {
                return GetResourceString("sq");
            }
        }
        
        public static string Square {
            get {
                return GetResourceString("Square");
            }
        }
        
        public static string Summary {
            get {
                return GetResourceString("Summary");
            }
        }
        
        public static string SymbolizeUsingThisField {
            get {
                return GetResourceString("SymbolizeUsingThisField");
            }
        }
        
        public static string Symbology {
            get {
                return GetResourceString("Symbology");
            }
        }
        
        public static string SynchronizeExtent {
            get {
                return GetResourceString("SynchronizeExtent");
            }
        }
        
        public static string SyncInspectionViewerWithActiveMap {
            get {
                return GetResourceString("SyncInspectionViewerWithActiveMap");
            }
        }
        
        public static string SyncInspectionViewerWithActiveMapDisabled {
            get {
                return GetResourceString("SyncInspectionViewerWithActiveMapDisabled");
            }
        }
        
        public static string SyncViews {
            get {
                return GetResourceString("SyncViews");
            }
        }
        
        public static string TableOfContents {
            get {
                return GetResourceString("TableOfContents");
            }
        }
        
        public static string Text {
            get {
                return GetResourceString("Text");
            }
        }
        
        public static string ThereCannotBeDuplicateFieldNamesInAnInspection {
            get {
                return GetResourceString("ThereCannotBeDuplicateFieldNamesInAnInspection");
            }
        }
        
        public static string ThereIsNoActiveInspectionConfiguration {
            get {
                return GetResourceString("ThereIsNoActiveInspectionConfiguration");
            }
        }
        
        public static string ThereMustBeAtLeastOneInspectionFeatureToGenerateAReport {
            get {
                return GetResourceString("ThereMustBeAtLeastOneInspectionFeatureToGenerateAReport");
            }
        }
        
        public static string ThereMustBeAtLeastOneSnapshotToCreateAnInspectionFeature {
            get {
                return GetResourceString("ThereMustBeAtLeastOneSnapshotToCreateAnInspectionFeature");
            }
        }
        
        public static string ThereWasAnErrorImportingInspectionSchema {
            get {
                return GetResourceString("ThereWasAnErrorImportingInspectionSchema");
            }
        }
        
        public static string ThisCommandIsCurrentlyUnavailable {
            get {
                return GetResourceString("ThisCommandIsCurrentlyUnavailable");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string ToggleDRA {
            get {
                return GetResourceString("ToggleDRA");
            }
        }
        
        public static string ToggleInspectionSketchVisibility {
            get {
                return GetResourceString("ToggleInspectionSketchVisibility");
            }
        }
        
        public static string ToggleSketchVisibility {
            get {
                return GetResourceString("ToggleSketchVisibility");
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        public static string Uninspected {
            get {
                return GetResourceString("Uninspected");
            }
        }
        
        public static string UnsupportedFields {
            get {
                return GetResourceString("UnsupportedFields");
            }
        }
        
        public static string Update {
            get {
                return GetResourceString("Update");
            }
        }
        
        public static string UpdateFailed {
            get {
                return GetResourceString("UpdateFailed");
            }
        }
        
        public static string UseCurrentDate {
            get {
                return GetResourceString("UseCurrentDate");
            }
        }
        
        public static string UserSketch {
            get {
                return GetResourceString("UserSketch");
            }
        }
        
        public static string UseThisAsTheDefaultReportTitle {
            get {
                return GetResourceString("UseThisAsTheDefaultReportTitle");
            }
        }
        
        public static string UseThisDefaultSchema {
            get {
                return GetResourceString("UseThisDefaultSchema");
            }
        }
        
        public static string UseThisImageAsTheDefaultLogo {
            get {
                return GetResourceString("UseThisImageAsTheDefaultLogo");
            }
        }
        
        public static string UseThisOverviewMapScale {
            get {
                return GetResourceString("UseThisOverviewMapScale");
            }
        }
        
        public static string Z {
            get {
                return GetResourceString("Z");
            }
        }
        
        public static string ZoomIn {
            get {
                return GetResourceString("ZoomIn");
            }
        }
        
        public static string ZoomInTooltip {
            get {
                return GetResourceString("ZoomInTooltip");
            }
        }
        
        public static string ZoomOut {
            get {
                return GetResourceString("ZoomOut");
            }
        }
        
        public static string ZoomOutTooltip {
            get {
                return GetResourceString("ZoomOutTooltip");
            }
        }
    }
}
