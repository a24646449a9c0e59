namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class MaplexLabelPlacementPropertiesRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.MaplexLabelPlacementPropertiesRes", typeof(MaplexLabelPlacementPropertiesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			string res = ResourceManager.GetString(key, culture);

			for (int i = 0; i < tokens.Length; i += 2)
				res = res.Replace(tokens[i], tokens[i + 1]);

			if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
			{
				try
				{
					res = System.Text.RegularExpressions.Regex.Replace(res, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
				}
				catch
				{
				}
			}

			return res;
		}

        public static string AbbreviateLabelCheckBox {
            get {
                return GetResourceString("AbbreviateLabelCheckBox");
            }
        }
        
        public static string AbbreviationDictionaryLabel {
            get {
                return GetResourceString("AbbreviationDictionaryLabel");
            }
        }

        public static string AddButton {
            get {
                return GetResourceString("AddButton");
            }
        }
        
        public static string AddNewSeparatorMessage {
            get {
                return GetResourceString("AddNewSeparatorMessage");
            }
        }
        
        public static string AlignToGraticuleHeader {
            get {
                return GetResourceString("AlignToGraticuleHeader");
            }
        }
        
        public static string BackgroundLabelCheckBox {
            get {
                return GetResourceString("BackgroundLabelCheckBox");
            }
        }
        
        public static string TruncationCharactersToRemoveFirstLabel {
            get {
                return GetResourceString("TruncationCharactersToRemoveFirstLabel");
            }
        }

        public static string ClearanceLabel {
            get {
                return GetResourceString("ClearanceLabel");
            }
        }
        
        public static string DefaultLabel {
            get {
                return GetResourceString("DefaultLabel");
            }
        }

        public static string EditButton {
            get {
                return GetResourceString("EditButton");
            }
        }
        
        public static string EndOfStreetLabel {
            get {
                return GetResourceString("EndOfStreetLabel");
            }
        }

        public static string ErrorCharsPerLine {
            get {
                return GetResourceString("ErrorCharsPerLine");
            }
        }

        public static string ErrorInvalidSeparatorFormat {
            get {
                return GetResourceString("ErrorInvalidSeparatorFormat");
            }
        }

        public static string ErrorSeparatorExists {
            get {
                return GetResourceString("ErrorSeparatorExists");
            }
        }

        public static string FeatureWeight {
            get {
                return GetResourceString("FeatureWeight");
            }
        }

        public static string FontSizeLabel {
            get {
                return GetResourceString("FontSizeLabel");
            }
        }

        public static string FontSizeReduction {
            get {
                return GetResourceString("FontSizeReduction");
            }
        }

        public static string FontSizeUnitLabel {
            get {
                return GetResourceString("FontSizeUnitLabel");
            }
        }

        public static string FontWidthCompression {
            get {
                return GetResourceString("FontWidthCompression");
            }
        }
        
        public static string ForcedSplitGridHeader {
            get {
                return GetResourceString("ForcedSplitGridHeader");
            }
        }
        
        public static string HardConstraintLabel {
            get {
                return GetResourceString("HardConstraintLabel");
            }
        }
        
        public static string HorizontalAlignmentLabel {
            get {
                return GetResourceString("HorizontalAlignmentLabel");
            }
        }
        
        public static string KeyNumberGroupLabel {
            get {
                return GetResourceString("KeyNumberGroupLabel");
            }
        }

        public static string KeyNumberingCheckBox {
            get {
                return GetResourceString("KeyNumberingCheckBox");
            }
        }

        public static string LabelBuffer {
            get {
                return GetResourceString("LabelBuffer");
            }
        }

        public static string LabelBufferUnitLabel {
            get {
                return GetResourceString("LabelBufferUnitLabel");
            }
        }
        
        public static string LowerLimitLabel {
            get {
                return GetResourceString("LowerLimitLabel");
            }
        }

        public static string MarkerCharacterLabel {
            get {
                return GetResourceString("MarkerCharacterLabel");
            }
        }

        public static string MaximumAngleLabel {
            get {
                return GetResourceString("MaximumAngleLabel");
            }
        }

        public static string MaximumLabel {
            get {
                return GetResourceString("MaximumLabel");
            }
        }

        public static string MaximumOverrunFeatureLabel {
            get {
                return GetResourceString("MaximumOverrunFeatureLabel");
            }
        }
        
        public static string MeasureOffsetFromFeatureGeometry {
            get {
                return GetResourceString("MeasureOffsetFromFeatureGeometry");
            }
        }
        
        public static string MinimizeLabelsRadioButton {
            get {
                return GetResourceString("MinimizeLabelsRadioButton");
            }
        }
        
        public static string MinimumFeatureSize {
            get {
                return GetResourceString("MinimumFeatureSize");
            }
        }

        public static string MinimumLabel {
            get {
                return GetResourceString("MinimumLabel");
            }
        }
        
        public static string MinimumRepetitionIntervalLabel {
            get {
                return GetResourceString("MinimumRepetitionIntervalLabel");
            }
        }

        public static string MinimumWordLabel {
            get {
                return GetResourceString("MinimumWordLabel");
            }
        }

        public static string NeverRemoveCheckBox {
            get {
                return GetResourceString("NeverRemoveCheckBox");
            }
        }

        public static string NoOptionsRiverPlacement {
            get {
                return GetResourceString("NoOptionsRiverPlacement");
            }
        }

        public static string NoOptionsStreetAddressPlacement {
            get {
                return GetResourceString("NoOptionsStreetAddressPlacement");
            }
        }
        
        public static string OffsetHeader {
            get {
                return GetResourceString("OffsetHeader");
            }
        }

        public static string OverrunFeatureCheckBox {
            get {
                return GetResourceString("OverrunFeatureCheckBox");
            }
        }

        public static string PercentLabel {
            get {
                return GetResourceString("PercentLabel");
            }
        }

        public static string PreferNearJunctionLabel {
            get {
                return GetResourceString("PreferNearJunctionLabel");
            }
        }

        public static string PreferNearMapBorderLabel {
            get {
                return GetResourceString("PreferNearMapBorderLabel");
            }
        }

        public static string PreferredLabel {
            get {
                return GetResourceString("PreferredLabel");
            }
        }
        
        public static string ReduceFontSizeCheckBox {
            get {
                return GetResourceString("ReduceFontSizeCheckBox");
            }
        }
        
        public static string RemoveButton {
            get {
                return GetResourceString("RemoveButton");
            }
        }
        
        public static string RemoveDuplicatesCheckBox {
            get {
                return GetResourceString("RemoveDuplicatesCheckBox");
            }
        }
        
        public static string RepeatLabelCheckBox {
            get {
                return GetResourceString("RepeatLabelCheckBox");
            }
        }
        
        public static string SearchRadiusLabel {
            get {
                return GetResourceString("SearchRadiusLabel");
            }
        }

        public static string SecondaryOffsetHeader {
            get {
                return GetResourceString("SecondaryOffsetHeader");
            }
        }

        public static string SecondaryOffsetHint {
            get {
                return GetResourceString("SecondaryOffsetHint");
            }
        }
        
        public static string SplitAfterGridHeader {
            get {
                return GetResourceString("SplitAfterGridHeader");
            }
        }
        
        public static string StackingMaximumNumberOfCharactersLabel {
            get {
                return GetResourceString("StackingMaximumNumberOfCharactersLabel");
            }
        }

        public static string StackingMaximumNumberOfLinesLabel {
            get {
                return GetResourceString("StackingMaximumNumberOfLinesLabel");
            }
        }
        
        public static string StackingMinimumNumberOfCharactersLabel {
            get {
                return GetResourceString("StackingMinimumNumberOfCharactersLabel");
            }
        }
        
        public static string StackingSeparatorGridHeader {
            get {
                return GetResourceString("StackingSeparatorGridHeader");
            }
        }
        
        public static string StackingSeparatorsLabel {
            get {
                return GetResourceString("StackingSeparatorsLabel");
            }
        }
        
        public static string StackLabelCheckBox {
            get {
                return GetResourceString("StackLabelCheckBox");
            }
        }
        
        public static string StepIntervalLabel {
            get {
                return GetResourceString("StepIntervalLabel");
            }
        }

        public static string StreetMayPlaceLabelHorizontalCheckBox {
            get {
                return GetResourceString("StreetMayPlaceLabelHorizontalCheckBox");
            }
        }

        public static string StreetPlacePrimaryNameUnderStreetCheckBox {
            get {
                return GetResourceString("StreetPlacePrimaryNameUnderStreetCheckBox");
            }
        }
        
        public static string StreetReduceLeadingCheckBox {
            get {
                return GetResourceString("StreetReduceLeadingCheckBox");
            }
        }

        public static string TruncateLabelCheckBox {
            get {
                return GetResourceString("TruncateLabelCheckBox");
            }
        }

        public static string UnambiguousRadioButton {
            get {
                return GetResourceString("UnambiguousRadioButton");
            }
        }
        
        public static string UnitsAsAboveHint {
            get {
                return GetResourceString("UnitsAsAboveHint");
            }
        }
        
        public static string UseLineDirectionCheckBox {
            get {
                return GetResourceString("UseLineDirectionCheckBox");
            }
        }
        
        public static string VisibleGridHeader {
            get {
                return GetResourceString("VisibleGridHeader");
            }
        }
        
        public static string SpacingUnitLabel {
            get {
                return GetResourceString("SpacingUnitLabel");
            }
        }
        
        public static string AlignToLineDirectionHeader {
            get {
                return GetResourceString("AlignToLineDirectionHeader");
            }
        }
        
        public static string AllowStradledLabelsCheckBox {
            get {
                return GetResourceString("AllowStradledLabelsCheckBox");
            }
        }
        
        public static string ConnectFeatures {
            get {
                return GetResourceString("ConnectFeatures");
            }
        }
        
        public static string DistanceLabel {
            get {
                return GetResourceString("DistanceLabel");
            }
        }
        
        public static string MaximumOffsetLabel {
            get {
                return GetResourceString("MaximumOffsetLabel");
            }
        }

        public static string MinimumOffsetLabel {
            get {
                return GetResourceString("MinimumOffsetLabel");
            }
        }

        public static string ToleranceLabel {
            get {
                return GetResourceString("ToleranceLabel");
            }
        }
        
        public static string KeepLabelUprightLabel {
            get {
                return GetResourceString("KeepLabelUprightLabel");
            }
        }
        
        public static string PointOffsetMeasureTypeLabel {
            get {
                return GetResourceString("PointOffsetMeasureTypeLabel");
            }
        }
        
        public static string RotateByAttributeLabel {
            get {
                return GetResourceString("RotateByAttributeLabel");
            }
        }
        
        public static string UserDefinedZonesLabel {
            get {
                return GetResourceString("UserDefinedZonesLabel");
            }
        }
        
        public static string CanShiftPointLabelLabel {
            get {
                return GetResourceString("CanShiftPointLabelLabel");
            }
        }

        public static string StrategyAbbreviationName {
            get {
                return GetResourceString("StrategyAbbreviationName");
            }
        }
        
        public static string StrategyFontCompressionName {
            get {
                return GetResourceString("StrategyFontCompressionName");
            }
        }
        
        public static string StrategyFontReductionName {
            get {
                return GetResourceString("StrategyFontReductionName");
            }
        }
        
        public static string StrategyOverrunName {
            get {
                return GetResourceString("StrategyOverrunName");
            }
        }
        
        public static string StrategyPriorityHeader {
            get {
                return GetResourceString("StrategyPriorityHeader");
            }
        }
        
        public static string StrategyStackingName {
            get {
                return GetResourceString("StrategyStackingName");
            }
        }
        
        public static string AllowBoundaryLabelingOfPolygonHolesLabel {
            get {
                return GetResourceString("AllowBoundaryLabelingOfPolygonHolesLabel");
            }
        }
        
        public static string AllowSingleSidedLabelingLabel {
            get {
                return GetResourceString("AllowSingleSidedLabelingLabel");
            }
        }
        
        public static string AvoidPolygonHolesLabel {
            get {
                return GetResourceString("AvoidPolygonHolesLabel");
            }
        }
        
        public static string CenteredPositionLabel {
            get {
                return GetResourceString("CenteredPositionLabel");
            }
        }

        public static string ExternalZonesLabel {
            get {
                return GetResourceString("ExternalZonesLabel");
            }
        }

        public static string InternalZonesLabel {
            get {
                return GetResourceString("InternalZonesLabel");
            }
        }
        
        public static string PlaceLabelAtFixedPositionWithinPolygon {
            get {
                return GetResourceString("PlaceLabelAtFixedPositionWithinPolygon");
            }
        }
        
        public static string PlaceLabelOutsidePolygonBoundary {
            get {
                return GetResourceString("PlaceLabelOutsidePolygonBoundary");
            }
        }
        
        public static string TryHorizontalLabel {
            get {
                return GetResourceString("TryHorizontalLabel");
            }
        }
        
        public static string AsymmetricOverrunLabel {
            get {
                return GetResourceString("AsymmetricOverrunLabel");
            }
        }
        
        public static string BoundaryFeatureWeightLabel {
            get {
                return GetResourceString("BoundaryFeatureWeightLabel");
            }
        }

        public static string InteriorFeatureWeightLabel {
            get {
                return GetResourceString("InteriorFeatureWeightLabel");
            }
        }

        public static string LabelLargestPartLabel {
            get {
                return GetResourceString("LabelLargestPartLabel");
            }
        }

        public static string ErrorTruncationMarkerCharacter {
            get {
                return GetResourceString("ErrorTruncationMarkerCharacter");
            }
        }
        
        public static string PreferredOffsetHeader {
            get {
                return GetResourceString("PreferredOffsetHeader");
            }
        }
        
        public static string PreferredOffsetUnitsLabel {
            get {
                return GetResourceString("PreferredOffsetUnitsLabel");
            }
        }
        
        public static string AnchorPointLabel {
            get {
                return GetResourceString("AnchorPointLabel");
            }
        }
        
        public static string LabelOverlapHeader {
            get {
                return GetResourceString("LabelOverlapHeader");
            }
        }
        
        public static string DictionaryEntryNone {
            get {
                return GetResourceString("DictionaryEntryNone");
            }
        }
        
        public static string UserZonesPreferenceHint {
            get {
                return GetResourceString("UserZonesPreferenceHint");
            }
        }

        public static string ErrorFeatureWeight {
            get {
                return GetResourceString("ErrorFeatureWeight");
            }
        }
        
        public static string ErrorFontWidthReductionLimit {
            get {
                return GetResourceString("ErrorFontWidthReductionLimit");
            }
        }

        public static string ErrorFontWidthReductionStep {
            get {
                return GetResourceString("ErrorFontWidthReductionStep");
            }
        }

        public static string ErrorMaximumLessThanMinimum {
            get {
                return GetResourceString("ErrorMaximumLessThanMinimum");
            }
        }
        
        public static string LineSecondaryOffsetCheckBox {
            get {
                return GetResourceString("LineSecondaryOffsetCheckBox");
            }
        }
        
        public static string OffsetLabel {
            get {
                return GetResourceString("OffsetLabel");
            }
        }

        public static string LineFeatureTypeStreetAddressRangeHint {
            get {
                return GetResourceString("LineFeatureTypeStreetAddressRangeHint");
            }
        }

        public static string LinePlacementMethodCenteredCurvedOnLineHint {
            get {
                return GetResourceString("LinePlacementMethodCenteredCurvedOnLineHint");
            }
        }

        public static string LinePlacementMethodCenteredHorizontalOnLineHint {
            get {
                return GetResourceString("LinePlacementMethodCenteredHorizontalOnLineHint");
            }
        }

        public static string LinePlacementMethodCenteredPerpendicularOnLineHint {
            get {
                return GetResourceString("LinePlacementMethodCenteredPerpendicularOnLineHint");
            }
        }

        public static string LinePlacementMethodCenteredStraightOnLineHint {
            get {
                return GetResourceString("LinePlacementMethodCenteredStraightOnLineHint");
            }
        }

        public static string LinePlacementMethodOffsetCurvedFromLineHint {
            get {
                return GetResourceString("LinePlacementMethodOffsetCurvedFromLineHint");
            }
        }

        public static string LinePlacementMethodOffsetHorizontalFromLineHint {
            get {
                return GetResourceString("LinePlacementMethodOffsetHorizontalFromLineHint");
            }
        }

        public static string LinePlacementMethodOffsetPerpendicularFromLineHint {
            get {
                return GetResourceString("LinePlacementMethodOffsetPerpendicularFromLineHint");
            }
        }

        public static string LinePlacementMethodOffsetStraightFromLineHint {
            get {
                return GetResourceString("LinePlacementMethodOffsetStraightFromLineHint");
            }
        }
        
        public static string ErrorPlacementPrioritiesRangeFormat {
            get {
                return GetResourceString("ErrorPlacementPrioritiesRangeFormat");
            }
        }

        public static string ErrorPlacementPrioritiesUniqueFormat {
            get {
                return GetResourceString("ErrorPlacementPrioritiesUniqueFormat");
            }
        }
        
        public static string RotationFieldNameNone {
            get {
                return GetResourceString("RotationFieldNameNone");
            }
        }
        
        public static string HeaderAlignment {
            get {
                return GetResourceString("HeaderAlignment");
            }
        }
        
        public static string HeaderPosition {
            get {
                return GetResourceString("HeaderPosition");
            }
        }
        
        public static string HeaderRotation {
            get {
                return GetResourceString("HeaderRotation");
            }
        }
        
        public static string HeaderZones {
            get {
                return GetResourceString("HeaderZones");
            }
        }
        
        public static string HeaderSpreadLabels {
            get {
                return GetResourceString("HeaderSpreadLabels");
            }
        }
        
        public static string CategoryHeaderAbbreviate {
            get {
                return GetResourceString("CategoryHeaderAbbreviate");
            }
        }

        public static string CategoryHeaderBackgroundLabels {
            get {
                return GetResourceString("CategoryHeaderBackgroundLabels");
            }
        }
        
        public static string CategoryHeaderBuffer {
            get {
                return GetResourceString("CategoryHeaderBuffer");
            }
        }
        
        public static string CategoryHeaderFeatureWeight {
            get {
                return GetResourceString("CategoryHeaderFeatureWeight");
            }
        }
        
        public static string CategoryHeaderKeyNumber {
            get {
                return GetResourceString("CategoryHeaderKeyNumber");
            }
        }

        public static string CategoryHeaderLabelLargest {
            get {
                return GetResourceString("CategoryHeaderLabelLargest");
            }
        }

        public static string CategoryHeaderLeaderLineAnchors {
            get {
                return GetResourceString("CategoryHeaderLeaderLineAnchors");
            }
        }
        
        public static string CategoryHeaderLineConnection {
            get {
                return GetResourceString("CategoryHeaderLineConnection");
            }
        }

        public static string CategoryHeaderMinimumFeatureSize {
            get {
                return GetResourceString("CategoryHeaderMinimumFeatureSize");
            }
        }

        public static string CategoryHeaderOrientation {
            get {
                return GetResourceString("CategoryHeaderOrientation");
            }
        }
        
        public static string CategoryHeaderOverrun {
            get {
                return GetResourceString("CategoryHeaderOverrun");
            }
        }
        
        public static string CategoryHeaderPlacement {
            get {
                return GetResourceString("CategoryHeaderPlacement");
            }
        }
        
        public static string CategoryHeaderReduceSize {
            get {
                return GetResourceString("CategoryHeaderReduceSize");
            }
        }
        
        public static string CategoryHeaderRemoveDuplicates {
            get {
                return GetResourceString("CategoryHeaderRemoveDuplicates");
            }
        }
        
        public static string CategoryHeaderRepeat {
            get {
                return GetResourceString("CategoryHeaderRepeat");
            }
        }
        
        public static string CategoryHeaderRotation {
            get {
                return GetResourceString("CategoryHeaderRotation");
            }
        }
        
        public static string CategoryHeaderSpreadLabels {
            get {
                return GetResourceString("CategoryHeaderSpreadLabels");
            }
        }
        
        public static string CategoryHeaderStack {
            get {
                return GetResourceString("CategoryHeaderStack");
            }
        }
        
        public static string CategoryHeaderStrategyOrder {
            get {
                return GetResourceString("CategoryHeaderStrategyOrder");
            }
        }
        
        public static string CategoryHeaderUnplacedLabels {
            get {
                return GetResourceString("CategoryHeaderUnplacedLabels");
            }
        }
        
        public static string OffsetConstrainLabel {
            get {
                return GetResourceString("OffsetConstrainLabel");
            }
        }
        
        public static string OffsetAlongLineLabel {
            get {
                return GetResourceString("OffsetAlongLineLabel");
            }
        }
        
        public static string LineSecondaryOffsetCheckBoxTooltip {
            get {
                return GetResourceString("LineSecondaryOffsetCheckBoxTooltip");
            }
        }
        
        public static string PreferredOffsetLabel {
            get {
                return GetResourceString("PreferredOffsetLabel");
            }
        }
        
        public static string RotationAdditionalLabel {
            get {
                return GetResourceString("RotationAdditionalLabel");
            }
        }

        public static string RotationAlignmentTypeLabel {
            get {
                return GetResourceString("RotationAlignmentTypeLabel");
            }
        }

        public static string RotationFieldLabel {
            get {
                return GetResourceString("RotationFieldLabel");
            }
        }

        public static string RotationTypeLabel {
            get {
                return GetResourceString("RotationTypeLabel");
            }
        }

        public static string OffsetMeasureToLabel {
            get {
                return GetResourceString("OffsetMeasureToLabel");
            }
        }
        
        public static string OverrunMaximum {
            get {
                return GetResourceString("OverrunMaximum");
            }
        }

        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        public static string FontSizeReductionCheckBox {
            get {
                return GetResourceString("FontSizeReductionCheckBox");
            }
        }
        
        public static string TruncationGroupLabel {
            get {
                return GetResourceString("TruncationGroupLabel");
            }
        }
        
        public static string ErrorInvalidSeparatorCollection {
            get {
                return GetResourceString("ErrorInvalidSeparatorCollection");
            }
        }

        public static string ErrorSeparatorInvalid {
            get {
                return GetResourceString("ErrorSeparatorInvalid");
            }
        }
        
        public static string ContourLadderingLabel {
            get {
                return GetResourceString("ContourLadderingLabel");
            }
        }
        
        public static string SpacingHint {
            get {
                return GetResourceString("SpacingHint");
            }
        }
        
        public static string TabHeaderConflict {
            get {
                return GetResourceString("TabHeaderConflict");
            }
        }
        
        public static string TabHeaderExpression {
            get {
                return GetResourceString("TabHeaderExpression");
            }
        }
        
        public static string TabHeaderPosition {
            get {
                return GetResourceString("TabHeaderPosition");
            }
        }
        
        public static string TabHeaderSQL {
            get {
                return GetResourceString("TabHeaderSQL");
            }
        }
        
        public static string TabHeaderStrategy {
            get {
                return GetResourceString("TabHeaderStrategy");
            }
        }

        public static string ContourLadderCheckBox {
            get {
                return GetResourceString("ContourLadderCheckBox");
            }
        }
        
        public static string UserZonesInternalPreferenceHint {
            get {
                return GetResourceString("UserZonesInternalPreferenceHint");
            }
        }
        
        public static string NoLayerContextMessage {
            get {
                return GetResourceString("NoLayerContextMessage");
            }
        }
        
        public static string NoMapContextMessage {
            get {
                return GetResourceString("NoMapContextMessage");
            }
        }

        public static string TabHeaderVisibilityRange {
            get {
                return GetResourceString("TabHeaderVisibilityRange");
            }
        }

        public static string RotationAdditionalDisabledToolTip {
            get {
                return GetResourceString("RotationAdditionalDisabledToolTip");
            }
        }

        public static string AlternateExprLabel {
            get {
                return GetResourceString("AlternateExprLabel");
            }
        }
        
        public static string AbbreviationDictionary {
            get {
                return GetResourceString("AbbreviationDictionary");
            }
        }

        public static string Field {
            get {
                return GetResourceString("Field");
            }
        }
        
        public static string UseAbbrevStrategies {
            get {
                return GetResourceString("UseAbbrevStrategies");
            }
        }
        
        public static string TruncationCharactersToExcludeLabel {
            get {
                return GetResourceString("TruncationCharactersToExcludeLabel");
            }
        }
        
        public static string TruncationConflictValidationError {
            get {
                return GetResourceString("TruncationConflictValidationError");
            }
        }
        
        public static string ErrorPlacementPrioritiesAtLeastOneValueFormat {
            get {
                return GetResourceString("ErrorPlacementPrioritiesAtLeastOneValueFormat");
            }
        }

        public static string PolygonAnchorPointPerimeterInset {
            get {
                return GetResourceString("PolygonAnchorPointPerimeterInset");
            }
        }
        
        public static string RemoveLeadingTrailingSeparatorsLabel {
            get {
                return GetResourceString("RemoveLeadingTrailingSeparatorsLabel");
            }
        }
        
        public static string CategoryHeaderRemoveAmbiguous {
            get {
                return GetResourceString("CategoryHeaderRemoveAmbiguous");
            }
        }

        public static string PointCenterAnchorTypeLabel {
            get {
                return GetResourceString("PointCenterAnchorTypeLabel");
            }
        }
        
        public static string ReduceFontSizeScaleSizing {
            get {
                return GetResourceString("ReduceFontSizeScaleSizing");
            }
        }
        
        public static string OrderingButtonMoveBottomTooltip {
            get {
                return GetResourceString("OrderingButtonMoveBottomTooltip");
            }
        }

        public static string OrderingButtonMoveDownTooltip {
            get {
                return GetResourceString("OrderingButtonMoveDownTooltip");
            }
        }
        
        public static string OrderingButtonMoveTopTooltip {
            get {
                return GetResourceString("OrderingButtonMoveTopTooltip");
            }
        }

        public static string OrderingButtonMoveUpTooltip {
            get {
                return GetResourceString("OrderingButtonMoveUpTooltip");
            }
        }
        
        public static string SecondaryOffsetValidationErrorPercentPoint {
            get {
                return GetResourceString("SecondaryOffsetValidationErrorPercentPoint");
            }
        }

        public static string SecondaryOffsetValidationErrorPercentPoly {
            get {
                return GetResourceString("SecondaryOffsetValidationErrorPercentPoly");
            }
        }
        
        public static string SecondaryOffsetValidationErrorUnitPoly {
            get {
                return GetResourceString("SecondaryOffsetValidationErrorUnitPoly");
            }
        }

        public static string FontCompressionLowerLimitName {
            get {
                return GetResourceString("FontCompressionLowerLimitName");
            }
        }
        
        public static string FontCompressionStepIntervalName {
            get {
                return GetResourceString("FontCompressionStepIntervalName");
            }
        }
        
        public static string FontReductionLowerLimitName {
            get {
                return GetResourceString("FontReductionLowerLimitName");
            }
        }
        
        public static string FontReductionStepIntervalName {
            get {
                return GetResourceString("FontReductionStepIntervalName");
            }
        }
        
        public static string ErrorFontHeightReductionLimit {
            get {
                return GetResourceString("ErrorFontHeightReductionLimit");
            }
        }
        
        public static string ErrorFontHeightReductionLimitScaleBased {
            get {
                return GetResourceString("ErrorFontHeightReductionLimitScaleBased");
            }
        }

        public static string AvoidOverlappingLabeledPolygonsAsIfHolesLabel {
            get {
                return GetResourceString("AvoidOverlappingLabeledPolygonsAsIfHolesLabel");
            }
        }

        public static string MeasureAlongClippedFeatureGeometryLabel {
            get {
                return GetResourceString("MeasureAlongClippedFeatureGeometryLabel");
            }
        }

        public static string PlaceLabelUsingClippedGeometryLabel {
            get {
                return GetResourceString("PlaceLabelUsingClippedGeometryLabel");
            }
        }
        
        public static string PreferredOffsetValidationErrorUnit {
            get {
                return GetResourceString("PreferredOffsetValidationErrorUnit");
            }
        }

        public static string ErrorCharactersPerLine {
            get {
                return GetResourceString("ErrorCharactersPerLine");
            }
        }
        
        public static string ErrorFontHeightReductionLimitZero {
            get {
                return GetResourceString("ErrorFontHeightReductionLimitZero");
            }
        }

        public static string ErrorLineOffsetValidation {
            get {
                return GetResourceString("ErrorLineOffsetValidation");
            }
        }
        
        public static string LinePlacementLabel {
            get {
                return GetResourceString("LinePlacementLabel");
            }
        }
        
        public static string PointPlacementLabel {
            get {
                return GetResourceString("PointPlacementLabel");
            }
        }
        
        public static string PolygonPlacementExternalLabel {
            get {
                return GetResourceString("PolygonPlacementExternalLabel");
            }
        }

        public static string PolygonPlacementInternalLabel {
            get {
                return GetResourceString("PolygonPlacementInternalLabel");
            }
        }

        public static string SecondaryOffsetValidationErrorUnitPoint {
            get {
                return GetResourceString("SecondaryOffsetValidationErrorUnitPoint");
            }
        }
        
        public static string RepeatDisabledTooltip {
            get {
                return GetResourceString("RepeatDisabledTooltip");
            }
        }
        
        public static string PreferToStackLongLabelsLabel {
            get {
                return GetResourceString("PreferToStackLongLabelsLabel");
            }
        }
        
        public static string PreferToStackLongLabelsScreenTipDescription {
            get {
                return GetResourceString("PreferToStackLongLabelsScreenTipDescription");
            }
        }
        
        public static string PreferToStackLongLabelsScreenTipDisabledText {
            get {
                return GetResourceString("PreferToStackLongLabelsScreenTipDisabledText");
            }
        }
        
        public static string NeverRemoveCheckBoxScreenTip {
            get {
                return GetResourceString("NeverRemoveCheckBoxScreenTip");
            }
        }
        
        public static string BackgroundLabelCheckBoxScreenTip {
            get {
                return GetResourceString("BackgroundLabelCheckBoxScreenTip");
            }
        }
        
        public static string KeepLabelUprightLabelScreenTip {
            get {
                return GetResourceString("KeepLabelUprightLabelScreenTip");
            }
        }
        
        public static string FeatureWeightToolTip {
            get {
                return GetResourceString("FeatureWeightToolTip");
            }
        }
    }
}
