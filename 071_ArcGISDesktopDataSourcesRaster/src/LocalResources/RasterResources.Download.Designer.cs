namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    using global::System;

    internal partial class RasterResources {
        public static string Failed {
            get {
                return GetResourceString("Failed");
            }
        }
        
        public static string JobOutput {
            get {
                return GetResourceString("JobOutput");
            }
        }
        
        public static string JobStatus {
            get {
                return GetResourceString("JobStatus");
            }
        }
        
        public static string New {
            get {
                return GetResourceString("New");
            }
        }
        
        public static string Submitted {
            get {
                return GetResourceString("Submitted");
            }
        }
        
        public static string Succeeded {
            get {
                return GetResourceString("Succeeded");
            }
        }
        
        public static string TimedOut {
            get {
                return GetResourceString("TimedOut");
            }
        }
        
        public static string Waiting {
            get {
                return GetResourceString("Waiting");
            }
        }
        
        public static string AddToMapDesc {
            get {
                return GetResourceString("AddToMapDesc");
            }
        }
        
        public static string RasterGeoAnalytics {
            get {
                return GetResourceString("RasterGeoAnalytics");
            }
        }
        
        public static string Elevation {
            get {
                return GetResourceString("Elevation");
            }
        }
        
        public static string FailedToObtainDataSourceInfo {
            get {
                return GetResourceString("FailedToObtainDataSourceInfo");
            }
        }
        
        public static string FindDataSourceProperties {
            get {
                return GetResourceString("FindDataSourceProperties");
            }
        }
        
        public static string Generic {
            get {
                return GetResourceString("Generic");
            }
        }
        
        public static string SAR {
            get {
                return GetResourceString("SAR");
            }
        }
        
        public static string PixelDepth16BitSigned {
            get {
                return GetResourceString("PixelDepth16BitSigned");
            }
        }
        
        public static string PixelDepth16BitUnsigned {
            get {
                return GetResourceString("PixelDepth16BitUnsigned");
            }
        }
        
        public static string PixelDepth1Bit {
            get {
                return GetResourceString("PixelDepth1Bit");
            }
        }
        
        public static string PixelDepth2Bit {
            get {
                return GetResourceString("PixelDepth2Bit");
            }
        }
        
        public static string PixelDepth32BitFloat {
            get {
                return GetResourceString("PixelDepth32BitFloat");
            }
        }
        
        public static string PixelDepth32BitSigned {
            get {
                return GetResourceString("PixelDepth32BitSigned");
            }
        }
        
        public static string PixelDepth32BitUnsigned {
            get {
                return GetResourceString("PixelDepth32BitUnsigned");
            }
        }
        
        public static string PixelDepth4Bit {
            get {
                return GetResourceString("PixelDepth4Bit");
            }
        }
        
        public static string PixelDepth64Bit {
            get {
                return GetResourceString("PixelDepth64Bit");
            }
        }
        
        public static string PixelDepth8BitSigned {
            get {
                return GetResourceString("PixelDepth8BitSigned");
            }
        }
        
        public static string PixelDepth8BitUnsigned {
            get {
                return GetResourceString("PixelDepth8BitUnsigned");
            }
        }
        
        public static string PixelDepthIntegerComplex {
            get {
                return GetResourceString("PixelDepthIntegerComplex");
            }
        }
        
        public static string Processed {
            get {
                return GetResourceString("Processed");
            }
        }
        
        public static string Thematic {
            get {
                return GetResourceString("Thematic");
            }
        }
        
        public static string AllowedMensurationCapsHeader {
            get {
                return GetResourceString("AllowedMensurationCapsHeader");
            }
        }
        
        public static string Complex { 
            get {
                return GetResourceString("Complex");
            }
        }

        public static string Compute { 
            get {
                return GetResourceString("Compute");
            }
        }

        public static string DoubleComplex { 
            get {
                return GetResourceString("DoubleComplex");
            }
        }

        public static string DoublePrecision { 
            get {
                return GetResourceString("DoublePrecision");
            }
        }

        public static string FloatingPoint { 
            get {
                return GetResourceString("FloatingPoint");
            }
        }

        public static string IntegerComplex { 
            get {
                return GetResourceString("IntegerComplex");
            }
        }

        public static string NoDataEditor { 
            get {
                return GetResourceString("NoDataEditor");
            }
        }

        public static string NoDataValue { 
            get {
                return GetResourceString("NoDataValue");
            }
        }

        public static string SignedInteger { 
            get {
                return GetResourceString("SignedInteger");
            }
        }

        public static string UnsignedInteger { 
            get {
                return GetResourceString("UnsignedInteger");
            }
        }

        public static string PixelDepth16Bit { 
            get {
                return GetResourceString("PixelDepth16Bit");
            }
        }

        public static string PixelDepth32Bit { 
            get {
                return GetResourceString("PixelDepth32Bit");
            }
        }

        public static string PixelDepth8Bit { 
            get {
                return GetResourceString("PixelDepth8Bit");
            }
        }

        public static string Unknown { 
            get {
                return GetResourceString("Unknown");
            }
        }

        public static string EnterValidFloatingPointValue { 
            get {
                return GetResourceString("EnterValidFloatingPointValue");
            }
        }

        public static string EnterValidInteger { 
            get {
                return GetResourceString("EnterValidInteger");
            }
        }

        public static string EnterValidIntegerIncludingZero {
            get {
                return GetResourceString("EnterValidIntegerIncludingZero");
            }
        }

        public static string FeatureClassBrowserTitle {
            get {
                return GetResourceString("FeatureClassBrowserTitle");
            }
        }

        public static string RFxVariablesIsPublicColumn {
            get {
                return GetResourceString("RFxVariablesIsPublicColumn");
            }
        }
        
        public static string RFxXprsnEditorFilterFunctions {
            get {
                return GetResourceString("RFxXprsnEditorFilterFunctions");
            }
        }
        
        public static string RFxXprsnEditorFilterOperators {
            get {
                return GetResourceString("RFxXprsnEditorFilterOperators");
            }
        }
        
        public static string RFxXprsnEditorFilterVariables {
            get {
                return GetResourceString("RFxXprsnEditorFilterVariables");
            }
        }

        public static string Generate {
            get {
                return GetResourceString("Generate");
            }
        }
        
        public static string DefaultRATClassBaseName {
            get {
                return GetResourceString("DefaultRATClassBaseName");
            }
        }
        
        public static string MaxValue {
            get {
                return GetResourceString("MaxValue");
            }
        }
        
        public static string MinValue {
            get {
                return GetResourceString("MinValue");
            }
        }
        
        public static string RATClassBaseName {
            get {
                return GetResourceString("RATClassBaseName");
            }
        }
        
        public static string RATColorScheme {
            get {
                return GetResourceString("RATColorScheme");
            }
        }
        
        public static string Transparency {
            get {
                return GetResourceString("Transparency");
            }
        }
        
        public static string MultiDimDescription {
            get {
                return GetResourceString("MultiDimDescription");
            }
        }
        
        public static string MultiDimUnit {
            get {
                return GetResourceString("MultiDimUnit");
            }
        }
        
        public static string MultiDimInterval {
            get {
                return GetResourceString("MultiDimInterval");
            }
        }
        
        public static string MultiDimValues {
            get {
                return GetResourceString("MultiDimValues");
            }
        }
        
        public static string MultiDimCount {
            get {
                return GetResourceString("MultiDimCount");
            }
        }
        
        public static string MultiDimRange {
            get {
                return GetResourceString("MultiDimRange");
            }
        }

        public static string Download {
            get {
                return GetResourceString("Download");
            }
        }
        
        public static string DownloadClipRaster {
            get {
                return GetResourceString("DownloadClipRaster");
            }
        }
        
        public static string DownloadCompressionType {
            get {
                return GetResourceString("DownloadCompressionType");
            }
        }
        
        public static string DownloadConvertRaster {
            get {
                return GetResourceString("DownloadConvertRaster");
            }
        }
        
        public static string DownloadList {
            get {
                return GetResourceString("DownloadList");
            }
        }
        
        public static string DownloadMaintainFolders {
            get {
                return GetResourceString("DownloadMaintainFolders");
            }
        }
        
        public static string DownloadOutputFormat {
            get {
                return GetResourceString("DownloadOutputFormat");
            }
        }
        
        public static string DownloadRasters {
            get {
                return GetResourceString("DownloadRasters");
            }
        }
        
        public static string DownloadTargetLoc {
            get {
                return GetResourceString("DownloadTargetLoc");
            }
        }
        
        public static string DownloadLocation {
            get {
                return GetResourceString("DownloadLocation");
            }
        }

        public static string DownloadTargetLocationError
        {
            get
            {
                return GetResourceString("DownloadTargetLocationError");
            }
        }

        public static string VerticalDimension {
            get {
                return GetResourceString("VerticalDimension");
            }
        }

        public static string DownloadLocationKey {
            get {
                return GetResourceString("DownloadLocationKey");
            }
        }
        
        public static string DownloadNoLayerSelectedMessage {
            get {
                return GetResourceString("DownloadNoLayerSelectedMessage");
            }
        }
        
        public static string DownloadOutOfSpaceError {
            get {
                return GetResourceString("DownloadOutOfSpaceError");
            }
        }
        
        public static string DownloadSettingsKey {
            get {
                return GetResourceString("DownloadSettingsKey");
            }
        }
        
        public static string CategoryGroup {
            get {
                return GetResourceString("CategoryGroup");
            }
        }
        
        public static string CategoryCreated {
            get {
                return GetResourceString("CategoryCreated");
            }
        }
        
        public static string CategoryDeleted {
            get {
                return GetResourceString("CategoryDeleted");
            }
        }
        
        public static string CategoryDuplicated {
            get {
                return GetResourceString("CategoryDuplicated");
            }
        }
        
        public static string FxCopied {
            get {
                return GetResourceString("FxCopied");
            }
        }
        
        public static string FxDeleted {
            get {
                return GetResourceString("FxDeleted");
            }
        }
        
        public static string FxMoved {
            get {
                return GetResourceString("FxMoved");
            }
        }
        
        public static string SelectedFxCopied {
            get {
                return GetResourceString("SelectedFxCopied");
            }
        }
        
        public static string SelectedFxDeleted {
            get {
                return GetResourceString("SelectedFxDeleted");
            }
        }
        
        public static string SelectedFxMoved {
            get {
                return GetResourceString("SelectedFxMoved");
            }
        }
        
        public static string FailedToLoadProjectCategories {
            get {
                return GetResourceString("FailedToLoadProjectCategories");
            }
        }
        
        public static string FxApplied {
            get {
                return GetResourceString("FxApplied");
            }
        }

        public static string FxRenamed {
            get {
                return GetResourceString("FxRenamed");
            }
        }
        
        public static string FailedToImportFx {
            get {
                return GetResourceString("FailedToImportFx");
            }
        }
        
        public static string FxImportedSuccessfully {
            get {
                return GetResourceString("FxImportedSuccessfully");
            }
        }

        public static string DownloadLoadingMessage {
            get {
                return GetResourceString("DownloadLoadingMessage");
            }
        }
        
        public static string DownloadSelectRecordsMessage {
            get {
                return GetResourceString("DownloadSelectRecordsMessage");
            }
        }
        
        public static string UseRange {
            get {
                return GetResourceString("UseRange");
            }
        }
        
        public static string MultiDimPageHeading {
            get {
                return GetResourceString("MultiDimPageHeading");
            }
        }

        public static string MultiDimRefresh {
            get {
                return GetResourceString("MultiDimRefresh");
            }
        }
        
        public static string MultiDimRefreshTooltip {
            get {
                return GetResourceString("MultiDimRefreshTooltip");
            }
        }
        
        public static string MultiDimVerticalDimensionProperties {
            get {
                return GetResourceString("MultiDimVerticalDimensionProperties");
            }
        }

        public static string Flowdirection {
            get {
                return GetResourceString("Flowdirection");
            }
        }
        
        public static string VerticalDimensionInterval {
            get {
                return GetResourceString("VerticalDimensionInterval");
            }
        }

        public static string DownloadClearTaskList {
            get {
                return GetResourceString("DownloadClearTaskList");
            }
        }

        public static string DownloadBurgerTooltip {
            get {
                return GetResourceString("DownloadBurgerTooltip");
            }
        }

        public static string DownloadNameHeader {
            get {
                return GetResourceString("DownloadNameHeader");
            }
        }

        public static string DownloadSizeHeader {
            get {
                return GetResourceString("DownloadSizeHeader");
            }
        }
        
        public static string DownloadCapibilityImageServiceMessage {
            get {
                return GetResourceString("DownloadCapibilityImageServiceMessage");
            }
        }
        
        public static string DownloadNoAttributeTableMessage {
            get {
                return GetResourceString("DownloadNoAttributeTableMessage");
            }
        }
        
        public static string FolderPathsDepth {
            get {
                return GetResourceString("FolderPathsDepth");
            }
        }
        
        public static string OldPath {
            get {
                return GetResourceString("OldPath");
            }
        }
        
        public static string NewPath {
            get {
                return GetResourceString("NewPath");
            }
        }

        public static string OnlyShowBrokenPaths {
            get {
                return GetResourceString("OnlyShowBrokenPaths");
            }
        }

        public static string Repairing {
            get {
                return GetResourceString("Repairing");
            }
        }

        public static string MosaicDatasetPaths {
            get {
                return GetResourceString("MosaicDatasetPaths");
            }
        }

        public static string TrajectoryDatasetPaths {
            get {
                return GetResourceString("TrajectoryDatasetPaths");
            }
        }
        
        public static string DownloadTargetLocWriteError {
            get {
                return GetResourceString("DownloadTargetLocWriteError");
            }
        }
        
        public static string DownloadLimitExceededError {
            get {
                return GetResourceString("DownloadLimitExceededError");
            }
        }

        public static string Everyone {
            get {
                return GetResourceString("Everyone");
            }
        }
        
        public static string MyContent {
            get {
                return GetResourceString("MyContent");
            }
        }
        
        public static string Share {
            get {
                return GetResourceString("Share");
            }
        }
        
        public static string ShareToPortal {
            get {
                return GetResourceString("ShareToPortal");
            }
        }
        
        public static string SharingOptions {
            get {
                return GetResourceString("SharingOptions");
            }
        }
        
        public static string Summary {
            get {
                return GetResourceString("Summary");
            }
        }
        
        public static string Tags {
            get {
                return GetResourceString("Tags");
            }
        }

        public static string FailedToShare { 
            get {
                return GetResourceString("FailedToShare");
            }
        }

        public static string ItemDescription { 
            get {
                return GetResourceString("ItemDescription");
            }
        }

        public static string SharedSuccessfully { 
            get {
                return GetResourceString("SharedSuccessfully");
            }
        }

        public static string DefQuery { 
            get {
                return GetResourceString("DefQuery");
            }
        }

        public static string GroupField { 
            get {
                return GetResourceString("GroupField");
            }
        }

        public static string GroupItemsBy { 
            get {
                return GetResourceString("GroupItemsBy");
            }
        }

        public static string Item { 
            get {
                return GetResourceString("Item");
            }
        }

        public static string ItemGroup { 
            get {
                return GetResourceString("ItemGroup");
            }
        }

        public static string Mosaic { 
            get {
                return GetResourceString("Mosaic");
            }
        }

        public static string TagField {
            get {
                return GetResourceString("TagField");
            }
        }

        public static string Thumbnail { 
            get {
                return GetResourceString("Thumbnail");
            }
        }
        
        public static string EditRFxTemplateProperties {
            get {
                return GetResourceString("EditRFxTemplateProperties");
            }
        }
        
        public static string EditPropsCmd {
            get {
                return GetResourceString("EditPropsCmd");
            }
        }
        
        public static string EditPropsCmdDesc {
            get {
                return GetResourceString("EditPropsCmdDesc");
            }
        }
        
        public static string FailedToShowProperties {
            get {
                return GetResourceString("FailedToShowProperties");
            }
        }
        
        public static string PropertiesOf {
            get {
                return GetResourceString("PropertiesOf");
            }
        }
        
        public static string UpdatedSuccessfully {
            get {
                return GetResourceString("UpdatedSuccessfully");
            }
        }

        public static string Scientific {
            get {
                return GetResourceString("Scientific");
            }
        }

        public static string VectorMagDir {
            get {
                return GetResourceString("VectorMagDir");
            }
        }
        
        public static string VectorUV {
            get {
                return GetResourceString("VectorUV");
            }
        }

        public static string DownloadSourceNotSupportedError {
            get {
                return GetResourceString("DownloadSourceNotSupportedError");
            }
        }
        
        public static string DownloadQueryError {
            get {
                return GetResourceString("DownloadQueryError");
            }
        }
        
        public static string DownloadCovertError {
            get {
                return GetResourceString("DownloadCovertError");
            }
        }
        
        public static string DownloadRasterAccessMosaicMessage {
            get {
                return GetResourceString("DownloadRasterAccessMosaicMessage");
            }
        }

        public static string DownloadClipDataFrame {
            get {
                return GetResourceString("DownloadClipDataFrame");
            }
        }

        public static string DownloadNoClipping {
            get {
                return GetResourceString("DownloadNoClipping");
            }
        }

        public static string Groups {
            get {
                return GetResourceString("Groups");
            }
        }
        
        public static string DownloadClippingLoadingMessage { 
            get {
                return GetResourceString("DownloadClippingLoadingMessage");
            }
        }

        public static string DownloadExpanderTooltip {
            get {
                return GetResourceString("DownloadExpanderTooltip");
            }
        }

        public static string DownloadProjectClosingMessage {
            get {
                return GetResourceString("DownloadProjectClosingMessage");
            }
        }

        public static string Custom1 {
            get {
                return GetResourceString("Custom1");
            }
        }
        
        public static string Project1 {
            get {
                return GetResourceString("Project1");
            }
        }

        public static string FindProcessingTemplates {
            get {
                return GetResourceString("FindProcessingTemplates");
            }
        }
        
        public static string DefaultTemplate {
            get {
                return GetResourceString("DefaultTemplate");
            }
        }
        
        public static string FailedToInitMDTemplates {
            get {
                return GetResourceString("FailedToInitMDTemplates");
            }
        }
        
        public static string OriginalMD {
            get {
                return GetResourceString("OriginalMD");
            }
        }
        
        public static string Templates {
            get {
                return GetResourceString("Templates");
            }
        }
        
        public static string AsDefault {
            get {
                return GetResourceString("AsDefault");
            }
        }
        
        public static string FailedToMark {
            get {
                return GetResourceString("FailedToMark");
            }
        }

        public static string SelectProcTemplates {
            get {
                return GetResourceString("SelectProcTemplates");
            }
        }
        
        public static string DeleteTemplateTooltip {
            get {
                return GetResourceString("DeleteTemplateTooltip");
            }
        }
        
        public static string EditTemplatePropertiesTooltip {
            get {
                return GetResourceString("EditTemplatePropertiesTooltip");
            }
        }
        
        public static string EditTemplateTooltip {
            get {
                return GetResourceString("EditTemplateTooltip");
            }
        }
        
        public static string ExportTemplateTooltipDesc {
            get {
                return GetResourceString("ExportTemplateTooltipDesc");
            }
        }
        
        public static string FailedToImportTemplates {
            get {
                return GetResourceString("FailedToImportTemplates");
            }
        }
        
        public static string ImportTemplatesTooltip {
            get {
                return GetResourceString("ImportTemplatesTooltip");
            }
        }
        
        public static string SetAsDefaultTooltip {
            get {
                return GetResourceString("SetAsDefaultTooltip");
            }
        }

        public static string RasterFx {
            get {
                return GetResourceString("RasterFx");
            }
        }
        
        public static string SetAsDefault {
            get {
                return GetResourceString("SetAsDefault");
            }
        }

        public static string EmptySearchResults {
            get {
                return GetResourceString("EmptySearchResults");
            }
        }
        
        public static string FailedToCreateNewTemplate {
            get {
                return GetResourceString("FailedToCreateNewTemplate");
            }
        }
        
        public static string FailedToOpen {
            get {
                return GetResourceString("FailedToOpen");
            }
        }

        public static string FailedToReorderTemplates {
            get {
                return GetResourceString("FailedToReorderTemplates");
            }
        }
        
        public static string FailedToUpdate {
            get {
                return GetResourceString("FailedToUpdate");
            }
        }
        
        public static string ResetThumbnail {
            get {
                return GetResourceString("ResetThumbnail");
            }
        }
        
        public static string SelectThumbnail {
            get {
                return GetResourceString("SelectThumbnail");
            }
        }
        
        public static string ThumbnailNA {
            get {
                return GetResourceString("ThumbnailNA");
            }
        }
        
        public static string Example {
            get {
                return GetResourceString("Example");
            }
        }
        
        public static string Input {
            get {
                return GetResourceString("Input");
            }
        }
        
        public static string OpenRFxPaneCmd {
            get {
                return GetResourceString("OpenRFxPaneCmd");
            }
        }
        
        public static string OpenRFxPaneCmdDesc {
            get {
                return GetResourceString("OpenRFxPaneCmdDesc");
            }
        }
        
        public static string Optional {
            get {
                return GetResourceString("Optional");
            }
        }
        
        public static string Output {
            get {
                return GetResourceString("Output");
            }
        }
        
        public static string RTGribTabDataGridHeader {
            get {
                return GetResourceString("RTGribTabDataGridHeader");
            }
        }
        
        public static string SelectFile {
            get {
                return GetResourceString("SelectFile");
            }
        }
        
        public static string SelectFolder {
            get {
                return GetResourceString("SelectFolder");
            }
        }
        
        public static string AnalysisCanceled {
            get {
                return GetResourceString("AnalysisCanceled");
            }
        }
        
        public static string Analyze {
            get {
                return GetResourceString("Analyze");
            }
        }
        
        public static string AnalyzedSuccessfully {
            get {
                return GetResourceString("AnalyzedSuccessfully");
            }
        }
        
        public static string BrokenPaths {
            get {
                return GetResourceString("BrokenPaths");
            }
        }
        
        public static string ChecksPerformed {
            get {
                return GetResourceString("ChecksPerformed");
            }
        }
        
        public static string FailedToAnalyze {
            get {
                return GetResourceString("FailedToAnalyze");
            }
        }
        
        public static string FootprintGeometry {
            get {
                return GetResourceString("FootprintGeometry");
            }
        }
        
        public static string FunctionChains {
            get {
                return GetResourceString("FunctionChains");
            }
        }
        
        public static string Information {
            get {
                return GetResourceString("Information");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string MDNotAnalyzed {
            get {
                return GetResourceString("MDNotAnalyzed");
            }
        }
        
        public static string Options {
            get {
                return GetResourceString("Options");
            }
        }
        
        public static string Performance {
            get {
                return GetResourceString("Performance");
            }
        }
        
        public static string Pyramids {
            get {
                return GetResourceString("Pyramids");
            }
        }
        
        public static string QueryExpression {
            get {
                return GetResourceString("QueryExpression");
            }
        }
        
        public static string DefinitionQuery {
            get {
                return GetResourceString("DefinitionQuery");
            }
        }
        
        public static string Raster {
            get {
                return GetResourceString("Raster");
            }
        }
        
        public static string SourceValidity {
            get {
                return GetResourceString("SourceValidity");
            }
        }
        
        public static string StaleOvr {
            get {
                return GetResourceString("StaleOvr");
            }
        }
        
        public static string Analyzing {
            get {
                return GetResourceString("Analyzing");
            }
        }
        
        public static string Exception {
            get {
                return GetResourceString("Exception");
            }
        }
        
        public static string LoadingResults {
            get {
                return GetResourceString("LoadingResults");
            }
        }
        
        public static string Pending {
            get {
                return GetResourceString("Pending");
            }
        }
        
        public static string ResolvedIn {
            get {
                return GetResourceString("ResolvedIn");
            }
        }
        
        public static string SearchAnalysisResults {
            get {
                return GetResourceString("SearchAnalysisResults");
            }
        }
        
        public static string SelectAssociatedItems {
            get {
                return GetResourceString("SelectAssociatedItems");
            }
        }
        
        public static string SelectAssociatedItemsTooltip {
            get {
                return GetResourceString("SelectAssociatedItemsTooltip");
            }
        }
        
        public static string ShowResultHelp {
            get {
                return GetResourceString("ShowResultHelp");
            }
        }
        
        public static string ShowResultHelpTooltip {
            get {
                return GetResourceString("ShowResultHelpTooltip");
            }
        }
        
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string ToggleErrorsTooltip {
            get {
                return GetResourceString("ToggleErrorsTooltip");
            }
        }
        
        public static string ToggleWarningsTooltip {
            get {
                return GetResourceString("ToggleWarningsTooltip");
            }
        }
        
        public static string Unresolved {
            get {
                return GetResourceString("Unresolved");
            }
        }

        public static string Help {
            get {
                return GetResourceString("Help");
            }
        }

        public static string AddRasters {
            get {
                return GetResourceString("AddRasters");
            }
        }

        public static string BuildBoundary {
            get {
                return GetResourceString("BuildBoundary");
            }
        }

        public static string BuildFootprints {
            get {
                return GetResourceString("BuildFootprints");
            }
        }

        public static string BuildItemCache {
            get {
                return GetResourceString("BuildItemCache");
            }
        }
    }
}
