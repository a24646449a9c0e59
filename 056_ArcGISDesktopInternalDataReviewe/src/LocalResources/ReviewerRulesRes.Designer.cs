namespace ArcGIS.Desktop.Internal.DataReviewer.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReviewerRulesRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes", typeof(ReviewerRulesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.String GetResourceString(global::System.String key, params global::System.String[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var text = ResourceManager.GetString(key, culture);
            for (var i = 0; i < tokens.Length; i += 2) {
                text = text.Replace(tokens[i], tokens[i + 1]);
            }
            return text;
        }
        
        public static string CheckParameters => GetResourceString("CheckParameters");

        public static string CheckTitle => GetResourceString("CheckTitle");

        public static string CheckType => GetResourceString("CheckType");

        public static string ClickToAddField => GetResourceString("ClickToAddField");

        public static string DataSource => GetResourceString("DataSource");

        public static string DomainCheckCaption => GetResourceString("DomainCheckCaption");

        public static string DomainCheckDesc => GetResourceString("DomainCheckDesc");

        public static string DuplicateGeometryCheckCaption => GetResourceString("DuplicateGeometryCheckCaption");

        public static string DuplicateGeometryCheckDesc => GetResourceString("DuplicateGeometryCheckDesc");

        public static string FindDanglesCheckTitle => GetResourceString("FindDanglesCheckTitle");

        public static string FindDanglesPrimarySourceTooltip => GetResourceString("FindDanglesPrimarySourceTooltip");

        public static string FindDanglesCheckCaption => GetResourceString("FindDanglesCheckCaption");

        public static string FindDanglesCheckDesc => GetResourceString("FindDanglesCheckDesc");

        public static string FindDanglesToleranceLabel => GetResourceString("FindDanglesToleranceLabel");

        public static string FindDanglesToleranceTooltip => GetResourceString("FindDanglesToleranceTooltip");

        public static string FindDanglesToleranceTooltipHeader => GetResourceString("FindDanglesToleranceTooltipHeader");

        public static string FindDanglesFeaturesToCompareLabel => GetResourceString("FindDanglesFeaturesToCompareLabel");

        public static string FindDanglesFeaturesToCompareTooltip => GetResourceString("FindDanglesFeaturesToCompareTooltip");

        public static string FindDanglesFeaturesToCompareTooltipHeader => GetResourceString("FindDanglesFeaturesToCompareTooltipHeader");

        public static string FindDanglesFeaturesToleranceErrorMessage => GetResourceString("FindDanglesFeaturesToleranceErrorMessage");

        public static string ToleranceControlMessage => GetResourceString("ToleranceControlMessage");

        public static string Enabled => GetResourceString("Enabled");

        public static string EvaluateTooltip => GetResourceString("EvaluateTooltip");

        public static string EvaluateCaption => GetResourceString("EvaluateCaption");

        public static string EvaluateTooltipHeader => GetResourceString("EvaluateTooltipHeader");

        public static string TypeCaption => GetResourceString("TypeCaption");

        public static string TypeTooltipHeader => GetResourceString("TypeTooltipHeader");

        public static string Area => GetResourceString("Area");

        public static string Perimeter => GetResourceString("Perimeter");

        public static string Polygon => GetResourceString("Polygon");

        public static string Polyline => GetResourceString("Polyline");

        public static string Parts => GetResourceString("Parts");

        public static string Segments => GetResourceString("Segments");

        public static string QueryAttributesCheckCaption => GetResourceString("QueryAttributesCheckCaption");

        public static string QueryAttributesCheckDesc => GetResourceString("QueryAttributesCheckDesc");

        public static string FeatureOnFeatureCheckCaption => GetResourceString("FeatureOnFeatureCheckCaption");

        public static string FeatureonFeatureCheckDesc => GetResourceString("FeatureonFeatureCheckDesc");

        public static string InputLayerSource => GetResourceString("InputLayerSource");

        public static string InvalidEventMeasuresCheckCaption => GetResourceString("InvalidEventMeasuresCheckCaption");

        public static string InvalidEventMeasuresCheckDesc => GetResourceString("InvalidEventMeasuresCheckDesc");

        public static string Layer => GetResourceString("Layer");

        public static string LayerHasNoRules => GetResourceString("LayerHasNoRules");

        public static string LayerSourceMonotonicityTooltip => GetResourceString("LayerSourceMonotonicityTooltip");

        public static string LayerSourceMonotonicityTooltipHeader => GetResourceString("LayerSourceMonotonicityTooltipHeader");

        public static string LinearEventOverlapGapCaption => GetResourceString("LinearEventOverlapGapCaption");

        public static string LinearEventOverlapGapDesc => GetResourceString("LinearEventOverlapGapDesc");

        public static string LocalRule => GetResourceString("LocalRule");

        public static string MonotonicityCheckCaption => GetResourceString("MonotonicityCheckCaption");

        public static string MonotonicityCheckDesc => GetResourceString("MonotonicityCheckDesc");

        public static string MonotonicityDecreasingValues => GetResourceString("MonotonicityDecreasingValues");

        public static string MonotonicityEvaluate => GetResourceString("MonotonicityEvaluate");

        public static string MonotonicityIncreasingValues => GetResourceString("MonotonicityIncreasingValues");

        public static string MonotonicityLevelValues => GetResourceString("MonotonicityLevelValues");

        public static string MonotonicityMValues => GetResourceString("MonotonicityMValues");

        public static string MonotonicityNonMonotonicFeatures => GetResourceString("MonotonicityNonMonotonicFeatures");

        public static string SearchGoal => GetResourceString("SearchGoal");

        public static string MonotonicityZValues => GetResourceString("MonotonicityZValues");

        public static string OnlineRule => GetResourceString("OnlineRule");

        public static string ResultDetails => GetResourceString("ResultDetails");

        public static string ResultDetailsNotes => GetResourceString("ResultDetailsNotes");

        public static string ResultDetailsSeverity => GetResourceString("ResultDetailsSeverity");

        public static string ResultDetailsTitle => GetResourceString("ResultDetailsTitle");

        public static string ResultNotesTooltip => GetResourceString("ResultNotesTooltip");

        public static string ResultNotesTooltipHeader => GetResourceString("ResultNotesTooltipHeader");

        public static string ResultSeverityTooltip => GetResourceString("ResultSeverityTooltip");

        public static string ResultSeverityTooltipHeader => GetResourceString("ResultSeverityTooltipHeader");

        public static string ResultTitleTooltip => GetResourceString("ResultTitleTooltip");

        public static string ResultTitleTooltipHeader => GetResourceString("ResultTitleTooltipHeader");

        public static string ReviewerRulesTags => GetResourceString("ReviewerRulesTags");

        public static string ReviewerRuleTagsTooltip => GetResourceString("ReviewerRuleTagsTooltip");

        public static string ReviewerRuleTagsTooltipHeader => GetResourceString("ReviewerRuleTagsTooltipHeader");

        public static string SearchGoalTooltip => GetResourceString("SearchGoalTooltip");

        public static string SearchGoalTooltipHeader => GetResourceString("SearchGoalTooltipHeader");

        public static string SelectValidationRule => GetResourceString("SelectValidationRule");

        public static string Severity => GetResourceString("Severity");

        public static string SqlExpressionLabel => GetResourceString("SqlExpressionLabel");

        public static string SubtypeCheckCaption => GetResourceString("SubtypeCheckCaption");

        public static string SubtypeCheckDesc => GetResourceString("SubtypeCheckDesc");

        public static string Table => GetResourceString("Table");

        public static string EvaluateMDisableTooltip => GetResourceString("EvaluateMDisableTooltip");

        public static string EvaluateZDisableTooltip => GetResourceString("EvaluateZDisableTooltip");

        public static string AddRuleOperation => GetResourceString("AddRuleOperation");

        public static string DeleteRuleOperation => GetResourceString("DeleteRuleOperation");

        public static string DeleteMultipleRulesOperation => GetResourceString("DeleteMultipleRulesOperation");

        public static string NoReviewerRules => GetResourceString("NoReviewerRules");

        public static string NewMonotonicityRuleTitle => GetResourceString("NewMonotonicityRuleTitle");

        public static string FilterCaption => GetResourceString("FilterCaption");

        public static string CutbacksCheckCaption => GetResourceString("CutbacksCheckCaption");

        public static string CutbacksPrimarySourceTooltip => GetResourceString("CutbacksPrimarySourceTooltip");

        public static string CutbacksCheckDesc => GetResourceString("CutbacksCheckDesc");

        public static string CutbacksCheckTitle => GetResourceString("CutbacksCheckTitle");

        public static string NewCutbacksRuleTitle => GetResourceString("NewCutbacksRuleTitle");

        public static string CutbackAngleHeader => GetResourceString("CutbackAngleHeader");

        public static string CutbackAngleTooltipHeader => GetResourceString("CutbackAngleTooltipHeader");

        public static string CutbackAngleTooltip => GetResourceString("CutbackAngleTooltip");

        public static string InvalidAngleMessage => GetResourceString("InvalidAngleMessage");

        public static string InvalidValue => GetResourceString("InvalidValue");

        public static string NoLayersInTOC => GetResourceString("NoLayersInTOC");

        public static string QueryAttributesToolTip => GetResourceString("QueryAttributesToolTip");

        public static string QueryAttributesToolTipHeader => GetResourceString("QueryAttributesToolTipHeader");

        public static string QueryAttributesPrimarySourceTooltip => GetResourceString("QueryAttributesPrimarySourceTooltip");

        public static string CutbackTooltipMapLayerView => GetResourceString("CutbackTooltipMapLayerView");

        public static string ExecuteTooltipMapLayerView => GetResourceString("ExecuteTooltipMapLayerView");

        public static string LayerDisableText => GetResourceString("LayerDisableText");

        public static string TableDisableText => GetResourceString("TableDisableText");

        public static string DataSources => GetResourceString("DataSources");

        public static string InputLayersandTable => GetResourceString("InputLayersandTable");

        public static string NewQueryAttributesCheckTitle => GetResourceString("NewQueryAttributesCheckTitle");

        public static string NewInvalidEventRuleTitle => GetResourceString("NewInvalidEventRuleTitle");

        public static string Browse => GetResourceString("Browse");

        public static string InvalidEventFromMeasure => GetResourceString("InvalidEventFromMeasure");

        public static string InvalidEventMeasure => GetResourceString("InvalidEventMeasure");

        public static string InvalidEventInputPrimaryLayer => GetResourceString("InvalidEventInputPrimaryLayer");

        public static string InvalidEventInputSecondaryLayer => GetResourceString("InvalidEventInputSecondaryLayer");

        public static string InvalidEventLayerProperties => GetResourceString("InvalidEventLayerProperties");

        public static string InvalidEventRouteLayerProperties => GetResourceString("InvalidEventRouteLayerProperties");

        public static string InvalidEventToMeasure => GetResourceString("InvalidEventToMeasure");

        public static string MeasureTolerance => GetResourceString("MeasureTolerance");

        public static string InvalidEventFindGaps => GetResourceString("InvalidEventFindGaps");

        public static string InvalidEventFindInvalidMeasures => GetResourceString("InvalidEventFindInvalidMeasures");

        public static string InvalidEventFindOrphans => GetResourceString("InvalidEventFindOrphans");

        public static string InvalidEventFindOverlaps => GetResourceString("InvalidEventFindOverlaps");

        public static string InvalidEventRouteId => GetResourceString("InvalidEventRouteId");

        public static string EventRouteIDTooltip => GetResourceString("EventRouteIDTooltip");

        public static string EventRouteIDTooltipHeader => GetResourceString("EventRouteIDTooltipHeader");

        public static string FromMeasureTooltip => GetResourceString("FromMeasureTooltip");

        public static string FromMeasureTooltipHeader => GetResourceString("FromMeasureTooltipHeader");

        public static string InvalidEventSearchTooltip => GetResourceString("InvalidEventSearchTooltip");

        public static string InvalidEventSearchTooltipHeader => GetResourceString("InvalidEventSearchTooltipHeader");

        public static string InvalidEventSecondaryTooltip => GetResourceString("InvalidEventSecondaryTooltip");

        public static string InvalidEventSecondaryTooltipHeader => GetResourceString("InvalidEventSecondaryTooltipHeader");

        public static string MeasureToleranceTooltip => GetResourceString("MeasureToleranceTooltip");

        public static string MeasureToleranceTooltipHeader => GetResourceString("MeasureToleranceTooltipHeader");

        public static string RouteIDForRouteTooltip => GetResourceString("RouteIDForRouteTooltip");

        public static string RouteIDForRouteTooltipHeader => GetResourceString("RouteIDForRouteTooltipHeader");

        public static string ToMeasureTooltip => GetResourceString("ToMeasureTooltip");

        public static string ToMeasureTooltipHeader => GetResourceString("ToMeasureTooltipHeader");

        public static string InvalidEventFindGapsDisabledText => GetResourceString("InvalidEventFindGapsDisabledText");

        public static string InvalidEventFindOverlapDisabledText => GetResourceString("InvalidEventFindOverlapDisabledText");

        public static string InvalidEventPrimarySourceTooltipHeader => GetResourceString("InvalidEventPrimarySourceTooltipHeader");

        public static string InvalidMeaureToleranceTooltip => GetResourceString("InvalidMeaureToleranceTooltip");

        public static string InvalidEventMandatoryInvalidMeasureTooltip => GetResourceString("InvalidEventMandatoryInvalidMeasureTooltip");

        public static string InvalidEventFindOverlapsDisabledText => GetResourceString("InvalidEventFindOverlapsDisabledText");

        public static string SecondaryDatasetInvalidSelection => GetResourceString("SecondaryDatasetInvalidSelection");

        public static string SecondaryDatasetUnsupported => GetResourceString("SecondaryDatasetUnsupported");

        public static string AttributeRuleType => GetResourceString("AttributeRuleType");

        public static string RuleModesTitle => GetResourceString("RuleModesTitle");

        public static string RuleTypesToRunTitle => GetResourceString("RuleTypesToRunTitle");

        public static string RunRulesModeChangedFeatures => GetResourceString("RunRulesModeChangedFeatures");

        public static string RunRulesModeCurrentExtent => GetResourceString("RunRulesModeCurrentExtent");

        public static string RunRulesModeSelectedFeatures => GetResourceString("RunRulesModeSelectedFeatures");

        public static string RunRulesModeVisibleLayers => GetResourceString("RunRulesModeVisibleLayers");

        public static string RunRulesOptionsTitle => GetResourceString("RunRulesOptionsTitle");

        public static string SpatialRuleType => GetResourceString("SpatialRuleType");

        public static string RunRulesCommandToolTipDescription => GetResourceString("RunRulesCommandToolTipDescription");

        public static string RunRulesCommandToolTipHeader => GetResourceString("RunRulesCommandToolTipHeader");

        public static string NoActiveOrDefaultSession => GetResourceString("NoActiveOrDefaultSession");

        public static string NoMapOrRulesForActiveMap => GetResourceString("NoMapOrRulesForActiveMap");

        public static string RunRules_AttributeValidationToolTipDescription => GetResourceString("RunRules_AttributeValidationToolTipDescription");

        public static string RunRules_AttributeValidationToolTipHeader => GetResourceString("RunRules_AttributeValidationToolTipHeader");

        public static string RunRules_ChangedFeaturesToolTipDescription => GetResourceString("RunRules_ChangedFeaturesToolTipDescription");

        public static string RunRules_ChangedFeaturesToolTipHeader => GetResourceString("RunRules_ChangedFeaturesToolTipHeader");

        public static string RunRules_SpatialRelationshipToolTipDescription => GetResourceString("RunRules_SpatialRelationshipToolTipDescription");

        public static string RunRules_SpatialRelationshipToolTipHeader => GetResourceString("RunRules_SpatialRelationshipToolTipHeader");

        public static string RunRules_VisibleLayersToolTipDescription => GetResourceString("RunRules_VisibleLayersToolTipDescription");

        public static string RunRules_VisibleLayersToolTipHeader => GetResourceString("RunRules_VisibleLayersToolTipHeader");

        public static string InputPrimaryLayerLabel => GetResourceString("InputPrimaryLayerLabel");

        public static string InputPrimaryLayerLabelTooltip => GetResourceString("InputPrimaryLayerLabelTooltip");

        public static string InputSecondaryLayerLabel => GetResourceString("InputSecondaryLayerLabel");

        public static string FeatureOnFeatureMergeFeature => GetResourceString("FeatureOnFeatureMergeFeature");

        public static string FeatureOnFeatureNotCondition => GetResourceString("FeatureOnFeatureNotCondition");

        public static string FeatureOnFeatureNotConditionTooltip => GetResourceString("FeatureOnFeatureNotConditionTooltip");

        public static string FeatureOnFeatureNotConditionTooltipHeader => GetResourceString("FeatureOnFeatureNotConditionTooltipHeader");

        public static string SearchDistance => GetResourceString("SearchDistance");

        public static string SearchDistanceTooltip => GetResourceString("SearchDistanceTooltip");

        public static string SearchDistanceTooltipHeader => GetResourceString("SearchDistanceTooltipHeader");

        public static string SpatialRelationship => GetResourceString("SpatialRelationship");

        public static string SpatialRelationshipTooltip => GetResourceString("SpatialRelationshipTooltip");

        public static string SpatialRelationshipTooltipHeader => GetResourceString("SpatialRelationshipTooltipHeader");

        public static string NewFeatureRuleTitle => GetResourceString("NewFeatureRuleTitle");

        public static string FeatureOnFeaturePrimarySourceTooltip => GetResourceString("FeatureOnFeaturePrimarySourceTooltip");

        public static string FeatureOnFeatureSearchToleranceDisabledTooltip => GetResourceString("FeatureOnFeatureSearchToleranceDisabledTooltip");

        public static string FeatureOnFeatureSecondarySourceTooltip => GetResourceString("FeatureOnFeatureSecondarySourceTooltip");

        public static string FeatureOnFeatureSecondarySourceTooltipHeader => GetResourceString("FeatureOnFeatureSecondarySourceTooltipHeader");

        public static string SpatialRelationshipContains => GetResourceString("SpatialRelationshipContains");

        public static string SpatialRelationshipCrosses => GetResourceString("SpatialRelationshipCrosses");

        public static string SpatialRelationshipIntersects => GetResourceString("SpatialRelationshipIntersects");

        public static string SpatialRelationshipOverlaps => GetResourceString("SpatialRelationshipOverlaps");

        public static string SpatialRelationshipTouches => GetResourceString("SpatialRelationshipTouches");

        public static string SpatialRelationshipWithin => GetResourceString("SpatialRelationshipWithin");

        public static string UnitCentimeter => GetResourceString("UnitCentimeter");

        public static string UnitDecimalDegree => GetResourceString("UnitDecimalDegree");

        public static string UnitDecimeter => GetResourceString("UnitDecimeter");

        public static string UnitFeet => GetResourceString("UnitFeet");

        public static string UnitUSFeet => GetResourceString("UnitUSFeet");

        public static string UnitInches => GetResourceString("UnitInches");

        public static string UnitKilometer => GetResourceString("UnitKilometer");

        public static string UnitMeter => GetResourceString("UnitMeter");

        public static string UnitMile => GetResourceString("UnitMile");

        public static string UnitMillimeter => GetResourceString("UnitMillimeter");

        public static string UnitNauticalMile => GetResourceString("UnitNauticalMile");

        public static string UnitPoint => GetResourceString("UnitPoint");

        public static string UnitYard => GetResourceString("UnitYard");

        public static string UnitSqKilometer => GetResourceString("UnitSqKilometer");

        public static string UnitSqMeter => GetResourceString("UnitSqMeter");

        public static string UnitSqMile => GetResourceString("UnitSqMile");

        public static string UnitSqYard => GetResourceString("UnitSqYard");

        public static string UnitSqFeet => GetResourceString("UnitSqFeet");

        public static string UnitSqUSFeet => GetResourceString("UnitSqUSFeet");

        public static string UnitAcre => GetResourceString("UnitAcre");

        public static string UnitHectares => GetResourceString("UnitHectares");

        public static string EvaluateZLabel => GetResourceString("EvaluateZLabel");

        public static string EvaluateZTooltip => GetResourceString("EvaluateZTooltip");

        public static string EvaluateZTooltipHeader => GetResourceString("EvaluateZTooltipHeader");

        public static string FeatureonFeatureInvalidSearchDistanceTooltip => GetResourceString("FeatureonFeatureInvalidSearchDistanceTooltip");

        public static string FeatureonFeaturePCSGCSDisabledTooltip => GetResourceString("FeatureonFeaturePCSGCSDisabledTooltip");

        public static string RunRules_ChangedFeaturesDisabledText => GetResourceString("RunRules_ChangedFeaturesDisabledText");

        public static string DuplicateRuleMessage => GetResourceString("DuplicateRuleMessage");

        public static string RuleConfigMissingParam => GetResourceString("RuleConfigMissingParam");

        public static string DataSourceTitle => GetResourceString("DataSourceTitle");

        public static string LoadingValidationRules => GetResourceString("LoadingValidationRules");

        public static string RunAttributeRuleDisabledText => GetResourceString("RunAttributeRuleDisabledText");

        public static string RunSpatialRuleDisabledText => GetResourceString("RunSpatialRuleDisabledText");

        public static string NewDomainRuleTitle => GetResourceString("NewDomainRuleTitle");

        public static string DomainCheckTitle => GetResourceString("DomainCheckTitle");

        public static string NullValueCheck => GetResourceString("NullValueCheck");

        public static string SearchNullValues => GetResourceString("SearchNullValues");

        public static string SearchNullTooltipHeader => GetResourceString("SearchNullTooltipHeader");

        public static string DomainCheckNullToolTip => GetResourceString("DomainCheckNullToolTip");

        public static string NullCheckToolTipHeader => GetResourceString("NullCheckToolTipHeader");

        public static string DomainPrimarySourceTooltip => GetResourceString("DomainPrimarySourceTooltip");

        public static string DomainIgnoreAttributeTooltip => GetResourceString("DomainIgnoreAttributeTooltip");

        public static string DomainIgnoreAttributeErrorTooltip => GetResourceString("DomainIgnoreAttributeErrorTooltip");

        public static string IgnoreAttributeErrorTooltip => GetResourceString("IgnoreAttributeErrorTooltip");

        public static string LayerAndStandaloneTableSourceTooltipHeader => GetResourceString("LayerAndStandaloneTableSourceTooltipHeader");

        public static string DuplicateGeometryNewRuleTilte => GetResourceString("DuplicateGeometryNewRuleTilte");

        public static string NewDuplicateRuleTitle => GetResourceString("NewDuplicateRuleTitle");

        public static string DuplicateFeaturePrimarySourceTooltip => GetResourceString("DuplicateFeaturePrimarySourceTooltip");

        public static string AttributeComparisonLabel => GetResourceString("AttributeComparisonLabel");

        public static string DuplicateFeatureSecondaryTooltip => GetResourceString("DuplicateFeatureSecondaryTooltip");

        public static string DuplicateFeatureSecondaryTooltipHeader => GetResourceString("DuplicateFeatureSecondaryTooltipHeader");

        public static string NoCommonFields => GetResourceString("NoCommonFields");

        public static string DuplicateFeaturesCompareAttributesTooltip => GetResourceString("DuplicateFeaturesCompareAttributesTooltip");

        public static string DuplicateFeaturesCompareAttributesTooltipHeader => GetResourceString("DuplicateFeaturesCompareAttributesTooltipHeader");

        public static string SecondaryDatasetInvalidDatum => GetResourceString("SecondaryDatasetInvalidDatum");

        public static string ValidationResults => GetResourceString("ValidationResults");

        public static string NoRulesExecuted => GetResourceString("NoRulesExecuted");

        public static string ResultsHistoryGroup => GetResourceString("ResultsHistoryGroup");

        public static string ValidationHistory => GetResourceString("ValidationHistory");

        public static string CancelledStatus => GetResourceString("CancelledStatus");

        public static string CompletedStatus => GetResourceString("CompletedStatus");

        public static string CompletedWithResultsStatus => GetResourceString("CompletedWithResultsStatus");

        public static string CompletedWithResultsStatusFormat => GetResourceString("CompletedWithResultsStatusFormat");

        public static string CompletedWithWarningsStatus => GetResourceString("CompletedWithWarningsStatus");

        public static string InProgressStatus => GetResourceString("InProgressStatus");

        public static string QueuedStatus => GetResourceString("QueuedStatus");

        public static string CancellingStatus => GetResourceString("CancellingStatus");

        public static string CancelTooltip => GetResourceString("CancelTooltip");

        public static string EmptyValidationResultContent => GetResourceString("EmptyValidationResultContent");

        public static string TotalValidationResultsCountTitle => GetResourceString("TotalValidationResultsCountTitle");

        public static string InvalidRunRulesOption => GetResourceString("InvalidRunRulesOption");

        public static string CancelledStatusNoResultsTooltip => GetResourceString("CancelledStatusNoResultsTooltip");

        public static string CancelledStatusTooltip => GetResourceString("CancelledStatusTooltip");

        public static string NoActive2DMap => GetResourceString("NoActive2DMap");

        public static string DisableTooltipUncommonGeometry => GetResourceString("DisableTooltipUncommonGeometry");

        public static string FailedTooltip => GetResourceString("FailedTooltip");

        public static string ValidationError => GetResourceString("ValidationError");

        public static string ErrorAndWarnings => GetResourceString("ErrorAndWarnings");

        public static string ErrorsFound => GetResourceString("ErrorsFound");

        public static string ErrorsNotFound => GetResourceString("ErrorsNotFound");

        public static string ShowHistory => GetResourceString("ShowHistory");

        public static string ShowResults => GetResourceString("ShowResults");

        public static string ValidationCancelled => GetResourceString("ValidationCancelled");

        public static string ValidationComplete => GetResourceString("ValidationComplete");

        public static string ValidationFailed => GetResourceString("ValidationFailed");

        public static string ValidationHistoryScreenTipDescription => GetResourceString("ValidationHistoryScreenTipDescription");

        public static string Completed => GetResourceString("Completed");

        public static string ErrorResults => GetResourceString("ErrorResults");

        public static string Failed => GetResourceString("Failed");

        public static string ValidationInProgress => GetResourceString("ValidationInProgress");

        public static string ValidationPending => GetResourceString("ValidationPending");

        public static string InvalidGeometryCheckCaption => GetResourceString("InvalidGeometryCheckCaption");

        public static string InvalidGeometryCheckDesc => GetResourceString("InvalidGeometryCheckDesc");

        public static string InvalidGeometryCheckTitle => GetResourceString("InvalidGeometryCheckTitle");

        public static string NewInvalidGeometryRuleTitle => GetResourceString("NewInvalidGeometryRuleTitle");

        public static string InvalidGeometryPrimarySourceTooltip => GetResourceString("InvalidGeometryPrimarySourceTooltip");

        public static string NonLinearSegmentCheckCaption => GetResourceString("NonLinearSegmentCheckCaption");

        public static string NonLinearSegmentCheckDesc => GetResourceString("NonLinearSegmentCheckDesc");

        public static string NonLinearSegmentCheckTitle => GetResourceString("NonLinearSegmentCheckTitle");

        public static string NonLinearSegmentPrimarySourceTooltip => GetResourceString("NonLinearSegmentPrimarySourceTooltip");

        public static string NewSubtypeRuleTitle => GetResourceString("NewSubtypeRuleTitle");

        public static string SubtypeNullValueTooltip => GetResourceString("SubtypeNullValueTooltip");

        public static string FieldsToCompare => GetResourceString("FieldsToCompare");

        public static string FilterParameters => GetResourceString("FilterParameters");

        public static string LayerParameters => GetResourceString("LayerParameters");

        public static string EventOnEventCheckTitle => GetResourceString("EventOnEventCheckTitle");

        public static string OverlayEventLayersLabel => GetResourceString("OverlayEventLayersLabel");

        public static string OverlayQueryLabel => GetResourceString("OverlayQueryLabel");

        public static string WhereClause => GetResourceString("WhereClause");

        public static string InvertWhereClause => GetResourceString("InvertWhereClause");

        public static string EventFieldsToCompareToolTip => GetResourceString("EventFieldsToCompareToolTip");

        public static string InputRouteLayer => GetResourceString("InputRouteLayer");

        public static string LayerProperties => GetResourceString("LayerProperties");

        public static string RequiredOverlayEventLayers => GetResourceString("RequiredOverlayEventLayers");

        public static string RequiredSecondaryInputLayers => GetResourceString("RequiredSecondaryInputLayers");

        public static string WhereClauseToolTip => GetResourceString("WhereClauseToolTip");

        public static string RouteLayerProperties => GetResourceString("RouteLayerProperties");

        public static string RouteRouteIDTooltip => GetResourceString("RouteRouteIDTooltip");

        public static string RouteRouteIDTooltipHeader => GetResourceString("RouteRouteIDTooltipHeader");

        public static string OverlayQueryToolTip => GetResourceString("OverlayQueryToolTip");

        public static string OverlayQueryToolTipHeader => GetResourceString("OverlayQueryToolTipHeader");

        public static string RouteFieldsToCompareToolTip => GetResourceString("RouteFieldsToCompareToolTip");

        public static string EventOnEventInfoText => GetResourceString("EventOnEventInfoText");

        public static string EventOnEventSecondaryLayerInfoText => GetResourceString("EventOnEventSecondaryLayerInfoText");

        public static string EventOnEventSecondaryLayerInfoTextHeader => GetResourceString("EventOnEventSecondaryLayerInfoTextHeader");

        public static string EventOnEventSecondaryRouteLayerInfoText => GetResourceString("EventOnEventSecondaryRouteLayerInfoText");

        public static string EventOnEventSecondaryRouteLayerInfoTextHeader => GetResourceString("EventOnEventSecondaryRouteLayerInfoTextHeader");

        public static string InvertOverlayQueryToolTip => GetResourceString("InvertOverlayQueryToolTip");

        public static string AllFields => GetResourceString("AllFields");

        public static string FieldsToCompareWithColon => GetResourceString("FieldsToCompareWithColon");

        public static string FromMeasureWithColon => GetResourceString("FromMeasureWithColon");

        public static string LayerMissingRequiredParams => GetResourceString("LayerMissingRequiredParams");

        public static string RouteIdentifierWithColon => GetResourceString("RouteIdentifierWithColon");

        public static string SelectedFields => GetResourceString("SelectedFields");

        public static string ToMeasureWithColon => GetResourceString("ToMeasureWithColon");

        public static string WhereClauseWithColon => GetResourceString("WhereClauseWithColon");

        public static string FieldsToCompareLabel => GetResourceString("FieldsToCompareLabel");

        public static string EventOnEventCheckDesc => GetResourceString("EventOnEventCheckDesc");

        public static string ForwardIconTooltip => GetResourceString("ForwardIconTooltip");

        public static string AttributeRelationship => GetResourceString("AttributeRelationship");

        public static string AttributeRelationshipTooltip => GetResourceString("AttributeRelationshipTooltip");

        public static string AttributeRelationshipTooltipHeader => GetResourceString("AttributeRelationshipTooltipHeader");

        public static string ResultSeverityErrorInspectorTooltip => GetResourceString("ResultSeverityErrorInspectorTooltip");

        public static string ResultSeverityErrorInspectorTooltipHeader => GetResourceString("ResultSeverityErrorInspectorTooltipHeader");

        public static string FeatureOnFeatureDE9IMTextLabel => GetResourceString("FeatureOnFeatureDE9IMTextLabel");

        public static string FeatureOnFeatureDE9IMTextTooltip => GetResourceString("FeatureOnFeatureDE9IMTextTooltip");

        public static string FeatureOnFeatureDE9IMTextTooltipHeader => GetResourceString("FeatureOnFeatureDE9IMTextTooltipHeader");

        public static string FeatureOnFeatureDE9IMTextErrorMessage => GetResourceString("FeatureOnFeatureDE9IMTextErrorMessage");

        public static string FeatureOnFeatureAttributeRelationshipErrorMessage => GetResourceString("FeatureOnFeatureAttributeRelationshipErrorMessage");

        public static string FeatureOnFeatureEvaluateZLabel => GetResourceString("FeatureOnFeatureEvaluateZLabel");

        public static string FeatureOnFeatureEvaluateZTooltip => GetResourceString("FeatureOnFeatureEvaluateZTooltip");

        public static string FeatureOnFeatureEvaluateZTooltipHeader => GetResourceString("FeatureOnFeatureEvaluateZTooltipHeader");

        public static string FeatureOnFeatureEvaluateZNoRelationDisabledTooltip => GetResourceString("FeatureOnFeatureEvaluateZNoRelationDisabledTooltip");

        public static string FeatureOnFeatureEvaluateZHasZDisabledTooltip => GetResourceString("FeatureOnFeatureEvaluateZHasZDisabledTooltip");

        public static string FeatureOnFeatureEvaluateZHaveDifferentVCSDisabledTooltip => GetResourceString("FeatureOnFeatureEvaluateZHaveDifferentVCSDisabledTooltip");

        public static string FeatureOnFeatureEvaluateZNotSupportedDisabledTooltip => GetResourceString("FeatureOnFeatureEvaluateZNotSupportedDisabledTooltip");

        public static string FeatureOnFeatureSearchVerticalDistanceLabel => GetResourceString("FeatureOnFeatureSearchVerticalDistanceLabel");

        public static string FeatureOnFeatureSearchVerticalDistanceTooltip => GetResourceString("FeatureOnFeatureSearchVerticalDistanceTooltip");

        public static string FeatureOnFeatureSearchVerticalDistanceTooltipHeader => GetResourceString("FeatureOnFeatureSearchVerticalDistanceTooltipHeader");

        public static string SpatialRelationshipRelation => GetResourceString("SpatialRelationshipRelation");

        public static string Filter => GetResourceString("Filter");

        public static string FilterAttribute => GetResourceString("FilterAttribute");

        public static string AttributeFilterTooltip => GetResourceString("AttributeFilterTooltip");

        public static string AttributeFilterTooltipHeader => GetResourceString("AttributeFilterTooltipHeader");

        public static string Extent => GetResourceString("Extent");

        public static string VisibleExtent => GetResourceString("VisibleExtent");

        public static string FullExtent => GetResourceString("FullExtent");

        public static string Run => GetResourceString("Run");

        public static string RunRules_SummaryExecuting => GetResourceString("RunRules_SummaryExecuting");

        public static string RunRules_SummaryExecuted => GetResourceString("RunRules_SummaryExecuted");

        public static string Details => GetResourceString("Details");

        public static string Name => GetResourceString("Name");

        public static string NameTooltipHeader => GetResourceString("NameTooltipHeader");

        public static string NameTooltip => GetResourceString("NameTooltip");

        public static string Filtered_HighlighteCount => GetResourceString("Filtered_HighlighteCount");

        public static string Filtered_FilteredCount => GetResourceString("Filtered_FilteredCount");

        public static string Filtered_SelectedCount => GetResourceString("Filtered_SelectedCount");

        public static string ShowAll => GetResourceString("ShowAll");

        public static string AttributeComparisonQueryBuilderAlternateName => GetResourceString("AttributeComparisonQueryBuilderAlternateName");

        public static string FilterQueryBuilderAlternateName => GetResourceString("FilterQueryBuilderAlternateName");

        public static string FeatureToCompareQueryBuilderAlternateName => GetResourceString("FeatureToCompareQueryBuilderAlternateName");

        public static string SearchGoalQueryBuilderAlternateName => GetResourceString("SearchGoalQueryBuilderAlternateName");

        public static string InvalidFieldTypesError => GetResourceString("InvalidFieldTypesError");

        public static string DuplicateFeatureIgnoreAttributeTooltipHeader => GetResourceString("DuplicateFeatureIgnoreAttributeTooltipHeader");

        public static string ReviewerRuleIgnoreAttributeLabel => GetResourceString("ReviewerRuleIgnoreAttributeLabel");

        public static string DuplicateFeatureIgnoreAttributeTooltip => GetResourceString("DuplicateFeatureIgnoreAttributeTooltip");

        public static string DuplicateFeatureEvaluateZHasZDisabledTooltip => GetResourceString("DuplicateFeatureEvaluateZHasZDisabledTooltip");

        public static string DuplicateFeatureEvaluateZHaveDifferentVCSDisabledTooltip => GetResourceString("DuplicateFeatureEvaluateZHaveDifferentVCSDisabledTooltip");

        public static string IgnoreAttributeLabel => GetResourceString("IgnoreAttributeLabel");

        public static string IgnoreAttributeTooltipHeader => GetResourceString("IgnoreAttributeTooltipHeader");

        public static string SubtypeNullValue => GetResourceString("SubtypeNullValue");

        public static string SubtypeNullValueTooltipHeader => GetResourceString("SubtypeNullValueTooltipHeader");

        public static string SubtypePrimarySourceTooltip => GetResourceString("SubtypePrimarySourceTooltip");

        public static string TableToTableCheckCaption => GetResourceString("TableToTableCheckCaption");

        public static string TableToTableCheckDesc => GetResourceString("TableToTableCheckDesc");

        public static string TableToTableNotConditionTooltip => GetResourceString("TableToTableNotConditionTooltip");

        public static string TableToTableNotCondition => GetResourceString("TableToTableNotCondition");

        public static string TableToTableNotConditionTooltipHeader => GetResourceString("TableToTableNotConditionTooltipHeader");

        public static string TableToTablePrimarySourceTooltip => GetResourceString("TableToTablePrimarySourceTooltip");

        public static string TableToTableSecondarySourceTooltip => GetResourceString("TableToTableSecondarySourceTooltip");

        public static string TableToTableSecondarySourceTooltipHeader => GetResourceString("TableToTableSecondarySourceTooltipHeader");

        public static string TableToTableSecondaryFeatureQueryBuilderAlternateName => GetResourceString("TableToTableSecondaryFeatureQueryBuilderAlternateName");

        public static string TableToTableSecondaryLayerLabel => GetResourceString("TableToTableSecondaryLayerLabel");

        public static string TableToTableAttributeComparisonQueryBuilderAlternateName => GetResourceString("TableToTableAttributeComparisonQueryBuilderAlternateName");

        public static string TableToTableAttributeRelationship => GetResourceString("TableToTableAttributeRelationship");

        public static string TableToTableAttributeRelationshipTooltip => GetResourceString("TableToTableAttributeRelationshipTooltip");

        public static string TableToTableAttributeRelationshipTooltipHeader => GetResourceString("TableToTableAttributeRelationshipTooltipHeader");

        public static string FindPolygonsWithHolesCheckCaption => GetResourceString("FindPolygonsWithHolesCheckCaption");

        public static string FindPolygonsWithHolesCheckTitle => GetResourceString("FindPolygonsWithHolesCheckTitle");

        public static string FindPolygonsWithHolesCheckDesc => GetResourceString("FindPolygonsWithHolesCheckDesc");

        public static string FindPolygonsWithHolesPrimarySourceTooltip => GetResourceString("FindPolygonsWithHolesPrimarySourceTooltip");

        public static string MonotonicityPrimarySourceTooltip => GetResourceString("MonotonicityPrimarySourceTooltip");

        public static string Cutbacks_ErrMsg => GetResourceString("Cutbacks_ErrMsg");

        public static string DuplicateFeatureAttr_ErrMsg => GetResourceString("DuplicateFeatureAttr_ErrMsg");

        public static string DuplicateFeature_ErrMsg => GetResourceString("DuplicateFeature_ErrMsg");

        public static string QueryAttributes_ErrMsg => GetResourceString("QueryAttributes_ErrMsg");

        public static string FeatureOnFeatureAttributeComparison_ErrMsg => GetResourceString("FeatureOnFeatureAttributeComparison_ErrMsg");

        public static string FeatureOnFeature_ErrMsg => GetResourceString("FeatureOnFeature_ErrMsg");

        public static string FeatureOnFeaturePtIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePtIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePtIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePtIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePtIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtIntersectPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtIntersectLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureLineIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureLineIntersectPt_ErrMsg");

        public static string FeatureOnFeatureLineIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureLineIntersectLine_ErrMsg");

        public static string FeatureOnFeatureLineIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePolyIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePolyIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePolyIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePtEvlpIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePtEvlpIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtEvlpIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePtEvlpIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureLineEvlpIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpIntersectPt_ErrMsg");

        public static string FeatureOnFeatureLineEvlpIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineEvlpIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpIntersectLine_ErrMsg");

        public static string FeatureOnFeatureLineEvlpIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePtTouchLine_ErrMsg => GetResourceString("FeatureOnFeaturePtTouchLine_ErrMsg");

        public static string FeatureOnFeaturePtTouchPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtTouchPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtTouchLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtTouchLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtTouchPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtTouchPoly_ErrMsg");

        public static string FeatureOnFeatureLineTouchPt_ErrMsg => GetResourceString("FeatureOnFeatureLineTouchPt_ErrMsg");

        public static string FeatureOnFeatureLineTouchMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineTouchMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineTouchLine_ErrMsg => GetResourceString("FeatureOnFeatureLineTouchLine_ErrMsg");

        public static string FeatureOnFeatureLineTouchPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineTouchPoly_ErrMsg");

        public static string FeatureOnFeaturePolyTouchPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyTouchPt_ErrMsg");

        public static string FeatureOnFeaturePolyTouchMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyTouchMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyTouchLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyTouchLine_ErrMsg");

        public static string FeatureOnFeaturePolyTouchPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyTouchPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtOverlapMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtOverlapMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineOverlapLine_ErrMsg => GetResourceString("FeatureOnFeatureLineOverlapLine_ErrMsg");

        public static string FeatureOnFeaturePolyOverlapPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyOverlapPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtCrossLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtCrossLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtCrossPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtCrossPoly_ErrMsg");

        public static string FeatureOnFeatureLineCrossMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineCrossMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineCrossLine_ErrMsg => GetResourceString("FeatureOnFeatureLineCrossLine_ErrMsg");

        public static string FeatureOnFeatureLineCrossPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineCrossPoly_ErrMsg");

        public static string FeatureOnFeaturePolyCrossMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyCrossMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyCrossLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyCrossLine_ErrMsg");

        public static string FeatureOnFeaturePtWithinPt_ErrMsg => GetResourceString("FeatureOnFeaturePtWithinPt_ErrMsg");

        public static string FeatureOnFeaturePtWithinMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtWithinMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtWithinLine_ErrMsg => GetResourceString("FeatureOnFeaturePtWithinLine_ErrMsg");

        public static string FeatureOnFeaturePtWithinPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtWithinPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtWithinPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtWithinPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtWithinMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtWithinMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtWithinLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtWithinLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtWithinPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtWithinPoly_ErrMsg");

        public static string FeatureOnFeatureLineWithinLine_ErrMsg => GetResourceString("FeatureOnFeatureLineWithinLine_ErrMsg");

        public static string FeatureOnFeatureLineWithinpoly_ErrMsg => GetResourceString("FeatureOnFeatureLineWithinpoly_ErrMsg");

        public static string FeatureOnFeaturePolyWithinPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyWithinPoly_ErrMsg");

        public static string FeatureOnFeaturePtContainPt_ErrMsg => GetResourceString("FeatureOnFeaturePtContainPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtContainPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtContainPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtContainMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineContainPt_ErrMsg => GetResourceString("FeatureOnFeatureLineContainPt_ErrMsg");

        public static string FeatureOnFeatureLineContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineContainMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineContainLine_ErrMsg => GetResourceString("FeatureOnFeatureLineContainLine_ErrMsg");

        public static string FeatureOnFeaturePolyContainPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyContainPt_ErrMsg");

        public static string FeatureOnFeaturePolyContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyContainMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyContainLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyContainLine_ErrMsg");

        public static string FeatureOnFeaturePolyContainPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyContainPoly_ErrMsg");

        public static string FeatureOnFeaturePtNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePtNotIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePtNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePtNotIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePtNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotIntersectPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotIntersectLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureLineNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotIntersectPt_ErrMsg");

        public static string FeatureOnFeatureLineNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotIntersectLine_ErrMsg");

        public static string FeatureOnFeatureLineNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePolyNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePolyNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePtEvlpNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpNotIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePtEvlpNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtEvlpNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpNotIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePtEvlpNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtEvlpNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtEvlpNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeatureLineEvlpNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpNotIntersectPt_ErrMsg");

        public static string FeatureOnFeatureLineEvlpNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineEvlpNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpNotIntersectLine_ErrMsg");

        public static string FeatureOnFeatureLineEvlpNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineEvlpNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpNotIntersectPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectPt_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpNotIntersectMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpNotIntersectLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectLine_ErrMsg");

        public static string FeatureOnFeaturePolyEvlpNotIntersectPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectPoly_ErrMsg");

        public static string FeatureOnFeaturePtNotTouchLine_ErrMsg => GetResourceString("FeatureOnFeaturePtNotTouchLine_ErrMsg");

        public static string FeatureOnFeaturePtNotTouchPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtNotTouchPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotTouchLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotTouchLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotTouchPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotTouchPoly_ErrMsg");

        public static string FeatureOnFeatureLineNotTouchPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotTouchPt_ErrMsg");

        public static string FeatureOnFeatureLineNotTouchMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotTouchMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotTouchLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotTouchLine_ErrMsg");

        public static string FeatureOnFeatureLineNotTouchPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineNotTouchPoly_ErrMsg");

        public static string FeatureOnFeaturePolyNotTouchPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotTouchPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotTouchMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotTouchMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotTouchLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotTouchLine_ErrMsg");

        public static string FeatureOnFeaturePolyNotTouchPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotTouchPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotOverlapMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotOverlapMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotOverlapLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotOverlapLine_ErrMsg");

        public static string FeatureOnFeaturePolyNotOverlapPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotOverlapPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotCrossLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotCrossLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotCrossPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotCrossPoly_ErrMsg");

        public static string FeatureOnFeatureLineNotCrossMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotCrossMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotCrossLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotCrossLine_ErrMsg");

        public static string FeatureOnFeatureLineNotCrossPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineNotCrossPoly_ErrMsg");

        public static string FeatureOnFeaturePolyNotCrossMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotCrossMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotCrossLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotCrossLine_ErrMsg");

        public static string FeatureOnFeaturePtNotWithinPt_ErrMsg => GetResourceString("FeatureOnFeaturePtNotWithinPt_ErrMsg");

        public static string FeatureOnFeaturePtNotWithinMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtNotWithinMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtNotWithinLine_ErrMsg => GetResourceString("FeatureOnFeaturePtNotWithinLine_ErrMsg");

        public static string FeatureOnFeaturePtNotWithinPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtNotWithinPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotWithinPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotWithinPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotWithinMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotWithinMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotWithinLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotWithinLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotWithinPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotWithinPoly_ErrMsg");

        public static string FeatureOnFeatureLineNotWithinLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotWithinLine_ErrMsg");

        public static string FeatureOnFeatureLineNotWithinPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineNotWithinPoly_ErrMsg");

        public static string FeatureOnFeaturePolyNotWithinPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotWithinPoly_ErrMsg");

        public static string FeatureOnFeaturePtNotContainPt_ErrMsg => GetResourceString("FeatureOnFeaturePtNotContainPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotContainPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotContainPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtNotContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtNotContainMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotContainPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotContainPt_ErrMsg");

        public static string FeatureOnFeatureLineNotContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineNotContainMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineNotContainLine_ErrMsg => GetResourceString("FeatureOnFeatureLineNotContainLine_ErrMsg");

        public static string FeatureOnFeaturePolyNotContainPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotContainPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotContainMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotContainMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyNotContainLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotContainLine_ErrMsg");

        public static string FeatureOnFeaturePolyNotContainPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyNotContainPoly_ErrMsg");

        public static string FeatureOnFeaturePtRelatesPt_ErrMsg => GetResourceString("FeatureOnFeaturePtRelatesPt_ErrMsg");

        public static string FeatureOnFeaturePtRelatesMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePtRelatesMultiPt_ErrMsg");

        public static string FeatureOnFeaturePtRelatesLine_ErrMsg => GetResourceString("FeatureOnFeaturePtRelatesLine_ErrMsg");

        public static string FeatureOnFeaturePtRelatesPoly_ErrMsg => GetResourceString("FeatureOnFeaturePtRelatesPoly_ErrMsg");

        public static string FeatureOnFeatureMultiPtRelatesPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtRelatesPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtRelatesMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtRelatesMultiPt_ErrMsg");

        public static string FeatureOnFeatureMultiPtRelatesLine_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtRelatesLine_ErrMsg");

        public static string FeatureOnFeatureMultiPtRelatesPoly_ErrMsg => GetResourceString("FeatureOnFeatureMultiPtRelatesPoly_ErrMsg");

        public static string FeatureOnFeatureLineRelatesPt_ErrMsg => GetResourceString("FeatureOnFeatureLineRelatesPt_ErrMsg");

        public static string FeatureOnFeatureLineRelatesMultiPt_ErrMsg => GetResourceString("FeatureOnFeatureLineRelatesMultiPt_ErrMsg");

        public static string FeatureOnFeatureLineRelatesLine_ErrMsg => GetResourceString("FeatureOnFeatureLineRelatesLine_ErrMsg");

        public static string FeatureOnFeatureLineRelatesPoly_ErrMsg => GetResourceString("FeatureOnFeatureLineRelatesPoly_ErrMsg");

        public static string FeatureOnFeaturePolyRelatesPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyRelatesPt_ErrMsg");

        public static string FeatureOnFeaturePolyRelatesMultiPt_ErrMsg => GetResourceString("FeatureOnFeaturePolyRelatesMultiPt_ErrMsg");

        public static string FeatureOnFeaturePolyRelatesLine_ErrMsg => GetResourceString("FeatureOnFeaturePolyRelatesLine_ErrMsg");

        public static string FeatureOnFeaturePolyRelatesPoly_ErrMsg => GetResourceString("FeatureOnFeaturePolyRelatesPoly_ErrMsg");

        public static string InvalidEvents_ErrMsg => GetResourceString("InvalidEvents_ErrMsg");

        public static string Monotonicity_ErrMsg => GetResourceString("Monotonicity_ErrMsg");

        public static string InvalidGeometry_ErrMsg => GetResourceString("InvalidGeometry_ErrMsg");

        public static string EventOnEvent_ErrMsg => GetResourceString("EventOnEvent_ErrMsg");

        public static string DuplicateVertex_ErrMsg => GetResourceString("DuplicateVertex_ErrMsg");

        public static string RegularExpression_ErrMsg => GetResourceString("RegularExpression_ErrMsg");

        public static string TableToTable_ErrMsg => GetResourceString("TableToTable_ErrMsg");

        public static string UniqueID_ErrMsg => GetResourceString("UniqueID_ErrMsg");

        public static string EvaluatePartCount_ErrMsg => GetResourceString("EvaluatePartCount_ErrMsg");

        public static string EvaluatePolygonPerimeterArea_ErrMsg => GetResourceString("EvaluatePolygonPerimeterArea_ErrMsg");

        public static string EPPA_PartsAreaEqual_ErrMsg => GetResourceString("EPPA_PartsAreaEqual_ErrMsg");

        public static string EPPA_PartsAreaInRange_ErrMsg => GetResourceString("EPPA_PartsAreaInRange_ErrMsg");

        public static string EPPA_PartsAreaInRangeEq_ErrMsg => GetResourceString("EPPA_PartsAreaInRangeEq_ErrMsg");

        public static string EPPA_PartsAreaNotEqual_ErrMsg => GetResourceString("EPPA_PartsAreaNotEqual_ErrMsg");

        public static string EPPA_PartsAreaOutRange_ErrMsg => GetResourceString("EPPA_PartsAreaOutRange_ErrMsg");

        public static string EPPA_PartsAreaOutRangeEq_ErrMsg => GetResourceString("EPPA_PartsAreaOutRangeEq_ErrMsg");

        public static string EPPA_PartsAreaOverEqMax_ErrMsg => GetResourceString("EPPA_PartsAreaOverEqMax_ErrMsg");

        public static string EPPA_PartsAreaOverMax_ErrMsg => GetResourceString("EPPA_PartsAreaOverMax_ErrMsg");

        public static string EPPA_PartsAreaUnderEqMin_ErrMsg => GetResourceString("EPPA_PartsAreaUnderEqMin_ErrMsg");

        public static string EPPA_PartsAreaUnderMin_ErrMsg => GetResourceString("EPPA_PartsAreaUnderMin_ErrMsg");

        public static string EPPA_PolygonAreaEqual_ErrMsg => GetResourceString("EPPA_PolygonAreaEqual_ErrMsg");

        public static string EPPA_PolygonAreaInRange_ErrMsg => GetResourceString("EPPA_PolygonAreaInRange_ErrMsg");

        public static string EPPA_PolygonAreaInRangeEq_ErrMsg => GetResourceString("EPPA_PolygonAreaInRangeEq_ErrMsg");

        public static string EPPA_PolygonAreaNotEqual_ErrMsg => GetResourceString("EPPA_PolygonAreaNotEqual_ErrMsg");

        public static string EPPA_PolygonAreaOutRange_ErrMsg => GetResourceString("EPPA_PolygonAreaOutRange_ErrMsg");

        public static string EPPA_PolygonAreaOutRangeEq_ErrMsg => GetResourceString("EPPA_PolygonAreaOutRangeEq_ErrMsg");

        public static string EPPA_PolygonAreaOverEqMax_ErrMsg => GetResourceString("EPPA_PolygonAreaOverEqMax_ErrMsg");

        public static string EPPA_PolygonAreaOverMax_ErrMsg => GetResourceString("EPPA_PolygonAreaOverMax_ErrMsg");

        public static string EPPA_PolygonAreaUnderEqMin_ErrMsg => GetResourceString("EPPA_PolygonAreaUnderEqMin_ErrMsg");

        public static string EPPA_PolygonAreaUnderMin_ErrMsg => GetResourceString("EPPA_PolygonAreaUnderMin_ErrMsg");

        public static string EPPA_PartsPerimeterEqual_ErrMsg => GetResourceString("EPPA_PartsPerimeterEqual_ErrMsg");

        public static string EPPA_PartsPerimeterInRange_ErrMsg => GetResourceString("EPPA_PartsPerimeterInRange_ErrMsg");

        public static string EPPA_PartsPerimeterInRangeEq_ErrMsg => GetResourceString("EPPA_PartsPerimeterInRangeEq_ErrMsg");

        public static string EPPA_PartsPerimeterNotEqual_ErrMsg => GetResourceString("EPPA_PartsPerimeterNotEqual_ErrMsg");

        public static string EPPA_PartsPerimeterOutRange_ErrMsg => GetResourceString("EPPA_PartsPerimeterOutRange_ErrMsg");

        public static string EPPA_PartsPerimeterOutRangeEq_ErrMsg => GetResourceString("EPPA_PartsPerimeterOutRangeEq_ErrMsg");

        public static string EPPA_PartsPerimeterOverEqMax_ErrMsg => GetResourceString("EPPA_PartsPerimeterOverEqMax_ErrMsg");

        public static string EPPA_PartsPerimeterOverMax_ErrMsg => GetResourceString("EPPA_PartsPerimeterOverMax_ErrMsg");

        public static string EPPA_PartsPerimeterUnderEqMin_ErrMsg => GetResourceString("EPPA_PartsPerimeterUnderEqMin_ErrMsg");

        public static string EPPA_PartsPerimeterUnderMin_ErrMsg => GetResourceString("EPPA_PartsPerimeterUnderMin_ErrMsg");

        public static string EPPA_PolygonPerimeterEqual_ErrMsg => GetResourceString("EPPA_PolygonPerimeterEqual_ErrMsg");

        public static string EPPA_PolygonPerimeterInRange_ErrMsg => GetResourceString("EPPA_PolygonPerimeterInRange_ErrMsg");

        public static string EPPA_PolygonPerimeterInRangeEq_ErrMsg => GetResourceString("EPPA_PolygonPerimeterInRangeEq_ErrMsg");

        public static string EPPA_PolygonPerimeterNotEqual_ErrMsg => GetResourceString("EPPA_PolygonPerimeterNotEqual_ErrMsg");

        public static string EPPA_PolygonPerimeterOutRange_ErrMsg => GetResourceString("EPPA_PolygonPerimeterOutRange_ErrMsg");

        public static string EPPA_PolygonPerimeterOutRangeEq_ErrMsg => GetResourceString("EPPA_PolygonPerimeterOutRangeEq_ErrMsg");

        public static string EPPA_PolygonPerimeterOverEqMax_ErrMsg => GetResourceString("EPPA_PolygonPerimeterOverEqMax_ErrMsg");

        public static string EPPA_PolygonPerimeterOverMax_ErrMsg => GetResourceString("EPPA_PolygonPerimeterOverMax_ErrMsg");

        public static string EPPA_PolygonPerimeterUnderEqMin_ErrMsg => GetResourceString("EPPA_PolygonPerimeterUnderEqMin_ErrMsg");

        public static string EPPA_PolygonPerimeterUnderMin_ErrMsg => GetResourceString("EPPA_PolygonPerimeterUnderMin_ErrMsg");

        public static string EPPA_SegmentsPerimeterEqual_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterEqual_ErrMsg");

        public static string EPPA_SegmentsPerimeterInRange_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterInRange_ErrMsg");

        public static string EPPA_SegmentsPerimeterInRangeEq_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterInRangeEq_ErrMsg");

        public static string EPPA_SegmentsPerimeterNotEqual_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterNotEqual_ErrMsg");

        public static string EPPA_SegmentsPerimeterOutRange_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterOutRange_ErrMsg");

        public static string EPPA_SegmentsPerimeterOutRangeEq_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterOutRangeEq_ErrMsg");

        public static string EPPA_SegmentsPerimeterOverEqMax_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterOverEqMax_ErrMsg");

        public static string EPPA_SegmentsPerimeterOverMax_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterOverMax_ErrMsg");

        public static string EPPA_SegmentsPerimeterUnderEqMin_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterUnderEqMin_ErrMsg");

        public static string EPPA_SegmentsPerimeterUnderMin_ErrMsg => GetResourceString("EPPA_SegmentsPerimeterUnderMin_ErrMsg");

        public static string EvaluateVertexCount_ErrMsg => GetResourceString("EvaluateVertexCount_ErrMsg");

        public static string EvaluatePolylineLength_ErrMsg => GetResourceString("EvaluatePolylineLength_ErrMsg");

        public static string EPL_LineEqual_ErrMsg => GetResourceString("EPL_LineEqual_ErrMsg");

        public static string EPL_LineInRangeEq_ErrMsg => GetResourceString("EPL_LineInRangeEq_ErrMsg");

        public static string EPL_LineNotEqual_ErrMsg => GetResourceString("EPL_LineNotEqual_ErrMsg");

        public static string EPL_LinenRange_ErrMsg => GetResourceString("EPL_LinenRange_ErrMsg");

        public static string EPL_LineOutRange_ErrMsg => GetResourceString("EPL_LineOutRange_ErrMsg");

        public static string EPL_LineOutRangeEq_ErrMsg => GetResourceString("EPL_LineOutRangeEq_ErrMsg");

        public static string EPL_LineOverEqMax_ErrMsg => GetResourceString("EPL_LineOverEqMax_ErrMsg");

        public static string EPL_LineOverMax_ErrMsg => GetResourceString("EPL_LineOverMax_ErrMsg");

        public static string EPL_LineUnderEqMin_ErrMsg => GetResourceString("EPL_LineUnderEqMin_ErrMsg");

        public static string EPL_LineUnderMin_ErrMsg => GetResourceString("EPL_LineUnderMin_ErrMsg");

        public static string EPL_PartsEqual_ErrMsg => GetResourceString("EPL_PartsEqual_ErrMsg");

        public static string EPL_PartsInRange_ErrMsg => GetResourceString("EPL_PartsInRange_ErrMsg");

        public static string EPL_PartsInRangeEq_ErrMsg => GetResourceString("EPL_PartsInRangeEq_ErrMsg");

        public static string EPL_PartsNotEqual_ErrMsg => GetResourceString("EPL_PartsNotEqual_ErrMsg");

        public static string EPL_PartsOutRange_ErrMsg => GetResourceString("EPL_PartsOutRange_ErrMsg");

        public static string EPL_PartsOutRangeEq_ErrMsg => GetResourceString("EPL_PartsOutRangeEq_ErrMsg");

        public static string EPL_PartsOverEqMax_ErrMsg => GetResourceString("EPL_PartsOverEqMax_ErrMsg");

        public static string EPL_PartsOverMax_ErrMsg => GetResourceString("EPL_PartsOverMax_ErrMsg");

        public static string EPL_PartsUnderEqMin_ErrMsg => GetResourceString("EPL_PartsUnderEqMin_ErrMsg");

        public static string EPL_PartsUnderMin_ErrMsg => GetResourceString("EPL_PartsUnderMin_ErrMsg");

        public static string EPL_SegmentsEqual_ErrMsg => GetResourceString("EPL_SegmentsEqual_ErrMsg");

        public static string EPL_SegmentsInRange_ErrMsg => GetResourceString("EPL_SegmentsInRange_ErrMsg");

        public static string EPL_SegmentsInRangeEq_ErrMsg => GetResourceString("EPL_SegmentsInRangeEq_ErrMsg");

        public static string EPL_SegmentsNotEqual_ErrMsg => GetResourceString("EPL_SegmentsNotEqual_ErrMsg");

        public static string EPL_SegmentsOutRange_ErrMsg => GetResourceString("EPL_SegmentsOutRange_ErrMsg");

        public static string EPL_SegmentsOutRangeEq_ErrMsg => GetResourceString("EPL_SegmentsOutRangeEq_ErrMsg");

        public static string EPL_SegmentsOverEqMax_ErrMsg => GetResourceString("EPL_SegmentsOverEqMax_ErrMsg");

        public static string EPL_SegmentsOverMax_ErrMsg => GetResourceString("EPL_SegmentsOverMax_ErrMsg");

        public static string EPL_SegmentsUnderEqMin_ErrMsg => GetResourceString("EPL_SegmentsUnderEqMin_ErrMsg");

        public static string EPL_SegmentsUnderMin_ErrMsg => GetResourceString("EPL_SegmentsUnderMin_ErrMsg");

        public static string PolylineOrPathClosesOnSelfClosed_ErrMsg => GetResourceString("PolylineOrPathClosesOnSelfClosed_ErrMsg");

        public static string PolylineOrPathClosesOnSelfUnclosed_ErrMsg => GetResourceString("PolylineOrPathClosesOnSelfUnclosed_ErrMsg");

        public static string PolylineOrPathClosesOnSelf_ErrMsg => GetResourceString("PolylineOrPathClosesOnSelf_ErrMsg");

        public static string NonLinearSegmentPoly_ErrMsg => GetResourceString("NonLinearSegmentPoly_ErrMsg");

        public static string NonLinearSegmentLine_ErrMsg => GetResourceString("NonLinearSegmentLine_ErrMsg");

        public static string UnnecessaryPolygonBoundaries_ErrMsg => GetResourceString("UnnecessaryPolygonBoundaries_ErrMsg");

        public static string UnnecessaryNodes_ErrMsg => GetResourceString("UnnecessaryNodes_ErrMsg");

        public static string Domain_ErrMsg => GetResourceString("Domain_ErrMsg");

        public static string Subtype_ErrMsg => GetResourceString("Subtype_ErrMsg");

        public static string EvaluateZValues_ErrMsg => GetResourceString("EvaluateZValues_ErrMsg");

        public static string UnclosedPolygon_ErrMsg => GetResourceString("UnclosedPolygon_ErrMsg");

        public static string PolygonSliver_ErrMsg => GetResourceString("PolygonSliver_ErrMsg");

        public static string PolygonOverlapIsSliver_ErrMsg => GetResourceString("PolygonOverlapIsSliver_ErrMsg");

        public static string FindDangles_ErrMsg => GetResourceString("FindDangles_ErrMsg");

        public static string PolygonGapIsSliver_ErrMsg => GetResourceString("PolygonGapIsSliver_ErrMsg");

        public static string EvaluateIntersectionCount_ErrMsg => GetResourceString("EvaluateIntersectionCount_ErrMsg");

        public static string EIC_LT_ErrMsg => GetResourceString("EIC_LT_ErrMsg");

        public static string EIC_LTE_ErrMsg => GetResourceString("EIC_LTE_ErrMsg");

        public static string EIC_GT_ErrMsg => GetResourceString("EIC_GT_ErrMsg");

        public static string EIC_GTE_ErrMsg => GetResourceString("EIC_GTE_ErrMsg");

        public static string EIC_EQ_ErrMsg => GetResourceString("EIC_EQ_ErrMsg");

        public static string EIC_NEQ_ErrMsg => GetResourceString("EIC_NEQ_ErrMsg");

        public static string EIC_BI_ErrMsg => GetResourceString("EIC_BI_ErrMsg");

        public static string EIC_BE_ErrMsg => GetResourceString("EIC_BE_ErrMsg");

        public static string EIC_NBI_ErrMsg => GetResourceString("EIC_NBI_ErrMsg");

        public static string EIC_NBE_ErrMsg => GetResourceString("EIC_NBE_ErrMsg");

        public static string FindOrphans_ErrMsg => GetResourceString("FindOrphans_ErrMsg");

        public static string AdjacentVertexElevationChange_ErrMsg => GetResourceString("AdjacentVertexElevationChange_ErrMsg");

        public static string Relationship_ErrMsg => GetResourceString("Relationship_ErrMsg");

        public static string FindOrphanEvents_ErrMsg => GetResourceString("FindOrphanEvents_ErrMsg");

        public static string FindEventGaps_ErrMsg => GetResourceString("FindEventGaps_ErrMsg");

        public static string FindEventOverlaps_ErrMsg => GetResourceString("FindEventOverlaps_ErrMsg");

        public static string FindInvalidEventMeasures_ErrMsg => GetResourceString("FindInvalidEventMeasures_ErrMsg");

        public static string DifferentZIntersectionCrosses_ErrMsg => GetResourceString("DifferentZIntersectionCrosses_ErrMsg");

        public static string DifferentZIntersectionTouches_ErrMsg => GetResourceString("DifferentZIntersectionTouches_ErrMsg");

        public static string FindPolygonWithHoles_ErrMsg => GetResourceString("FindPolygonWithHoles_ErrMsg");

        public static string DefaultGeodatabaseIsNotSupported => GetResourceString("DefaultGeodatabaseIsNotSupported");

        public static string PolygonGapIsSliverCheckCaption => GetResourceString("PolygonGapIsSliverCheckCaption");

        public static string PolygonGapIsSliverCheckDesc => GetResourceString("PolygonGapIsSliverCheckDesc");

        public static string PolygonGapIsSliverPrimarySourceTooltip => GetResourceString("PolygonGapIsSliverPrimarySourceTooltip");

        public static string PolygonGapIsSliverSecondarySourceTooltip => GetResourceString("PolygonGapIsSliverSecondarySourceTooltip");

        public static string PolygonGapIsSliverSecondarySourceTooltipHeader => GetResourceString("PolygonGapIsSliverSecondarySourceTooltipHeader");

        public static string PolygonOverlapIsSliverCheckCaption => GetResourceString("PolygonOverlapIsSliverCheckCaption");

        public static string PolygonOverlapIsSliverCheckDesc => GetResourceString("PolygonOverlapIsSliverCheckDesc");

        public static string MaximumArea => GetResourceString("MaximumArea");

        public static string MaximumAreaTooltip => GetResourceString("MaximumAreaTooltip");

        public static string MaximumAreaTooltipHeader => GetResourceString("MaximumAreaTooltipHeader");

        public static string ThinnessRatio => GetResourceString("ThinnessRatio");

        public static string ThinnessRatioTooltip => GetResourceString("ThinnessRatioTooltip");

        public static string ThinnessRatioTooltipHeader => GetResourceString("ThinnessRatioTooltipHeader");

        public static string RegularExpressionCheckCaption => GetResourceString("RegularExpressionCheckCaption");

        public static string RegularExpressionPrimarySourceTooltip => GetResourceString("RegularExpressionPrimarySourceTooltip");

        public static string RegularExpressionCheckDesc => GetResourceString("RegularExpressionCheckDesc");

        public static string RegularExpressionFieldExpressionsValidate => GetResourceString("RegularExpressionFieldExpressionsValidate");

        public static string RegularExpressionGenericErrorMessage => GetResourceString("RegularExpressionGenericErrorMessage");

        public static string RegularExpressionGridColumnExpression => GetResourceString("RegularExpressionGridColumnExpression");

        public static string RegularExpressionGridColumnTextFields => GetResourceString("RegularExpressionGridColumnTextFields");

        public static string RegularExpressionSearchGoal => GetResourceString("RegularExpressionSearchGoal");

        public static string RegularExpressionSearchGoalTooltipHeader => GetResourceString("RegularExpressionSearchGoalTooltipHeader");

        public static string RegularExpressionSearchGoalTooltip => GetResourceString("RegularExpressionSearchGoalTooltip");

        public static string EvaluateCheckParametersView_Upper => GetResourceString("EvaluateCheckParametersView_Upper");

        public static string EvaluateCheckParametersView_Lower => GetResourceString("EvaluateCheckParametersView_Lower");

        public static string EvaluateCheckParametersView_UpperErrorTooltip => GetResourceString("EvaluateCheckParametersView_UpperErrorTooltip");

        public static string EvaluateCheckParametersView_ZeroErrorTooltip => GetResourceString("EvaluateCheckParametersView_ZeroErrorTooltip");

        public static string EvaluateCheckParametersView_Operator_Between_Excluding => GetResourceString("EvaluateCheckParametersView_Operator_Between_Excluding");

        public static string EvaluateCheckParametersView_Operator_Between_Including => GetResourceString("EvaluateCheckParametersView_Operator_Between_Including");

        public static string EvaluateCheckParametersView_Operator_Equal => GetResourceString("EvaluateCheckParametersView_Operator_Equal");

        public static string EvaluateCheckParametersView_Operator_GT => GetResourceString("EvaluateCheckParametersView_Operator_GT");

        public static string EvaluateCheckParametersView_Operator_GTE => GetResourceString("EvaluateCheckParametersView_Operator_GTE");

        public static string EvaluateCheckParametersView_Operator_LT => GetResourceString("EvaluateCheckParametersView_Operator_LT");

        public static string EvaluateCheckParametersView_Operator_LTE => GetResourceString("EvaluateCheckParametersView_Operator_LTE");

        public static string EvaluateCheckParametersView_Operator_NotBetween_Excluding => GetResourceString("EvaluateCheckParametersView_Operator_NotBetween_Excluding");

        public static string EvaluateCheckParametersView_Operator_NotBetween_Including => GetResourceString("EvaluateCheckParametersView_Operator_NotBetween_Including");

        public static string EvaluateCheckParametersView_Operator_NotEqual => GetResourceString("EvaluateCheckParametersView_Operator_NotEqual");

        public static string DuplicateVertexCheckCaption => GetResourceString("DuplicateVertexCheckCaption");

        public static string DuplicateVertexCheckDesc => GetResourceString("DuplicateVertexCheckDesc");

        public static string DuplicateVertexPrimarySourceTooltip => GetResourceString("DuplicateVertexPrimarySourceTooltip");

        public static string ToleranceCaption => GetResourceString("ToleranceCaption");

        public static string ToleranceTooltipHeader => GetResourceString("ToleranceTooltipHeader");

        public static string DuplicateVertexToleranceTooltipDesc => GetResourceString("DuplicateVertexToleranceTooltipDesc");

        public static string DuplicateVertexToleranceWatermark => GetResourceString("DuplicateVertexToleranceWatermark");

        public static string EvaluateVertexCountCheckDesc => GetResourceString("EvaluateVertexCountCheckDesc");

        public static string EvaluateVertexCountCheckCaption => GetResourceString("EvaluateVertexCountCheckCaption");

        public static string EvaluateVertexCountPrimarySourceTooltip => GetResourceString("EvaluateVertexCountPrimarySourceTooltip");

        public static string EvaluateVertexCountCheckNumberOfVerticesCaption => GetResourceString("EvaluateVertexCountCheckNumberOfVerticesCaption");

        public static string EvaluateVertexCountCheckNumberOfVerticesTooltip => GetResourceString("EvaluateVertexCountCheckNumberOfVerticesTooltip");

        public static string EvaluateVertexCountCheckNumberOfVerticesTooltipHeader => GetResourceString("EvaluateVertexCountCheckNumberOfVerticesTooltipHeader");

        public static string VertexCountEqual => GetResourceString("VertexCountEqual");

        public static string VertexCountInRange => GetResourceString("VertexCountInRange");

        public static string VertexCountInRangeEq => GetResourceString("VertexCountInRangeEq");

        public static string VertexCountNotEqual => GetResourceString("VertexCountNotEqual");

        public static string VertexCountOutRange => GetResourceString("VertexCountOutRange");

        public static string VertexCountOutRangeEq => GetResourceString("VertexCountOutRangeEq");

        public static string VertexCountOverEqMax => GetResourceString("VertexCountOverEqMax");

        public static string VertexCountOverMax => GetResourceString("VertexCountOverMax");

        public static string VertexCountUnderEqMin => GetResourceString("VertexCountUnderEqMin");

        public static string VertexCountUnderMin => GetResourceString("VertexCountUnderMin");

        public static string EvaluatePartCountCheckDesc => GetResourceString("EvaluatePartCountCheckDesc");

        public static string EvaluatePartCountCheckCaption => GetResourceString("EvaluatePartCountCheckCaption");

        public static string EvaluatePartCountPrimarySourceTooltip => GetResourceString("EvaluatePartCountPrimarySourceTooltip");

        public static string EvaluatePartCountCheckNumberOfPartsCaption => GetResourceString("EvaluatePartCountCheckNumberOfPartsCaption");

        public static string EvaluatePartCountCheckNumberOfPartsTooltip => GetResourceString("EvaluatePartCountCheckNumberOfPartsTooltip");

        public static string EvaluatePartCountCheckNumberOfPartsTooltipHeader => GetResourceString("EvaluatePartCountCheckNumberOfPartsTooltipHeader");

        public static string PartCountEqual => GetResourceString("PartCountEqual");

        public static string PartCountInRange => GetResourceString("PartCountInRange");

        public static string PartCountInRangeEq => GetResourceString("PartCountInRangeEq");

        public static string PartCountNotEqual => GetResourceString("PartCountNotEqual");

        public static string PartCountOutRange => GetResourceString("PartCountOutRange");

        public static string PartCountOutRangeEq => GetResourceString("PartCountOutRangeEq");

        public static string PartCountOverEqMax => GetResourceString("PartCountOverEqMax");

        public static string PartCountOverMax => GetResourceString("PartCountOverMax");

        public static string PartCountUnderEqMin => GetResourceString("PartCountUnderEqMin");

        public static string PartCountUnderMin => GetResourceString("PartCountUnderMin");

        public static string EPPA_TooltipMapLayerView => GetResourceString("EPPA_TooltipMapLayerView");

        public static string EPPA_CheckCaption => GetResourceString("EPPA_CheckCaption");

        public static string EPPA_CheckDesc => GetResourceString("EPPA_CheckDesc");

        public static string EPPA_EvaluateTooltipDesc => GetResourceString("EPPA_EvaluateTooltipDesc");

        public static string EPPA_TypeTooltipDesc => GetResourceString("EPPA_TypeTooltipDesc");

        public static string EPPA_SearchGoalTooltipDesc => GetResourceString("EPPA_SearchGoalTooltipDesc");

        public static string PolygonGapIsSliverAreaMissingValue => GetResourceString("PolygonGapIsSliverAreaMissingValue");

        public static string PolylineOrPathClosesOnSelfCheckCaption => GetResourceString("PolylineOrPathClosesOnSelfCheckCaption");

        public static string PolylineOrPathClosesOnSelfCheckDesc => GetResourceString("PolylineOrPathClosesOnSelfCheckDesc");

        public static string PolylineOrPathClosesOnSelfPrimarySourceTooltip => GetResourceString("PolylineOrPathClosesOnSelfPrimarySourceTooltip");

        public static string PolylineOrPathClosesOnSelfSearchGoalTooltip => GetResourceString("PolylineOrPathClosesOnSelfSearchGoalTooltip");

        public static string PolylineOrPathClosesOnSelfClosed => GetResourceString("PolylineOrPathClosesOnSelfClosed");

        public static string PolylineOrPathClosesOnSelfUnclosed => GetResourceString("PolylineOrPathClosesOnSelfUnclosed");

        public static string EPL_PrimarySourceTooltip => GetResourceString("EPL_PrimarySourceTooltip");

        public static string EPL_CheckCaption => GetResourceString("EPL_CheckCaption");

        public static string EPL_CheckDesc => GetResourceString("EPL_CheckDesc");

        public static string EPL_GeometryTypeTooltip => GetResourceString("EPL_GeometryTypeTooltip");

        public static string LengthCaption => GetResourceString("LengthCaption");

        public static string LengthTooltipHeader => GetResourceString("LengthTooltipHeader");

        public static string EPL_LengthTooltip => GetResourceString("EPL_LengthTooltip");

        public static string UnnecessaryNodesCheckCaption => GetResourceString("UnnecessaryNodesCheckCaption");

        public static string UnnecessaryNodesCheckDesc => GetResourceString("UnnecessaryNodesCheckDesc");

        public static string UnnecessaryNodesPrimarySourceTooltip => GetResourceString("UnnecessaryNodesPrimarySourceTooltip");

        public static string UnnecessaryNodesIgnoreAttributeTooltip => GetResourceString("UnnecessaryNodesIgnoreAttributeTooltip");

        public static string PolygonSliverCheckCaption => GetResourceString("PolygonSliverCheckCaption");

        public static string PolygonSliverCheckDesc => GetResourceString("PolygonSliverCheckDesc");

        public static string EIC_CheckCaption => GetResourceString("EIC_CheckCaption");

        public static string EIC_CheckDesc => GetResourceString("EIC_CheckDesc");

        public static string EIC_PrimarySourceTooltip => GetResourceString("EIC_PrimarySourceTooltip");

        public static string EIC_SecondarySourceTooltip => GetResourceString("EIC_SecondarySourceTooltip");

        public static string EIC_NumberOfIntersections => GetResourceString("EIC_NumberOfIntersections");

        public static string EIC_NumberOfIntersectionsTooltipHeader => GetResourceString("EIC_NumberOfIntersectionsTooltipHeader");

        public static string EIC_NumberOfIntersectionsTooltipDesc => GetResourceString("EIC_NumberOfIntersectionsTooltipDesc");

        public static string AdjacentVertexElevationChangeCheckDesc => GetResourceString("AdjacentVertexElevationChangeCheckDesc");

        public static string AdjacentVertexElevationChangePrimarySourceTooltip => GetResourceString("AdjacentVertexElevationChangePrimarySourceTooltip");

        public static string AdjacentVertexElevationChangeCheckCaption => GetResourceString("AdjacentVertexElevationChangeCheckCaption");

        public static string AdjacentVertexElevationChangeTolerance => GetResourceString("AdjacentVertexElevationChangeTolerance");

        public static string AdjacentVertexElevationChangeToleranceControlMessage => GetResourceString("AdjacentVertexElevationChangeToleranceControlMessage");

        public static string AdjacentVertexElevationChangeToleranceTooltip => GetResourceString("AdjacentVertexElevationChangeToleranceTooltip");

        public static string AdjacentVertexElevationChangeToleranceTooltipHeader => GetResourceString("AdjacentVertexElevationChangeToleranceTooltipHeader");

        public static string UnnecessaryPolygonBoundariesCheckCaption => GetResourceString("UnnecessaryPolygonBoundariesCheckCaption");

        public static string UnnecessaryPolygonBoundariesCheckDesc => GetResourceString("UnnecessaryPolygonBoundariesCheckDesc");

        public static string UnnecessaryPolygonBoundariesIgnoreAttributeTooltip => GetResourceString("UnnecessaryPolygonBoundariesIgnoreAttributeTooltip");

        public static string UnnecessaryPolygonBoundariesIgnoreAttributeTooltipHeader => GetResourceString("UnnecessaryPolygonBoundariesIgnoreAttributeTooltipHeader");

        public static string UnnecessaryPolygonBoundariesPrimarySourceTooltip => GetResourceString("UnnecessaryPolygonBoundariesPrimarySourceTooltip");

        public static string MonotonicityRuleErrMDecreasing => GetResourceString("MonotonicityRuleErrMDecreasing");

        public static string MonotonicityRuleErrMEqual => GetResourceString("MonotonicityRuleErrMEqual");

        public static string MonotonicityRuleErrMIncreasing => GetResourceString("MonotonicityRuleErrMIncreasing");

        public static string MonotonicityRuleErrMNonMonotonic => GetResourceString("MonotonicityRuleErrMNonMonotonic");

        public static string MonotonicityRuleErrMNonMonotonicAndDecreasing => GetResourceString("MonotonicityRuleErrMNonMonotonicAndDecreasing");

        public static string MonotonicityRuleErrMNonMonotonicAndEqual => GetResourceString("MonotonicityRuleErrMNonMonotonicAndEqual");

        public static string MonotonicityRuleErrMNonMonotonicAndIncreasing => GetResourceString("MonotonicityRuleErrMNonMonotonicAndIncreasing");

        public static string MonotonicityRuleErrZDecreasing => GetResourceString("MonotonicityRuleErrZDecreasing");

        public static string MonotonicityRuleErrZEqual => GetResourceString("MonotonicityRuleErrZEqual");

        public static string MonotonicityRuleErrZIncreasing => GetResourceString("MonotonicityRuleErrZIncreasing");

        public static string MonotonicityRuleErrZNonMonotonic => GetResourceString("MonotonicityRuleErrZNonMonotonic");

        public static string MonotonicityRuleErrZNonMonotonicAndDecreasing => GetResourceString("MonotonicityRuleErrZNonMonotonicAndDecreasing");

        public static string MonotonicityRuleErrZNonMonotonicAndEqual => GetResourceString("MonotonicityRuleErrZNonMonotonicAndEqual");

        public static string MonotonicityRuleErrZNonMonotonicAndIncreasing => GetResourceString("MonotonicityRuleErrZNonMonotonicAndIncreasing");

        public static string NonMonotonicFeatureError => GetResourceString("NonMonotonicFeatureError");

        public static string MonotonicityIgnoreDuplicateMeasuresBetweenParts => GetResourceString("MonotonicityIgnoreDuplicateMeasuresBetweenParts");

        public static string UnclosedPolygonCheckCaption => GetResourceString("UnclosedPolygonCheckCaption");

        public static string UnclosedPolygonCheckDesc => GetResourceString("UnclosedPolygonCheckDesc");

        public static string UnclosedPolygonPrimarySourceTooltip => GetResourceString("UnclosedPolygonPrimarySourceTooltip");

        public static string EvaluateZValuesCheckCaption => GetResourceString("EvaluateZValuesCheckCaption");

        public static string EvaluateZValuesCheckDesc => GetResourceString("EvaluateZValuesCheckDesc");

        public static string EvaluateZValuesCheckLT_ErrMsg => GetResourceString("EvaluateZValuesCheckLT_ErrMsg");

        public static string EvaluateZValuesCheckLTE_ErrMsg => GetResourceString("EvaluateZValuesCheckLTE_ErrMsg");

        public static string EvaluateZValuesCheckGT_ErrMsg => GetResourceString("EvaluateZValuesCheckGT_ErrMsg");

        public static string EvaluateZValuesCheckGTE_ErrMsg => GetResourceString("EvaluateZValuesCheckGTE_ErrMsg");

        public static string EvaluateZValuesRuleEqual_ErrMsg => GetResourceString("EvaluateZValuesRuleEqual_ErrMsg");

        public static string EvaluateZValuesCheckNotEqual_ErrMsg => GetResourceString("EvaluateZValuesCheckNotEqual_ErrMsg");

        public static string EvaluateZValuesCheckInBetweenIncludeBounds_ErrMsg => GetResourceString("EvaluateZValuesCheckInBetweenIncludeBounds_ErrMsg");

        public static string EvaluateZValuesCheckInBetweenExcludeBounds_ErrMsg => GetResourceString("EvaluateZValuesCheckInBetweenExcludeBounds_ErrMsg");

        public static string EvaluateZValuesCheckNotBetweenIncludeBounds_ErrMsg => GetResourceString("EvaluateZValuesCheckNotBetweenIncludeBounds_ErrMsg");

        public static string EvaluateZValuesCheckNotBetweenExcludeBounds_ErrMsg => GetResourceString("EvaluateZValuesCheckNotBetweenExcludeBounds_ErrMsg");

        public static string EvaluateZValuesCheckCaptionEvaluate => GetResourceString("EvaluateZValuesCheckCaptionEvaluate");

        public static string EvaluateZValuesCheckTooltipEvaluate => GetResourceString("EvaluateZValuesCheckTooltipEvaluate");

        public static string EvaluateZValuesCheckDescEvaluate => GetResourceString("EvaluateZValuesCheckDescEvaluate");

        public static string EvaluateZValuesPrimarySourceTooltip => GetResourceString("EvaluateZValuesPrimarySourceTooltip");

        public static string FindDisconnectedPolylinesCheckCaption => GetResourceString("FindDisconnectedPolylinesCheckCaption");

        public static string FindDisconnectedPolylinesCheckDesc => GetResourceString("FindDisconnectedPolylinesCheckDesc");

        public static string FindDisconnectedPolylinesPrimarySourceTooltip => GetResourceString("FindDisconnectedPolylinesPrimarySourceTooltip");

        public static string FindDisconnectedPolylinesAdditionalFeaturesCompareHeader => GetResourceString("FindDisconnectedPolylinesAdditionalFeaturesCompareHeader");

        public static string FindDisconnectedPolylinesAdditionalFeaturesCompareTooltip => GetResourceString("FindDisconnectedPolylinesAdditionalFeaturesCompareTooltip");

        public static string FindDisconnectedPolylinesAdditionalFeaturesCompareTooltipDesc => GetResourceString("FindDisconnectedPolylinesAdditionalFeaturesCompareTooltipDesc");

        public static string DifferentZIntersectionCheckCaption => GetResourceString("DifferentZIntersectionCheckCaption");

        public static string DifferentZIntersectionCheckDesc => GetResourceString("DifferentZIntersectionCheckDesc");

        public static string DifferentZIntersectionPrimarySourceTooltip => GetResourceString("DifferentZIntersectionPrimarySourceTooltip");

        public static string DifferentZIntersectionSecondarySourceTooltip => GetResourceString("DifferentZIntersectionSecondarySourceTooltip");

        public static string DifferentZIntersectionSecondarySourceTooltipHeader => GetResourceString("DifferentZIntersectionSecondarySourceTooltipHeader");

        public static string DifferentZIntersectionValueRangeCaption => GetResourceString("DifferentZIntersectionValueRangeCaption");

        public static string DifferentZIntersectionValueRangeTooltip => GetResourceString("DifferentZIntersectionValueRangeTooltip");

        public static string DifferentZIntersectionValueRangeTooltipHeader => GetResourceString("DifferentZIntersectionValueRangeTooltipHeader");

        public static string DifferentZIntersectionRelationCaption => GetResourceString("DifferentZIntersectionRelationCaption");

        public static string DifferentZIntersectionRelationTooltip => GetResourceString("DifferentZIntersectionRelationTooltip");

        public static string DifferentZIntersectionRelationTooltipHeader => GetResourceString("DifferentZIntersectionRelationTooltipHeader");

        public static string RelationshipCheckPrimarySourceTooltip => GetResourceString("RelationshipCheckPrimarySourceTooltip");

        public static string RelationshipCheckRelationshipHeader => GetResourceString("RelationshipCheckRelationshipHeader");

        public static string RelationshipCheckRelationshipTooltip => GetResourceString("RelationshipCheckRelationshipTooltip");

        public static string RelationshipCheckRelationshipTooltipDesc => GetResourceString("RelationshipCheckRelationshipTooltipDesc");

        public static string RelationshipCheckSearchGoalTooltipDesc => GetResourceString("RelationshipCheckSearchGoalTooltipDesc");

        public static string RelationshipCheckOrigin => GetResourceString("RelationshipCheckOrigin");

        public static string RelationshipCheckDestination => GetResourceString("RelationshipCheckDestination");

        public static string RelationshipCheckCardinality => GetResourceString("RelationshipCheckCardinality");

        public static string RelationshipCheckRules => GetResourceString("RelationshipCheckRules");

        public static string RelationshipCheckCheckCaption => GetResourceString("RelationshipCheckCheckCaption");

        public static string RelationshipCheckCheckDesc => GetResourceString("RelationshipCheckCheckDesc");

        public static string RoutePropertiesLabel => GetResourceString("RoutePropertiesLabel");

        public static string EventPropertiesLabel => GetResourceString("EventPropertiesLabel");

        public static string EventFromRouteIdCaption => GetResourceString("EventFromRouteIdCaption");

        public static string EventFromRouteIdTooltipHeader => GetResourceString("EventFromRouteIdTooltipHeader");

        public static string EventToRouteIdCaption => GetResourceString("EventToRouteIdCaption");

        public static string EventToRouteIdTooltipHeader => GetResourceString("EventToRouteIdTooltipHeader");

        public static string RouteIdTooltipDesc => GetResourceString("RouteIdTooltipDesc");

        public static string RouteIdLineTooltipDesc => GetResourceString("RouteIdLineTooltipDesc");

        public static string RouteFromDateCaption => GetResourceString("RouteFromDateCaption");

        public static string EventFromDateCaption => GetResourceString("EventFromDateCaption");

        public static string EventFromDateTooltipHeader => GetResourceString("EventFromDateTooltipHeader");

        public static string RouteFromDateTooltipDesc => GetResourceString("RouteFromDateTooltipDesc");

        public static string RouteToDateCaption => GetResourceString("RouteToDateCaption");

        public static string EventToDateCaption => GetResourceString("EventToDateCaption");

        public static string EventToDateTooltipHeader => GetResourceString("EventToDateTooltipHeader");

        public static string RouteToDateTooltipDesc => GetResourceString("RouteToDateTooltipDesc");

        public static string EventSourceCaption => GetResourceString("EventSourceCaption");

        public static string EventSourceTooltipHeader => GetResourceString("EventSourceTooltipHeader");

        public static string EventFromMeasureTooltipDesc => GetResourceString("EventFromMeasureTooltipDesc");

        public static string EventToMeasureTooltipDesc => GetResourceString("EventToMeasureTooltipDesc");

        public static string MeasureToleranceTooltipDesc => GetResourceString("MeasureToleranceTooltipDesc");

        public static string FindEventGapsCheckCaption => GetResourceString("FindEventGapsCheckCaption");

        public static string FindEventGapsCheckDesc => GetResourceString("FindEventGapsCheckDesc");

        public static string FindEventGapsPrimarySourceTooltip => GetResourceString("FindEventGapsPrimarySourceTooltip");

        public static string FindEventGapsEventSourceTooltipDesc => GetResourceString("FindEventGapsEventSourceTooltipDesc");

        public static string AttributeEventFilterTooltip => GetResourceString("AttributeEventFilterTooltip");

        public static string FindEventOverlapsCheckCaption => GetResourceString("FindEventOverlapsCheckCaption");

        public static string FindEventOverlapsCheckDesc => GetResourceString("FindEventOverlapsCheckDesc");

        public static string FindEventOverlapsPrimarySourceTooltip => GetResourceString("FindEventOverlapsPrimarySourceTooltip");

        public static string RouteRouteIdTooltipDesc => GetResourceString("RouteRouteIdTooltipDesc");

        public static string RouteFromDateTooltipHeader => GetResourceString("RouteFromDateTooltipHeader");

        public static string RouteToDateTooltipHeader => GetResourceString("RouteToDateTooltipHeader");

        public static string InputRouteCaption => GetResourceString("InputRouteCaption");

        public static string InputRouteTooltipHeader => GetResourceString("InputRouteTooltipHeader");

        public static string InputRouteTooltipDesc => GetResourceString("InputRouteTooltipDesc");

        public static string FindInvalidEventMeasuresCheckCaption => GetResourceString("FindInvalidEventMeasuresCheckCaption");

        public static string FindInvalidEventMeasuresCheckDesc => GetResourceString("FindInvalidEventMeasuresCheckDesc");

        public static string FindInvalidEventPrimarySourceTooltip => GetResourceString("FindInvalidEventPrimarySourceTooltip");

        public static string FindEventOrphanCheckCaption => GetResourceString("FindEventOrphanCheckCaption");

        public static string FindEventOrphanCheckDesc => GetResourceString("FindEventOrphanCheckDesc");

        public static string FindEventOrphanPrimarySourceTooltip => GetResourceString("FindEventOrphanPrimarySourceTooltip");

        public static string UniqueFieldValueCheckCaption => GetResourceString("UniqueFieldValueCheckCaption");

        public static string UniqueFieldValueCheckDesc => GetResourceString("UniqueFieldValueCheckDesc");

        public static string UniqueFieldValuePrimarySourceTooltip => GetResourceString("UniqueFieldValuePrimarySourceTooltip");

        public static string UniqueFieldValueAttributesToCompareCaption => GetResourceString("UniqueFieldValueAttributesToCompareCaption");

        public static string UniqueFieldValueAttributesToCompareTooltip => GetResourceString("UniqueFieldValueAttributesToCompareTooltip");

        public static string UniqueFieldValueAttributesToCompareDesc => GetResourceString("UniqueFieldValueAttributesToCompareDesc");

        public static string UniqueFieldValueAttributesToCompareErrorMessage => GetResourceString("UniqueFieldValueAttributesToCompareErrorMessage");

        public static string RuleCategoryAdvanced => GetResourceString("RuleCategoryAdvanced");

        public static string RuleCategoryAttribute => GetResourceString("RuleCategoryAttribute");

        public static string RuleCategoryEvent => GetResourceString("RuleCategoryEvent");

        public static string RuleCategoryFeatureIntegrity => GetResourceString("RuleCategoryFeatureIntegrity");

        public static string RuleCategoryPolyline => GetResourceString("RuleCategoryPolyline");

        public static string RuleCategoryPolygon => GetResourceString("RuleCategoryPolygon");

        public static string RuleCategorySpatialRelationship => GetResourceString("RuleCategorySpatialRelationship");

        public static string RuleCategoryZValue => GetResourceString("RuleCategoryZValue");

        public static string RuleCategoryUndefined => GetResourceString("RuleCategoryUndefined");

        public static string ValencyCheckCaption => GetResourceString("ValencyCheckCaption");

        public static string ValencyCheckDesc => GetResourceString("ValencyCheckDesc");

        public static string ValencyPrimarySourceTooltip => GetResourceString("ValencyPrimarySourceTooltip");

        public static string ValencyLineLineRuleErrorMessage => GetResourceString("ValencyLineLineRuleErrorMessage");

        public static string ValencyMissingPointRuleErrorMessage => GetResourceString("ValencyMissingPointRuleErrorMessage");

        public static string ValencyPointLineRuleErrorMessage => GetResourceString("ValencyPointLineRuleErrorMessage");

        public static string ValencySearchGoalCaption => GetResourceString("ValencySearchGoalCaption");

        public static string ValencySearchGoalTooltipDesc => GetResourceString("ValencySearchGoalTooltipDesc");

        public static string ValencySearchGoalTooltipHeader => GetResourceString("ValencySearchGoalTooltipHeader");

        public static string ValencySecondarySourceTooltip => GetResourceString("ValencySecondarySourceTooltip");

        public static string ValencySecondarySourceTooltipHeader => GetResourceString("ValencySecondarySourceTooltipHeader");

        public static string ValencyDirectionAreNotSame => GetResourceString("ValencyDirectionAreNotSame");

        public static string ValencyDirectionAreSame => GetResourceString("ValencyDirectionAreSame");

        public static string ValencyDirectionIn => GetResourceString("ValencyDirectionIn");

        public static string ValencyDirectionOut => GetResourceString("ValencyDirectionOut");

        public static string ValencySearchMissingPoint => GetResourceString("ValencySearchMissingPoint");

        public static string ValencySearchMissingPointTooltip => GetResourceString("ValencySearchMissingPointTooltip");

        public static string ValencySearchMissingPointTooltipHeader => GetResourceString("ValencySearchMissingPointTooltipHeader");

        public static string ValencyAttributeRelationshipTooltipDesc => GetResourceString("ValencyAttributeRelationshipTooltipDesc");

        public static string ValencyUseDigitizedDirection => GetResourceString("ValencyUseDigitizedDirection");

        public static string ValencyUseDigitizedDirectionTooltipDesc => GetResourceString("ValencyUseDigitizedDirectionTooltipDesc");

        public static string ValencyUseDigitizedDirectionTooltipHeader => GetResourceString("ValencyUseDigitizedDirectionTooltipHeader");

        public static string ValencyAttributeComparisonRules => GetResourceString("ValencyAttributeComparisonRules");

        public static string ValencyAttributeComparisonRulesTooltipDesc => GetResourceString("ValencyAttributeComparisonRulesTooltipDesc");

        public static string ValencyAttributeComparisonRulesTooltipHeader => GetResourceString("ValencyAttributeComparisonRulesTooltipHeader");

        public static string ValencyDirectionInLabel => GetResourceString("ValencyDirectionInLabel");

        public static string ValencyDirectionOutLabel => GetResourceString("ValencyDirectionOutLabel");

        public static string ValencyAddNewComparisonRule => GetResourceString("ValencyAddNewComparisonRule");

        public static string ValencyComparisonRuleComparisonLabel => GetResourceString("ValencyComparisonRuleComparisonLabel");

        public static string ValencyComparisonRuleFieldLabel => GetResourceString("ValencyComparisonRuleFieldLabel");

        public static string ValencyComparisonRuleSpecify => GetResourceString("ValencyComparisonRuleSpecify");

        public static string ValencyDirectionSpecify => GetResourceString("ValencyDirectionSpecify");

        public static string ValencyNoComparisonDefinedRule => GetResourceString("ValencyNoComparisonDefinedRule");

        public static string ValencyComparisonRuleAreNotSame => GetResourceString("ValencyComparisonRuleAreNotSame");

        public static string ValencyComparisonRuleAreSame => GetResourceString("ValencyComparisonRuleAreSame");

        public static string ValencySumSpecifyValuesMustEqualSearchGoalValErrorText => GetResourceString("ValencySumSpecifyValuesMustEqualSearchGoalValErrorText");

        public static string AttributeFilterHasError => GetResourceString("AttributeFilterHasError");

        public static string AttributeFilterHasInvalidField => GetResourceString("AttributeFilterHasInvalidField");

        public static string AttributeFilterNotApplied => GetResourceString("AttributeFilterNotApplied");

        public static string CommonErrMsg => GetResourceString("CommonErrMsg");

        public static string ExportAttributeRules => GetResourceString("ExportAttributeRules");

        public static string ExportAttributeRulesTooltip => GetResourceString("ExportAttributeRulesTooltip");

        public static string ExportingProgressorTitle => GetResourceString("ExportingProgressorTitle");

        public static string ExportCompleteNotificationTitle => GetResourceString("ExportCompleteNotificationTitle");

        public static string ExportFailedNotificationTitle => GetResourceString("ExportFailedNotificationTitle");

        public static string ExportSelectedChecksToCsvFailedNotificationMessage => GetResourceString("ExportSelectedChecksToCsvFailedNotificationMessage");

        public static string ExportSelectedChecksToCsvCompleteNotificationMessage_0Checks_1Files => GetResourceString("ExportSelectedChecksToCsvCompleteNotificationMessage_0Checks_1Files");

        public static string CannotCreateOutputMessage => GetResourceString("CannotCreateOutputMessage");

        public static string CompositeAddNewValidationCheck => GetResourceString("CompositeAddNewValidationCheck");

        public static string CompositeCheckCaption => GetResourceString("CompositeCheckCaption");

        public static string CompositeCheckDesc => GetResourceString("CompositeCheckDesc");

        public static string CompositeCheckError => GetResourceString("CompositeCheckError");

        public static string CompositeCheckType => GetResourceString("CompositeCheckType");

        public static string CompositeCreateSearchGoal => GetResourceString("CompositeCreateSearchGoal");

        public static string CompositePrimarySourceTooltip => GetResourceString("CompositePrimarySourceTooltip");

        public static string CompositeSearchGoalTooltipDesc => GetResourceString("CompositeSearchGoalTooltipDesc");

        public static string CompositeBackToCommonSettings => GetResourceString("CompositeBackToCommonSettings");

        public static string CompositeCheckSettingsCaption => GetResourceString("CompositeCheckSettingsCaption");

        public static string CompositeRuleErrorMessage => GetResourceString("CompositeRuleErrorMessage");

        public static string AcresText => GetResourceString("AcresText");

        public static string DomainTooltipMapLayerView => GetResourceString("DomainTooltipMapLayerView");

        public static string DuplicateReferenceLinearMeasure_ErrMsg => GetResourceString("DuplicateReferenceLinearMeasure_ErrMsg");

        public static string DuplicateRoutes_ErrMsg => GetResourceString("DuplicateRoutes_ErrMsg");

        public static string EngineeringLine_ErrMsg => GetResourceString("EngineeringLine_ErrMsg");

        public static string EngineeringPoint_ErrMsg => GetResourceString("EngineeringPoint_ErrMsg");

        public static string EngineeringPolygon_ErrMsg => GetResourceString("EngineeringPolygon_ErrMsg");

        public static string Error_ErrMsg => GetResourceString("Error_ErrMsg");

        public static string FeatureOffset_ErrMsg => GetResourceString("FeatureOffset_ErrMsg");

        public static string FeetText => GetResourceString("FeetText");

        public static string FieldIntersectsGridCell_ErrMsg => GetResourceString("FieldIntersectsGridCell_ErrMsg");

        public static string FindDuplicateStrings_ErrMsg => GetResourceString("FindDuplicateStrings_ErrMsg");

        public static string HectaresText => GetResourceString("HectaresText");

        public static string Identical_ErrMsg => GetResourceString("Identical_ErrMsg");

        public static string KilometersText => GetResourceString("KilometersText");

        public static string LayerSourceInvalidGeometryTooltip => GetResourceString("LayerSourceInvalidGeometryTooltip");

        public static string MetersText => GetResourceString("MetersText");

        public static string MilesText => GetResourceString("MilesText");

        public static string Missing_Related_Polygon_ErrMsg => GetResourceString("Missing_Related_Polygon_ErrMsg");

        public static string NullRouteMeasure_ErrMsg => GetResourceString("NullRouteMeasure_ErrMsg");

        public static string Overlaps_ErrMsg => GetResourceString("Overlaps_ErrMsg");

        public static string PolygonGap_ErrMsg => GetResourceString("PolygonGap_ErrMsg");

        public static string RecordsWithNoGeometryMatches_ErrMsg => GetResourceString("RecordsWithNoGeometryMatches_ErrMsg");

        public static string SelfInterectingPolygon_ErrMsg => GetResourceString("SelfInterectingPolygon_ErrMsg");

        public static string SelfIntersect_ErrMsg => GetResourceString("SelfIntersect_ErrMsg");

        public static string SelfOverlap_ErrMsg => GetResourceString("SelfOverlap_ErrMsg");

        public static string SquareFeetText => GetResourceString("SquareFeetText");

        public static string SquareKilometersText => GetResourceString("SquareKilometersText");

        public static string SquareMetersText => GetResourceString("SquareMetersText");

        public static string SquareMilesText => GetResourceString("SquareMilesText");

        public static string SquareUSFeetText => GetResourceString("SquareUSFeetText");

        public static string SquareYardsText => GetResourceString("SquareYardsText");

        public static string SubtypeTooltipMapLayerView => GetResourceString("SubtypeTooltipMapLayerView");

        public static string USFeetText => GetResourceString("USFeetText");

        public static string YardsText => GetResourceString("YardsText");
    }
}
