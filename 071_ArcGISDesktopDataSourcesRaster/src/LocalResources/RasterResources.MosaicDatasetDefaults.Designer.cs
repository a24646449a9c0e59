namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    internal partial class RasterResources {

        public static string RenameElement {
            get {
                return GetResourceString("RenameElement");
            }
        }

        public static string RFxBand {
            get {
                return GetResourceString("RFxBand");
            }
        }

        public static string RFxCombination {
            get {
                return GetResourceString("RFxCombination");
            }
        }

        public static string RFxDesc {
            get {
                return GetResourceString("RFxDesc");
            }
        }

        public static string RFxGeneralTab {
            get {
                return GetResourceString("RFxGeneralTab");
            }
        }

        public static string RFxMethod {
            get {
                return GetResourceString("RFxMethod");
            }
        }

        public static string RFxName {
            get {
                return GetResourceString("RFxName");
            }
        }

        public static string RFxNoParameters {
            get {
                return GetResourceString("RFxNoParameters");
            }
        }

        public static string RFxOutputPixelType {
            get {
                return GetResourceString("RFxOutputPixelType");
            }
        }

        public static string RFxParametersTab {
            get {
                return GetResourceString("RFxParametersTab");
            }
        }

        public static string RFxVariablesIsDatasetColumn {
            get {
                return GetResourceString("RFxVariablesIsDatasetColumn");
            }
        }

        public static string RFxVariablesNameColumn {
            get {
                return GetResourceString("RFxVariablesNameColumn");
            }
        }

        public static string RFxVariablesParamColumn {
            get {
                return GetResourceString("RFxVariablesParamColumn");
            }
        }

        public static string RFxVariablesTab {
            get {
                return GetResourceString("RFxVariablesTab");
            }
        }

        public static string SaveEditsAsCmd {
            get {
                return GetResourceString("SaveEditsAsCmd");
            }
        }

        public static string SaveEditsAsCmdDesc {
            get {
                return GetResourceString("SaveEditsAsCmdDesc");
            }
        }

        public static string SaveEditsCmd {
            get {
                return GetResourceString("SaveEditsCmd");
            }
        }

        public static string SaveEditsCmdDesc {
            get {
                return GetResourceString("SaveEditsCmdDesc");
            }
        }

        public static string SaveEditsFailedMsg {
            get {
                return GetResourceString("SaveEditsFailedMsg");
            }
        }

        public static string SaveEditsMsgTitle {
            get {
                return GetResourceString("SaveEditsMsgTitle");
            }
        }

        public static string SaveRFT {
            get {
                return GetResourceString("SaveRFT");
            }
        }

        public static string SetScalarValue {
            get {
                return GetResourceString("SetScalarValue");
            }
        }

        public static string SetVariableDefaultValue {
            get {
                return GetResourceString("SetVariableDefaultValue");
            }
        }

        public static string TableBrowserTitle {
            get {
                return GetResourceString("TableBrowserTitle");
            }
        }

        public static string Values {
            get {
                return GetResourceString("Values");
            }
        }

        public static string Workflows {
            get {
                return GetResourceString("Workflows");
            }
        }

        public static string FailedToSaveFunction {
            get {
                return GetResourceString("FailedToSaveFunction");
            }
        }

        public static string FunctionNotLicensed {
            get {
                return GetResourceString("FunctionNotLicensed");
            }
        }

        public static string FailedToSaveFunctionChain {
            get {
                return GetResourceString("FailedToSaveFunctionChain");
            }
        }

        public static string SaveTemplate {
            get {
                return GetResourceString("SaveTemplate");
            }
        }

        public static string RTFrameCameraInputTable {
            get {
                return GetResourceString("RTFrameCameraInputTable");
            }
        }

        public static string RTFrameCameraSelectCamerasTable {
            get {
                return GetResourceString("RTFrameCameraSelectCamerasTable");
            }
        }

        public static string ValidateRFxChainCmd {
            get {
                return GetResourceString("ValidateRFxChainCmd");
            }
        }

        public static string ValidateRFxChainCmdDesc {
            get {
                return GetResourceString("ValidateRFxChainCmdDesc");
            }
        }

        public static string OpenPyRasterFx {
            get {
                return GetResourceString("OpenPyRasterFx");
            }
        }

        public static string Clip {
            get {
                return GetResourceString("Clip");
            }
        }

        public static string Details {
            get {
                return GetResourceString("Details");
            }
        }

        public static string ErrorDetails {
            get {
                return GetResourceString("ErrorDetails");
            }
        }

        public static string FailedToApplyFxChainOpen {
            get {
                return GetResourceString("FailedToApplyFxChainOpen");
            }
        }

        public static string FailedToCreateFunctionLayer {
            get {
                return GetResourceString("FailedToCreateFunctionLayer");
            }
        }

        public static string RasterOptGroupRasterProcessing {
            get {
                return GetResourceString("RasterOptGroupRasterProcessing");
            }
        }

        public static string RTRadarsat2AdditiveNoiseMean {
            get {
                return GetResourceString("RTRadarsat2AdditiveNoiseMean");
            }
        }

        public static string RTRadarsat2DampingFactor {
            get {
                return GetResourceString("RTRadarsat2DampingFactor");
            }
        }

        public static string RTRadarsat2FilterSize {
            get {
                return GetResourceString("RTRadarsat2FilterSize");
            }
        }

        public static string RTRadarsat2FilterSize11x11 {
            get {
                return GetResourceString("RTRadarsat2FilterSize11x11");
            }
        }

        public static string RTRadarsat2FilterSize3x3 {
            get {
                return GetResourceString("RTRadarsat2FilterSize3x3");
            }
        }

        public static string RTRadarsat2FilterSize5x5 {
            get {
                return GetResourceString("RTRadarsat2FilterSize5x5");
            }
        }

        public static string RTRadarsat2FilterSize7x7 {
            get {
                return GetResourceString("RTRadarsat2FilterSize7x7");
            }
        }

        public static string RTRadarsat2FilterSize9x9 {
            get {
                return GetResourceString("RTRadarsat2FilterSize9x9");
            }
        }

        public static string RTRadarsat2FilterType {
            get {
                return GetResourceString("RTRadarsat2FilterType");
            }
        }

        public static string RTRadarsat2FilterTypeEnhLee {
            get {
                return GetResourceString("RTRadarsat2FilterTypeEnhLee");
            }
        }

        public static string RTRadarsat2FilterTypeFrost {
            get {
                return GetResourceString("RTRadarsat2FilterTypeFrost");
            }
        }

        public static string RTRadarsat2FilterTypeKuan {
            get {
                return GetResourceString("RTRadarsat2FilterTypeKuan");
            }
        }

        public static string RTRadarsat2FilterTypeLee {
            get {
                return GetResourceString("RTRadarsat2FilterTypeLee");
            }
        }

        public static string RTRadarsat2MultiplicativeNoiseMean {
            get {
                return GetResourceString("RTRadarsat2MultiplicativeNoiseMean");
            }
        }

        public static string RTRadarsat2NoiseModel {
            get {
                return GetResourceString("RTRadarsat2NoiseModel");
            }
        }

        public static string RTRadarsat2NoiseModelAdditive {
            get {
                return GetResourceString("RTRadarsat2NoiseModelAdditive");
            }
        }

        public static string RTRadarsat2NoiseModelAdditiveMultiplicative {
            get {
                return GetResourceString("RTRadarsat2NoiseModelAdditiveMultiplicative");
            }
        }

        public static string RTRadarsat2NoiseModelMultiplicative {
            get {
                return GetResourceString("RTRadarsat2NoiseModelMultiplicative");
            }
        }

        public static string RTRadarsat2NoiseParamsLeeFilter {
            get {
                return GetResourceString("RTRadarsat2NoiseParamsLeeFilter");
            }
        }

        public static string RTRadarsat2NoiseVariance {
            get {
                return GetResourceString("RTRadarsat2NoiseVariance");
            }
        }

        public static string RTRadarsat2NumLooks {
            get {
                return GetResourceString("RTRadarsat2NumLooks");
            }
        }

        public static string RTRadarsat2PolarizationAll {
            get {
                return GetResourceString("RTRadarsat2PolarizationAll");
            }
        }

        public static string RTRadarsat2PolarizationHH {
            get {
                return GetResourceString("RTRadarsat2PolarizationHH");
            }
        }

        public static string RTRadarsat2PolarizationHHHV {
            get {
                return GetResourceString("RTRadarsat2PolarizationHHHV");
            }
        }

        public static string RTRadarsat2PolarizationHHVVHVVH {
            get {
                return GetResourceString("RTRadarsat2PolarizationHHVVHVVH");
            }
        }

        public static string RTRadarsat2PolarizationHV {
            get {
                return GetResourceString("RTRadarsat2PolarizationHV");
            }
        }

        public static string RTRadarsat2PolarizationType {
            get {
                return GetResourceString("RTRadarsat2PolarizationType");
            }
        }

        public static string RTRadarsat2PolarizationVH {
            get {
                return GetResourceString("RTRadarsat2PolarizationVH");
            }
        }

        public static string RTRadarsat2PolarizationVV {
            get {
                return GetResourceString("RTRadarsat2PolarizationVV");
            }
        }

        public static string RTRadarsat2PolarizationVVVH {
            get {
                return GetResourceString("RTRadarsat2PolarizationVVVH");
            }
        }

        public static string RTRadarsat2RadioCalib {
            get {
                return GetResourceString("RTRadarsat2RadioCalib");
            }
        }

        public static string RTRadarsat2RadioCalibBetaNought {
            get {
                return GetResourceString("RTRadarsat2RadioCalibBetaNought");
            }
        }

        public static string RTRadarsat2RadioCalibGamma {
            get {
                return GetResourceString("RTRadarsat2RadioCalibGamma");
            }
        }

        public static string RTRadarsat2RadioCalibNone {
            get {
                return GetResourceString("RTRadarsat2RadioCalibNone");
            }
        }

        public static string RTRadarsat2RadioCalibSigmaNought {
            get {
                return GetResourceString("RTRadarsat2RadioCalibSigmaNought");
            }
        }

        public static string RTRadarsat2SpeckleFilter {
            get {
                return GetResourceString("RTRadarsat2SpeckleFilter");
            }
        }

        public static string RTRadarsat2NumericError {
            get {
                return GetResourceString("RTRadarsat2NumericError");
            }
        }

        public static string RTRadarsat2NumLooksError {
            get {
                return GetResourceString("RTRadarsat2NumLooksError");
            }
        }

        public static string Templatize {
            get {
                return GetResourceString("Templatize");
            }
        }

        public static string TemplatizeFailedMsg {
            get {
                return GetResourceString("TemplatizeFailedMsg");
            }
        }

        public static string RasterOptShowFxParameters {
            get {
                return GetResourceString("RasterOptShowFxParameters");
            }
        }

        public static string ShowFxParameters {
            get {
                return GetResourceString("ShowFxParameters");
            }
        }

        public static string ShowFxParametersDesc {
            get {
                return GetResourceString("ShowFxParametersDesc");
            }
        }

        public static string FailedToChangeQuickApply {
            get {
                return GetResourceString("FailedToChangeQuickApply");
            }
        }

        public static string AddToFxEditor {
            get {
                return GetResourceString("AddToFxEditor");
            }
        }

        public static string FailedToAddToFxEditor {
            get {
                return GetResourceString("FailedToAddToFxEditor");
            }
        }

        public static string RasterOptGroupCache {
            get {
                return GetResourceString("RasterOptGroupCache");
            }
        }

        public static string RasterOptUseISCacheByDefaultIfAvailable {
            get {
                return GetResourceString("RasterOptUseISCacheByDefaultIfAvailable");
            }
        }

        public static string RasterOptHeader {
            get {
                return GetResourceString("RasterOptHeader");
            }
        }

        public static string RasterOptLearnMoreAboutRaster {
            get {
                return GetResourceString("RasterOptLearnMoreAboutRaster");
            }
        }

        public static string SaveFunctionChain {
            get {
                return GetResourceString("SaveFunctionChain");
            }
        }

        public static string HasGeometry {
            get {
                return GetResourceString("HasGeometry");
            }
        }

        public static string ColorRampAnalytical {
            get {
                return GetResourceString("ColorRampAnalytical");
            }
        }

        public static string ColorRampDiverging {
            get {
                return GetResourceString("ColorRampDiverging");
            }
        }

        public static string ColorRampMultihue {
            get {
                return GetResourceString("ColorRampMultihue");
            }
        }

        public static string ColorRampQualitative {
            get {
                return GetResourceString("ColorRampQualitative");
            }
        }

        public static string ColorRampSequential {
            get {
                return GetResourceString("ColorRampSequential");
            }
        }

        public static string AllowedCompressions {
            get {
                return GetResourceString("AllowedCompressions");
            }
        }

        public static string AllowedCompressionsHeader {
            get {
                return GetResourceString("AllowedCompressionsHeader");
            }
        }

        public static string AllowedFields {
            get {
                return GetResourceString("AllowedFields");
            }
        }

        public static string AllowedFieldsHeader {
            get {
                return GetResourceString("AllowedFieldsHeader");
            }
        }

        public static string AllowedMosaicMethods {
            get {
                return GetResourceString("AllowedMosaicMethods");
            }
        }

        public static string AllowedMosaicMethodsHeader {
            get {
                return GetResourceString("AllowedMosaicMethodsHeader");
            }
        }

        public static string ApplyColorCorrection {
            get {
                return GetResourceString("ApplyColorCorrection");
            }
        }

        public static string BlendWidth {
            get {
                return GetResourceString("BlendWidth");
            }
        }

        public static string BlendWidthUnits {
            get {
                return GetResourceString("BlendWidthUnits");
            }
        }

        public static string BlendWidthUnitsMap {
            get {
                return GetResourceString("BlendWidthUnitsMap");
            }
        }

        public static string BlendWidthUnitsPixels {
            get {
                return GetResourceString("BlendWidthUnitsPixels");
            }
        }

        public static string ByAttribute {
            get {
                return GetResourceString("ByAttribute");
            }
        }

        public static string CellSizeTolerance {
            get {
                return GetResourceString("CellSizeTolerance");
            }
        }

        public static string Center {
            get {
                return GetResourceString("Center");
            }
        }

        public static string ClipMDToBoundary {
            get {
                return GetResourceString("ClipMDToBoundary");
            }
        }

        public static string ClipToFootprint {
            get {
                return GetResourceString("ClipToFootprint");
            }
        }

        public static string CompressionJPEG {
            get {
                return GetResourceString("CompressionJPEG");
            }
        }

        public static string CompressionLERC {
            get {
                return GetResourceString("CompressionLERC");
            }
        }

        public static string CompressionLZ77 {
            get {
                return GetResourceString("CompressionLZ77");
            }
        }

        public static string CompressionQuality {
            get {
                return GetResourceString("CompressionQuality");
            }
        }

        public static string CompressionQualityTooltip {
            get {
                return GetResourceString("CompressionQualityTooltip");
            }
        }

        public static string MaxError {
            get {
                return GetResourceString("MaxError");
            }
        }

        public static string MaxErrorTooltip {
            get {
                return GetResourceString("MaxErrorTooltip");
            }
        }

        public static string ZLevel {
            get {
                return GetResourceString("ZLevel");
            }
        }

        public static string ZLevelTooltip {
            get {
                return GetResourceString("ZLevelTooltip");
            }
        }

        public static string JXLEffort {
            get {
                return GetResourceString("JXLEffort");
            }
        }

        public static string JXLEffortToolTip {
            get {
                return GetResourceString("JXLEffortToolTip");
            }
        }

        public static string WebPLevel {
            get {
                return GetResourceString("WebPLevel");
            }
        }

        public static string WebPLevelToolTip {
            get {
                return GetResourceString("WebPLevelToolTip");
            }
        }

        public static string ConfigureAllowList {
            get {
                return GetResourceString("ConfigureAllowList");
            }
        }

        public static string DatasetProperties {
            get {
                return GetResourceString("DatasetProperties");
            }
        }

        public static string DefaultMethod {
            get {
                return GetResourceString("DefaultMethod");
            }
        }

        public static string DefaultMosaicOperator {
            get {
                return GetResourceString("DefaultMosaicOperator");
            }
        }

        public static string DefaultResamplingMethod {
            get {
                return GetResourceString("DefaultResamplingMethod");
            }
        }

        public static string DefaultSortingOrder {
            get {
                return GetResourceString("DefaultSortingOrder");
            }
        }

        public static string EndTimeFieldName {
            get {
                return GetResourceString("EndTimeFieldName");
            }
        }

        public static string FailedToShowDatasetProperties {
            get {
                return GetResourceString("FailedToShowDatasetProperties");
            }
        }

        public static string FailedToShowMosaicDefaults {
            get {
                return GetResourceString("FailedToShowMosaicDefaults");
            }
        }

        public static string FindMosaicDefaults {
            get {
                return GetResourceString("FindMosaicDefaults");
            }
        }

        public static string FootprintContainsNoData {
            get {
                return GetResourceString("FootprintContainsNoData");
            }
        }

        public static string GCSTransforms {
            get {
                return GetResourceString("GCSTransforms");
            }
        }

        public static string LearnMoreAboutMDDefaults {
            get {
                return GetResourceString("LearnMoreAboutMDDefaults");
            }
        }

        public static string LERCTolerance {
            get {
                return GetResourceString("LERCTolerance");
            }
        }

        public static string LockRaster {
            get {
                return GetResourceString("LockRaster");
            }
        }

        public static string MaxDownloadImageCount {
            get {
                return GetResourceString("MaxDownloadImageCount");
            }
        }

        public static string MaxDownloadSizeLimit {
            get {
                return GetResourceString("MaxDownloadSizeLimit");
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

        public static string MaxMosaicImageCount {
            get {
                return GetResourceString("MaxMosaicImageCount");
            }
        }

        public static string MaxRecordCount {
            get {
                return GetResourceString("MaxRecordCount");
            }
        }

        public static string MetadataLevelBasic {
            get {
                return GetResourceString("MetadataLevelBasic");
            }
        }

        public static string MetadataLevelFull {
            get {
                return GetResourceString("MetadataLevelFull");
            }
        }

        public static string MetadataLevelNone {
            get {
                return GetResourceString("MetadataLevelNone");
            }
        }

        public static string MinimumPixelContribution {
            get {
                return GetResourceString("MinimumPixelContribution");
            }
        }

        public static string MosaicOperatorBlend {
            get {
                return GetResourceString("MosaicOperatorBlend");
            }
        }

        public static string MosaicOperatorFirst {
            get {
                return GetResourceString("MosaicOperatorFirst");
            }
        }

        public static string MosaicOperatorLast {
            get {
                return GetResourceString("MosaicOperatorLast");
            }
        }

        public static string MosaicOperatorMax {
            get {
                return GetResourceString("MosaicOperatorMax");
            }
        }

        public static string MosaicOperatorMean {
            get {
                return GetResourceString("MosaicOperatorMean");
            }
        }

        public static string MosaicOperatorMin {
            get {
                return GetResourceString("MosaicOperatorMin");
            }
        }

        public static string MosaicOperatorSum {
            get {
                return GetResourceString("MosaicOperatorSum");
            }
        }

        public static string Nadir {
            get {
                return GetResourceString("Nadir");
            }
        }

        public static string No {
            get {
                return GetResourceString("No");
            }
        }

        public static string NorthWest {
            get {
                return GetResourceString("NorthWest");
            }
        }

        public static string OrderBaseValue {
            get {
                return GetResourceString("OrderBaseValue");
            }
        }

        public static string OrderField {
            get {
                return GetResourceString("OrderField");
            }
        }

        public static string RasterMetadataLevel {
            get {
                return GetResourceString("RasterMetadataLevel");
            }
        }

        public static string Seamline {
            get {
                return GetResourceString("Seamline");
            }
        }

        public static string SortOrderAscending {
            get {
                return GetResourceString("SortOrderAscending");
            }
        }

        public static string SortOrderDescending {
            get {
                return GetResourceString("SortOrderDescending");
            }
        }

        public static string StartTimeFieldName {
            get {
                return GetResourceString("StartTimeFieldName");
            }
        }

        public static string TimeIntervalUnits {
            get {
                return GetResourceString("TimeIntervalUnits");
            }
        }

        public static string TimeIntervalValue {
            get {
                return GetResourceString("TimeIntervalValue");
            }
        }

        public static string TimeProperties {
            get {
                return GetResourceString("TimeProperties");
            }
        }

        public static string TimeValueFormat {
            get {
                return GetResourceString("TimeValueFormat");
            }
        }

        public static string UseTime {
            get {
                return GetResourceString("UseTime");
            }
        }

        public static string Viewpoint {
            get {
                return GetResourceString("Viewpoint");
            }
        }

        public static string ViewpointSpacingX {
            get {
                return GetResourceString("ViewpointSpacingX");
            }
        }

        public static string ViewpointSpacingY {
            get {
                return GetResourceString("ViewpointSpacingY");
            }
        }

        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }

        public static string EnterFloatingPointNumberInRange {
            get {
                return GetResourceString("EnterFloatingPointNumberInRange");
            }
        }

        public static string EnterNumberInRange {
            get {
                return GetResourceString("EnterNumberInRange");
            }
        }

        public static string EnterValidPositiveFloatingPointNumber {
            get {
                return GetResourceString("EnterValidPositiveFloatingPointNumber");
            }
        }

        public static string EnterValidPositiveNumber {
            get {
                return GetResourceString("EnterValidPositiveNumber");
            }
        }

        public static string GeoTransformations {
            get {
                return GetResourceString("GeoTransformations");
            }
        }

        public static string SelectUnselectAll {
            get {
                return GetResourceString("SelectUnselectAll");
            }
        }

        public static string ResamplingTypeBilinearLabel {
            get {
                return GetResourceString("ResamplingTypeBilinearLabel");
            }
        }

        public static string ResamplingTypeCubicLabel {
            get {
                return GetResourceString("ResamplingTypeCubicLabel");
            }
        }

        public static string ResamplingTypeMajorityLabel {
            get {
                return GetResourceString("ResamplingTypeMajorityLabel");
            }
        }

        public static string ResamplingTypeNearestLabel {
            get {
                return GetResourceString("ResamplingTypeNearestLabel");
            }
        }

        public static string ValueNotMemberOfDomain {
            get {
                return GetResourceString("ValueNotMemberOfDomain");
            }
        }

        public static string ColorScheme {
            get {
                return GetResourceString("ColorScheme");
            }
        }

        public static string ResetColorScheme {
            get {
                return GetResourceString("ResetColorScheme");
            }
        }

        public static string ApplyOnPortalTooltip {
            get {
                return GetResourceString("ApplyOnPortalTooltip");
            }
        }

        public static string Run {
            get {
                return GetResourceString("Run");
            }
        }

        public static string AddToMap {
            get {
                return GetResourceString("AddToMap");
            }
        }

        public static string JobIDLabel {
            get {
                return GetResourceString("JobIDLabel");
            }
        }

        public static string ManageJobsCmd {
            get {
                return GetResourceString("ManageJobsCmd");
            }
        }

        public static string ManageJobsCmdDesc {
            get {
                return GetResourceString("ManageJobsCmdDesc");
            }
        }

        public static string Messages {
            get {
                return GetResourceString("Messages");
            }
        }

        public static string NextJobCmd {
            get {
                return GetResourceString("NextJobCmd");
            }
        }

        public static string NextJobCmdDesc {
            get {
                return GetResourceString("NextJobCmdDesc");
            }
        }

        public static string PreviousJobCmd {
            get {
                return GetResourceString("PreviousJobCmd");
            }
        }

        public static string PreviousJobCmdDesc {
            get {
                return GetResourceString("PreviousJobCmdDesc");
            }
        }

        public static string StopAllJobsCmd {
            get {
                return GetResourceString("StopAllJobsCmd");
            }
        }

        public static string StopAllJobsCmdDesc {
            get {
                return GetResourceString("StopAllJobsCmdDesc");
            }
        }

        public static string RPMSubmitBtnTxt {
            get {
                return GetResourceString("RPMSubmitBtnTxt");
            }
        }

        public static string RPMWizardCommitPageTitle {
            get {
                return GetResourceString("RPMWizardCommitPageTitle");
            }
        }

        public static string WizardNextPageBtnTxt {
            get {
                return GetResourceString("WizardNextPageBtnTxt");
            }
        }

        public static string WizardPrevPageBtnTxt {
            get {
                return GetResourceString("WizardPrevPageBtnTxt");
            }
        }

        public static string Cancelled {
            get {
                return GetResourceString("Cancelled");
            }
        }

        public static string Cancelling {
            get {
                return GetResourceString("Cancelling");
            }
        }

        public static string Deleted {
            get {
                return GetResourceString("Deleted");
            }
        }

        public static string Deleting {
            get {
                return GetResourceString("Deleting");
            }
        }

        public static string Executing {
            get {
                return GetResourceString("Executing");
            }
        }
    }
}
