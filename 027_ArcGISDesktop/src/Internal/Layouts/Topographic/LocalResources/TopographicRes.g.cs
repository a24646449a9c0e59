namespace ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources {
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    
    /// <summary>
    ///   Provides localized strings for TopographicRes.
    /// </summary>
    internal class TopographicRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Layouts.Topographic.LocalResources.TopographicRes", typeof(TopographicRes).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo resourceCulture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, resourceCulture);
            for (int index = 0; index < tokens.Length; index += 2)
                resource = resource.Replace(tokens[index], tokens[index + 1]);
            
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {}
            }
            return resource;
		}
		
        public static string DeclinationDate {
            get {
                return GetResourceString("DeclinationDate");
            }
        }
        
        public static string GMAngleOptions {
            get {
                return GetResourceString("GMAngleOptions");
            }
        }
        
        public static string GridConvergenceOptions {
            get {
                return GetResourceString("GridConvergenceOptions");
            }
        }
        
        public static string TopographicTypeICM {
            get {
                return GetResourceString("TopographicTypeICM");
            }
        }
        
        public static string TopographicTypeStandard {
            get {
                return GetResourceString("TopographicTypeStandard");
            }
        }
        
        public static string TopographicTypeTLM {
            get {
                return GetResourceString("TopographicTypeTLM");
            }
        }
        
        public static string UpdateDynamically {
            get {
                return GetResourceString("UpdateDynamically");
            }
        }
        
        public static string PrimaryCoordSystem {
            get {
                return GetResourceString("PrimaryCoordSystem");
            }
        }
        
        public static string Size {
            get {
                return GetResourceString("Size");
            }
        }
        
        public static string CoordinateSystem {
            get {
                return GetResourceString("CoordinateSystem");
            }
        }
        
        public static string DeclinationDirection {
            get {
                return GetResourceString("DeclinationDirection");
            }
        }
        
        public static string DeclinationOptions {
            get {
                return GetResourceString("DeclinationOptions");
            }
        }
        
        public static string DirectionEast {
            get {
                return GetResourceString("DirectionEast");
            }
        }
        
        public static string DirectionWest {
            get {
                return GetResourceString("DirectionWest");
            }
        }
        
        public static string ChoosePrimaryCoordSysTooltip {
            get {
                return GetResourceString("ChoosePrimaryCoordSysTooltip");
            }
        }
        
        public static string ChooseSecondaryCoordSysTooltip {
            get {
                return GetResourceString("ChooseSecondaryCoordSysTooltip");
            }
        }
        
        public static string Degrees {
            get {
                return GetResourceString("Degrees");
            }
        }
        
        public static string GCDegreesTooltip {
            get {
                return GetResourceString("GCDegreesTooltip");
            }
        }
        
        public static string GCMilsTooltip {
            get {
                return GetResourceString("GCMilsTooltip");
            }
        }
        
        public static string GCMinutesTooltip {
            get {
                return GetResourceString("GCMinutesTooltip");
            }
        }
        
        public static string GMAngleDegreesTooltip {
            get {
                return GetResourceString("GMAngleDegreesTooltip");
            }
        }
        
        public static string GMAngleMilsTooltip {
            get {
                return GetResourceString("GMAngleMilsTooltip");
            }
        }
        
        public static string GMAngleMinutesTooltip {
            get {
                return GetResourceString("GMAngleMinutesTooltip");
            }
        }
        
        public static string Mils {
            get {
                return GetResourceString("Mils");
            }
        }
        
        public static string Minutes {
            get {
                return GetResourceString("Minutes");
            }
        }
        
        public static string UpdateTopoNorthArrowOp {
            get {
                return GetResourceString("UpdateTopoNorthArrowOp");
            }
        }
        
        public static string DirectionalNotes {
            get {
                return GetResourceString("DirectionalNotes");
            }
        }
        
        public static string DirectionalNotesTooltip {
            get {
                return GetResourceString("DirectionalNotesTooltip");
            }
        }
        
        public static string LeadingZeros {
            get {
                return GetResourceString("LeadingZeros");
            }
        }
        
        public static string LeadingZerosTooltip {
            get {
                return GetResourceString("LeadingZerosTooltip");
            }
        }
        
        public static string PrimaryCoordSystemTooltip {
            get {
                return GetResourceString("PrimaryCoordSystemTooltip");
            }
        }
        
        public static string RoundGMAngle {
            get {
                return GetResourceString("RoundGMAngle");
            }
        }
        
        public static string RoundGMAngleTooltip {
            get {
                return GetResourceString("RoundGMAngleTooltip");
            }
        }
        
        public static string RoundMils {
            get {
                return GetResourceString("RoundMils");
            }
        }
        
        public static string RoundMilsTooltip {
            get {
                return GetResourceString("RoundMilsTooltip");
            }
        }
        
        public static string SizeLarge {
            get {
                return GetResourceString("SizeLarge");
            }
        }
        
        public static string SizeSmall {
            get {
                return GetResourceString("SizeSmall");
            }
        }
        
        public static string SizeTooltip {
            get {
                return GetResourceString("SizeTooltip");
            }
        }
        
        public static string UpdateDynamicallyTooltip {
            get {
                return GetResourceString("UpdateDynamicallyTooltip");
            }
        }
        
        public static string GNAngleOptions {
            get {
                return GetResourceString("GNAngleOptions");
            }
        }
        
        public static string MNAngleOptions {
            get {
                return GetResourceString("MNAngleOptions");
            }
        }
        
        public static string ElevationGuideBarBandsLayer {
            get {
                return GetResourceString("ElevationGuideBarBandsLayer");
            }
        }
        
        public static string ElevationGuideBarBandsLayerTip {
            get {
                return GetResourceString("ElevationGuideBarBandsLayerTip");
            }
        }
        
        public static string ElevationGuideBarHighBandSymbol {
            get {
                return GetResourceString("ElevationGuideBarHighBandSymbol");
            }
        }
        
        public static string ElevationGuideBarHighestBandSymbol {
            get {
                return GetResourceString("ElevationGuideBarHighestBandSymbol");
            }
        }
        
        public static string ElevationGuideBarLineSymbol {
            get {
                return GetResourceString("ElevationGuideBarLineSymbol");
            }
        }
        
        public static string ElevationGuideBarLineSymbolTip {
            get {
                return GetResourceString("ElevationGuideBarLineSymbolTip");
            }
        }
        
        public static string ElevationGuideBarLowBandSymbol {
            get {
                return GetResourceString("ElevationGuideBarLowBandSymbol");
            }
        }
        
        public static string ElevationGuideBarMapFrameNameTip {
            get {
                return GetResourceString("ElevationGuideBarMapFrameNameTip");
            }
        }
        
        public static string ElevationGuideBarMapTip {
            get {
                return GetResourceString("ElevationGuideBarMapTip");
            }
        }
        
        public static string ElevationGuideBarMediumBandSymbol {
            get {
                return GetResourceString("ElevationGuideBarMediumBandSymbol");
            }
        }
        
        public static string ElevationGuideBarTextSymbol {
            get {
                return GetResourceString("ElevationGuideBarTextSymbol");
            }
        }
        
        public static string ElevationGuideBarTextSymbolTip {
            get {
                return GetResourceString("ElevationGuideBarTextSymbolTip");
            }
        }
        
        public static string OperationUpdateElevationGuideBars {
            get {
                return GetResourceString("OperationUpdateElevationGuideBars");
            }
        }
        
        public static string ElevationGuideBarAutoUpdate {
            get {
                return GetResourceString("ElevationGuideBarAutoUpdate");
            }
        }
        
        public static string ElevationGuideBarAutoUpdateTip {
            get {
                return GetResourceString("ElevationGuideBarAutoUpdateTip");
            }
        }
        
        public static string ElevationGuideBarNumberOfBandsTip {
            get {
                return GetResourceString("ElevationGuideBarNumberOfBandsTip");
            }
        }
        
        public static string ElevationGuideBarNumberOfBands {
            get {
                return GetResourceString("ElevationGuideBarNumberOfBands");
            }
        }
        
        public static string ElevationGuideBarHasWarning {
            get {
                return GetResourceString("ElevationGuideBarHasWarning");
            }
        }
        
        public static string USNationalGridReferenceGuide {
            get {
                return GetResourceString("USNationalGridReferenceGuide");
            }
        }
        
        public static string USTopographicMaps {
            get {
                return GetResourceString("USTopographicMaps");
            }
        }
        
        public static string ContourFieldLabel {
            get {
                return GetResourceString("ContourFieldLabel");
            }
        }
        
        public static string ContourIntervalLabel {
            get {
                return GetResourceString("ContourIntervalLabel");
            }
        }
        
        public static string UpdateSlopeGuideOp {
            get {
                return GetResourceString("UpdateSlopeGuideOp");
            }
        }
        
        public static string ContourIntervalTooltip {
            get {
                return GetResourceString("ContourIntervalTooltip");
            }
        }
        
        public static string ChooseSlopeGuideStyle {
            get {
                return GetResourceString("ChooseSlopeGuideStyle");
            }
        }
        
        public static string SlopeGuideInvalidMapScale {
            get {
                return GetResourceString("SlopeGuideInvalidMapScale");
            }
        }
        
        public static string SlopeGuideMissingContourField {
            get {
                return GetResourceString("SlopeGuideMissingContourField");
            }
        }
        
        public static string SlopeGuideInvalidContourInterval {
            get {
                return GetResourceString("SlopeGuideInvalidContourInterval");
            }
        }
        
        public static string ContourFieldTooltip {
            get {
                return GetResourceString("ContourFieldTooltip");
            }
        }
        
        public static string LayerSource {
            get {
                return GetResourceString("LayerSource");
            }
        }
        
        public static string SlopeGuideLayerSourceTooltip {
            get {
                return GetResourceString("SlopeGuideLayerSourceTooltip");
            }
        }
        
        public static string SlopeGuideMapFrameTooltip {
            get {
                return GetResourceString("SlopeGuideMapFrameTooltip");
            }
        }
        
        public static string SlopeGuideMissingMapFrame {
            get {
                return GetResourceString("SlopeGuideMissingMapFrame");
            }
        }
        
        public static string ChooseProductFeatureGuideStyle {
            get {
                return GetResourceString("ChooseProductFeatureGuideStyle");
            }
        }
        
        public static string TopoNorthDailyInterval {
            get {
                return GetResourceString("TopoNorthDailyInterval");
            }
        }
        
        public static string TopoNorthDailyTooltip {
            get {
                return GetResourceString("TopoNorthDailyTooltip");
            }
        }
        
        public static string TopoNorthYearlyInterval {
            get {
                return GetResourceString("TopoNorthYearlyInterval");
            }
        }
        
        public static string TopoNorthFiveYearInterval {
            get {
                return GetResourceString("TopoNorthFiveYearInterval");
            }
        }
        
        public static string TopoNorthFiveYearTooltip {
            get {
                return GetResourceString("TopoNorthFiveYearTooltip");
            }
        }
        
        public static string TopoNorthMonthlyInterval {
            get {
                return GetResourceString("TopoNorthMonthlyInterval");
            }
        }
        
        public static string TopoNorthMonthlyTooltip {
            get {
                return GetResourceString("TopoNorthMonthlyTooltip");
            }
        }
        
        public static string TopoNorthYearlyTooltip {
            get {
                return GetResourceString("TopoNorthYearlyTooltip");
            }
        }
        
        public static string TopoNorthDateInterval {
            get {
                return GetResourceString("TopoNorthDateInterval");
            }
        }
        
        public static string TopoNorthDateTooltip {
            get {
                return GetResourceString("TopoNorthDateTooltip");
            }
        }
        
        public static string ElementNotLicensed {
            get {
                return GetResourceString("ElementNotLicensed");
            }
        }
        
        public static string DefenseLicenseRequired {
            get {
                return GetResourceString("DefenseLicenseRequired");
            }
        }
        
        public static string UnableToUpdateValues {
            get {
                return GetResourceString("UnableToUpdateValues");
            }
        }
        
        public static string CategoryProductGridStreetIndex {
            get {
                return GetResourceString("CategoryProductGridStreetIndex");
            }
        }
        
        public static string CategoryGlossaryTable {
            get {
                return GetResourceString("CategoryGlossaryTable");
            }
        }
        
        public static string CategoryProductFeatureGuide {
            get {
                return GetResourceString("CategoryProductFeatureGuide");
            }
        }
        
        public static string CalculateGridReference {
            get {
                return GetResourceString("CalculateGridReference");
            }
        }
        
        public static string GridReferencePrecisionLevel {
            get {
                return GetResourceString("GridReferencePrecisionLevel");
            }
        }
        
        public static string GridReference_GridZoneDesignator {
            get {
                return GetResourceString("GridReference_GridZoneDesignator");
            }
        }
        
        public static string GridReference_ICM {
            get {
                return GetResourceString("GridReference_ICM");
            }
        }
        
        public static string GridReference_PrecisionLevel100km {
            get {
                return GetResourceString("GridReference_PrecisionLevel100km");
            }
        }
        
        public static string GridReference_PrecisionLevel100m {
            get {
                return GetResourceString("GridReference_PrecisionLevel100m");
            }
        }
        
        public static string GridReference_PrecisionLevel10km {
            get {
                return GetResourceString("GridReference_PrecisionLevel10km");
            }
        }
        
        public static string GridReference_PrecisionLevel10m {
            get {
                return GetResourceString("GridReference_PrecisionLevel10m");
            }
        }
        
        public static string GridReference_PrecisionLevel1km {
            get {
                return GetResourceString("GridReference_PrecisionLevel1km");
            }
        }
        
        public static string GridReference_PrecisionLevel1m {
            get {
                return GetResourceString("GridReference_PrecisionLevel1m");
            }
        }
        
        public static string HeaderGap {
            get {
                return GetResourceString("HeaderGap");
            }
        }
        
        public static string HeaderGapTip {
            get {
                return GetResourceString("HeaderGapTip");
            }
        }
        
        public static string StreetIndexExpander {
            get {
                return GetResourceString("StreetIndexExpander");
            }
        }
        
        public static string StreetIndexGroupGap {
            get {
                return GetResourceString("StreetIndexGroupGap");
            }
        }
        
        public static string StreetIndexGroupGapTip {
            get {
                return GetResourceString("StreetIndexGroupGapTip");
            }
        }
        
        public static string StreetIndexLayer {
            get {
                return GetResourceString("StreetIndexLayer");
            }
        }
        
        public static string StreetIndexTitleLabel {
            get {
                return GetResourceString("StreetIndexTitleLabel");
            }
        }
        
        public static string FeatureGuideCategoryFieldLabel {
            get {
                return GetResourceString("FeatureGuideCategoryFieldLabel");
            }
        }
        
        public static string FeatureGuideCategoryWrap {
            get {
                return GetResourceString("FeatureGuideCategoryWrap");
            }
        }
        
        public static string FeatureGuideHeightWrap {
            get {
                return GetResourceString("FeatureGuideHeightWrap");
            }
        }
        
        public static string GridReferenceField {
            get {
                return GetResourceString("GridReferenceField");
            }
        }
        
        public static string FeatureGuideNameFieldDisplayName {
            get {
                return GetResourceString("FeatureGuideNameFieldDisplayName");
            }
        }
        
        public static string FeatureGuideGridReferenceDisplayName {
            get {
                return GetResourceString("FeatureGuideGridReferenceDisplayName");
            }
        }
        
        public static string FeatureGuideIDNumberDisplayName {
            get {
                return GetResourceString("FeatureGuideIDNumberDisplayName");
            }
        }
        
        public static string IDNumberField {
            get {
                return GetResourceString("IDNumberField");
            }
        }
        
        public static string FeatureGuideExportFieldTip {
            get {
                return GetResourceString("FeatureGuideExportFieldTip");
            }
        }
        
        public static string FeatureGuideCategoryFieldTip {
            get {
                return GetResourceString("FeatureGuideCategoryFieldTip");
            }
        }
        
        public static string FeatureGuideLayerSourceLabel {
            get {
                return GetResourceString("FeatureGuideLayerSourceLabel");
            }
        }
        
        public static string FeatureGuideLayerSourceLabelTip {
            get {
                return GetResourceString("FeatureGuideLayerSourceLabelTip");
            }
        }
        
        public static string StreetIndexAddField {
            get {
                return GetResourceString("StreetIndexAddField");
            }
        }
        
        public static string StreetIndexAddFieldTip {
            get {
                return GetResourceString("StreetIndexAddFieldTip");
            }
        }
        
        public static string StreetIndexColumnHeadingLabel {
            get {
                return GetResourceString("StreetIndexColumnHeadingLabel");
            }
        }
        
        public static string StreetIndexColumnHeadingTip {
            get {
                return GetResourceString("StreetIndexColumnHeadingTip");
            }
        }
        
        public static string StreetIndexFieldTypeLabel {
            get {
                return GetResourceString("StreetIndexFieldTypeLabel");
            }
        }
        
        public static string StreetIndexFieldTypeTip {
            get {
                return GetResourceString("StreetIndexFieldTypeTip");
            }
        }
        
        public static string StreetIndexGridReferenceFieldType {
            get {
                return GetResourceString("StreetIndexGridReferenceFieldType");
            }
        }
        
        public static string StreetIndexIDNameType {
            get {
                return GetResourceString("StreetIndexIDNameType");
            }
        }
        
        public static string StreetIndexIDNumberFieldType {
            get {
                return GetResourceString("StreetIndexIDNumberFieldType");
            }
        }
        
        public static string StreetIndexNameFieldDisplayName {
            get {
                return GetResourceString("StreetIndexNameFieldDisplayName");
            }
        }
        
        public static string StreetIndexGridReferenceDisplayName {
            get {
                return GetResourceString("StreetIndexGridReferenceDisplayName");
            }
        }
        
        public static string StreetIndexIDNumberDisplayName {
            get {
                return GetResourceString("StreetIndexIDNumberDisplayName");
            }
        }
        
        public static string StreetIndexLayerTip {
            get {
                return GetResourceString("StreetIndexLayerTip");
            }
        }
        
        public static string StreetIndexMoveDownFieldTip {
            get {
                return GetResourceString("StreetIndexMoveDownFieldTip");
            }
        }
        
        public static string StreetIndexMoveUpFieldTip {
            get {
                return GetResourceString("StreetIndexMoveUpFieldTip");
            }
        }
        
        public static string StreetIndexRemoveFieldTip {
            get {
                return GetResourceString("StreetIndexRemoveFieldTip");
            }
        }
        
        public static string StreetIndexTitleTip {
            get {
                return GetResourceString("StreetIndexTitleTip");
            }
        }
        
        public static string StreetIndexWrapType {
            get {
                return GetResourceString("StreetIndexWrapType");
            }
        }
        
        public static string DrawToSpecificationLabel {
            get {
                return GetResourceString("DrawToSpecificationLabel");
            }
        }
        
        public static string DrawToSpecificationTip {
            get {
                return GetResourceString("DrawToSpecificationTip");
            }
        }
        
        public static string ChooseGlossaryTableStyle {
            get {
                return GetResourceString("ChooseGlossaryTableStyle");
            }
        }
        
        public static string GlossaryTableAuxDefinitionField {
            get {
                return GetResourceString("GlossaryTableAuxDefinitionField");
            }
        }
        
        public static string GlossaryTableDefinitionField {
            get {
                return GetResourceString("GlossaryTableDefinitionField");
            }
        }
        
        public static string GlossaryTableTermField {
            get {
                return GetResourceString("GlossaryTableTermField");
            }
        }
        
        public static string GlossaryTableDataSourceLabel {
            get {
                return GetResourceString("GlossaryTableDataSourceLabel");
            }
        }
        
        public static string GlossaryTableDataSourceLabelTip {
            get {
                return GetResourceString("GlossaryTableDataSourceLabelTip");
            }
        }
        
        public static string DelimiterHyphen {
            get {
                return GetResourceString("DelimiterHyphen");
            }
        }
        
        public static string DelimiterPeriod {
            get {
                return GetResourceString("DelimiterPeriod");
            }
        }
        
        public static string DelimiterSpace {
            get {
                return GetResourceString("DelimiterSpace");
            }
        }
        
        public static string DelimiterUnderscore {
            get {
                return GetResourceString("DelimiterUnderscore");
            }
        }
        
        public static string GlossaryTableColumnHeadingLabel {
            get {
                return GetResourceString("GlossaryTableColumnHeadingLabel");
            }
        }
        
        public static string GlossaryTableColumnHeadingTip {
            get {
                return GetResourceString("GlossaryTableColumnHeadingTip");
            }
        }
        
        public static string GlossaryTableDelimiterLabel {
            get {
                return GetResourceString("GlossaryTableDelimiterLabel");
            }
        }
        
        public static string GlossaryTableDelimiterTip {
            get {
                return GetResourceString("GlossaryTableDelimiterTip");
            }
        }
        
        public static string GlossaryTableFieldHeadingLabel {
            get {
                return GetResourceString("GlossaryTableFieldHeadingLabel");
            }
        }
        
        public static string GlossaryTableFieldItemNameLabel {
            get {
                return GetResourceString("GlossaryTableFieldItemNameLabel");
            }
        }
        
        public static string GlossaryTableFieldLabel {
            get {
                return GetResourceString("GlossaryTableFieldLabel");
            }
        }
        
        public static string GlossaryTableFieldNameLabel {
            get {
                return GetResourceString("GlossaryTableFieldNameLabel");
            }
        }
        
        public static string GlossaryTableFieldOptionsLabel {
            get {
                return GetResourceString("GlossaryTableFieldOptionsLabel");
            }
        }
        
        public static string GlossaryTableFieldTooltip {
            get {
                return GetResourceString("GlossaryTableFieldTooltip");
            }
        }
        
        public static string GlossaryTableFieldTypeLabel {
            get {
                return GetResourceString("GlossaryTableFieldTypeLabel");
            }
        }
        
        public static string GlossaryTableFieldTypeTip {
            get {
                return GetResourceString("GlossaryTableFieldTypeTip");
            }
        }
        
        public static string GlossaryTableHeadingGap {
            get {
                return GetResourceString("GlossaryTableHeadingGap");
            }
        }
        
        public static string GlossaryTableHeadingGapTip {
            get {
                return GetResourceString("GlossaryTableHeadingGapTip");
            }
        }
        
        public static string GlossaryTableHorizontalTextGap {
            get {
                return GetResourceString("GlossaryTableHorizontalTextGap");
            }
        }
        
        public static string GlossaryTableHorizontalTextGapTip {
            get {
                return GetResourceString("GlossaryTableHorizontalTextGapTip");
            }
        }
        
        public static string GlossaryTableRowGap {
            get {
                return GetResourceString("GlossaryTableRowGap");
            }
        }
        
        public static string GlossaryTableRowGapTip {
            get {
                return GetResourceString("GlossaryTableRowGapTip");
            }
        }
        
        public static string GlossaryTableShowFieldOptionsTip {
            get {
                return GetResourceString("GlossaryTableShowFieldOptionsTip");
            }
        }
        
        public static string GlossaryTableShowFieldPropertiesTip {
            get {
                return GetResourceString("GlossaryTableShowFieldPropertiesTip");
            }
        }
        
        public static string GlossaryTableTip {
            get {
                return GetResourceString("GlossaryTableTip");
            }
        }
        
        public static string GlossaryTableTitleGap {
            get {
                return GetResourceString("GlossaryTableTitleGap");
            }
        }
        
        public static string GlossaryTableTitleGapTip {
            get {
                return GetResourceString("GlossaryTableTitleGapTip");
            }
        }
        
        public static string GlossaryTableTitleLabel {
            get {
                return GetResourceString("GlossaryTableTitleLabel");
            }
        }
        
        public static string GlossaryTableTitleTip {
            get {
                return GetResourceString("GlossaryTableTitleTip");
            }
        }
        
        public static string GlossaryTableVerticalTextGap {
            get {
                return GetResourceString("GlossaryTableVerticalTextGap");
            }
        }
        
        public static string GlossaryTableVerticalTextGapTip {
            get {
                return GetResourceString("GlossaryTableVerticalTextGapTip");
            }
        }
        
        public static string FeatureGuideAutoGenerateIDNumberLabel {
            get {
                return GetResourceString("FeatureGuideAutoGenerateIDNumberLabel");
            }
        }
        
        public static string AddFeatureBookmarks {
            get {
                return GetResourceString("AddFeatureBookmarks");
            }
        }
        
        public static string AddFeatureBookmarksTip {
            get {
                return GetResourceString("AddFeatureBookmarksTip");
            }
        }
        
        public static string ApplyValuesToLayer {
            get {
                return GetResourceString("ApplyValuesToLayer");
            }
        }
        
        public static string ApplyValuesToLayerTip {
            get {
                return GetResourceString("ApplyValuesToLayerTip");
            }
        }
        
        public static string DegreeDivisions {
            get {
                return GetResourceString("DegreeDivisions");
            }
        }
        
        public static string DegreeSubdivisions {
            get {
                return GetResourceString("DegreeSubdivisions");
            }
        }
        
        public static string CompassLabelFrequency {
            get {
                return GetResourceString("CompassLabelFrequency");
            }
        }
        
        public static string ApplyValues {
            get {
                return GetResourceString("ApplyValues");
            }
        }
        
        public static string LabelFrequencyTip {
            get {
                return GetResourceString("LabelFrequencyTip");
            }
        }
        
        public static string NorthArrowMapFrameTip {
            get {
                return GetResourceString("NorthArrowMapFrameTip");
            }
        }
        
        public static string GCDirectionEastTip {
            get {
                return GetResourceString("GCDirectionEastTip");
            }
        }
        
        public static string GCDirectionWestTip {
            get {
                return GetResourceString("GCDirectionWestTip");
            }
        }
        
        public static string GMDirectionEastTip {
            get {
                return GetResourceString("GMDirectionEastTip");
            }
        }
        
        public static string GMDirectionWestTip {
            get {
                return GetResourceString("GMDirectionWestTip");
            }
        }
        
        public static string ApplyButtonTopoNorthArrowTip {
            get {
                return GetResourceString("ApplyButtonTopoNorthArrowTip");
            }
        }
        
        public static string ApplyButtonCompassRoseTip {
            get {
                return GetResourceString("ApplyButtonCompassRoseTip");
            }
        }
        
        public static string MagneticNorthDirectionEastTip {
            get {
                return GetResourceString("MagneticNorthDirectionEastTip");
            }
        }
        
        public static string MagneticNorthDirectionWestTip {
            get {
                return GetResourceString("MagneticNorthDirectionWestTip");
            }
        }
        
        public static string MagneticNorthAngleDegreesTip {
            get {
                return GetResourceString("MagneticNorthAngleDegreesTip");
            }
        }
        
        public static string MagneticNorthAngleMilsTip {
            get {
                return GetResourceString("MagneticNorthAngleMilsTip");
            }
        }
        
        public static string MagneticNorthAngleMinutesTip {
            get {
                return GetResourceString("MagneticNorthAngleMinutesTip");
            }
        }
        
        public static string MeterReferenceGuideMapFrameTip {
            get {
                return GetResourceString("MeterReferenceGuideMapFrameTip");
            }
        }
        
        public static string MeterReferenceGuideTypeTip {
            get {
                return GetResourceString("MeterReferenceGuideTypeTip");
            }
        }
        
        public static string Strategy {
            get {
                return GetResourceString("Strategy");
            }
        }
        
        public static string WrapType {
            get {
                return GetResourceString("WrapType");
            }
        }
        
        public static string AddBookmarks {
            get {
                return GetResourceString("AddBookmarks");
            }
        }
        
        public static string RemoveField {
            get {
                return GetResourceString("RemoveField");
            }
        }
        
        public static string MoveUpField {
            get {
                return GetResourceString("MoveUpField");
            }
        }
        
        public static string MoveDownField {
            get {
                return GetResourceString("MoveDownField");
            }
        }
        
        public static string DegreeDivisionsTip {
            get {
                return GetResourceString("DegreeDivisionsTip");
            }
        }
        
        public static string DegreeSubdivisionsTip {
            get {
                return GetResourceString("DegreeSubdivisionsTip");
            }
        }
        
        public static string DeclinationDateTip {
            get {
                return GetResourceString("DeclinationDateTip");
            }
        }
    }
}
