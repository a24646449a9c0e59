namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    using System;


    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to initialize Time Window.
        /// </summary>
        public static string Ffp_InitializeTimeWindowCaption {
            get {
                return ResourceManager.GetString("Ffp_InitializeTimeWindowCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieving the time extent for the map resulted in an exception..
        /// </summary>
        public static string Ffp_InitializeTimeWindowMessage {
            get {
                return ResourceManager.GetString("Ffp_InitializeTimeWindowMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instance.
        /// </summary>
        public static string Ffp_InstanceCaption {
            get {
                return ResourceManager.GetString("Ffp_InstanceCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value does not exist or is not known..
        /// </summary>
        public static string Ffp_InstanceNotValidMessage {
            get {
                return ResourceManager.GetString("Ffp_InstanceNotValidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Least Cost.
        /// </summary>
        public static string Ffp_LeastCostPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_LeastCostPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traverse all paths and only retain the least cost paths..
        /// </summary>
        public static string Ffp_LeastCostPathModeDescription {
            get {
                return ResourceManager.GetString("Ffp_LeastCostPathModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while determining the link chart and the investigation..
        /// </summary>
        public static string Ffp_LinkChartActivationErrorMessage {
            get {
                return ResourceManager.GetString("Ffp_LinkChartActivationErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory waypoint.
        /// </summary>
        public static string Ffp_MandatoryWaypointCaption {
            get {
                return ResourceManager.GetString("Ffp_MandatoryWaypointCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory waypoint conditions are used to include paths that must traverse through a set of specified entities..
        /// </summary>
        public static string Ffp_MandatoryWaypointFilterSectionDescription {
            get {
                return ResourceManager.GetString("Ffp_MandatoryWaypointFilterSectionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populating mandatory waypoints for entity types is not supported..
        /// </summary>
        public static string Ffp_MandatoryWaypointForEntityTypesNotImplementedMessage {
            get {
                return ResourceManager.GetString("Ffp_MandatoryWaypointForEntityTypesNotImplementedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populating mandatory waypoints for relationships is not supported..
        /// </summary>
        public static string Ffp_MandatoryWaypointForRelationshipsNotImplementedMessage {
            get {
                return ResourceManager.GetString("Ffp_MandatoryWaypointForRelationshipsNotImplementedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populating mandatory waypoints for entity and relationship types is not supported..
        /// </summary>
        public static string Ffp_MandatoryWaypointForTypesNotImplementedMessage {
            get {
                return ResourceManager.GetString("Ffp_MandatoryWaypointForTypesNotImplementedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max %.
        /// </summary>
        public static string Ffp_MaxCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum number of paths.
        /// </summary>
        public static string Ffp_MaxCountPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxCountPathsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of paths to which the results of the algorithm should be limited..
        /// </summary>
        public static string Ffp_MaxCountPathsTooltip {
            get {
                return ResourceManager.GetString("Ffp_MaxCountPathsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Gap.
        /// </summary>
        public static string Ffp_MaxGapCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxGapCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string Ffp_MaximumCaption {
            get {
                return ResourceManager.GetString("Ffp_MaximumCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A maximum result for mandatory waypoints and origin and destination entities was reached..
        /// </summary>
        public static string Ffp_MaxMandatoryWaypointsCountReachedErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_MaxMandatoryWaypointsCountReachedErrorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Overlap.
        /// </summary>
        public static string Ffp_MaxOverlapCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxOverlapCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum path length %.
        /// </summary>
        public static string Ffp_MaxPathLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxPathLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is recommended to limit the number of hops for path length calculations to a value less than {0} to improve performance..
        /// </summary>
        public static string Ffp_MaxPathLengthWarningMessage {
            get {
                return ResourceManager.GetString("Ffp_MaxPathLengthWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max results.
        /// </summary>
        public static string Ffp_MaxResultsCaption {
            get {
                return ResourceManager.GetString("Ffp_MaxResultsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min %.
        /// </summary>
        public static string Ffp_MinCaption {
            get {
                return ResourceManager.GetString("Ffp_MinCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimization Path Cost.
        /// </summary>
        public static string Ffp_MinimizationPathCostCaption {
            get {
                return ResourceManager.GetString("Ffp_MinimizationPathCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimization Path Length.
        /// </summary>
        public static string Ffp_MinimizationPathLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_MinimizationPathLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Ffp_MinimizeCriteriaCaption {
            get {
                return ResourceManager.GetString("Ffp_MinimizeCriteriaCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string Ffp_MinimumCaption {
            get {
                return ResourceManager.GetString("Ffp_MinimumCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Path Length.
        /// </summary>
        public static string Ffp_MinPathLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_MinPathLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to min.
        /// </summary>
        public static string Ffp_MinutesCaption {
            get {
                return ResourceManager.GetString("Ffp_MinutesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The instance of {0} does not contain a value for the property used by the path filter as {2}. Use the &apos;{1}&apos; property test instead..
        /// </summary>
        public static string Ffp_MissingPropertyValueMessage {
            get {
                return ResourceManager.GetString("Ffp_MissingPropertyValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple mandatory waypoints found for one group of mandatory waypoints. Such groups will retrieve paths where all entities must be traversed in order..
        /// </summary>
        public static string Ffp_MultipleMandatoryWaypointsWarningMessage {
            get {
                return ResourceManager.GetString("Ffp_MultipleMandatoryWaypointsWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NA.
        /// </summary>
        public static string Ffp_NACaption {
            get {
                return ResourceManager.GetString("Ffp_NACaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Negative Cost to Absolute Cost.
        /// </summary>
        public static string Ffp_NegativeCostAbsoluteCostCaption {
            get {
                return ResourceManager.GetString("Ffp_NegativeCostAbsoluteCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negative Cost Conversion.
        /// </summary>
        public static string Ffp_NegativeCostConversionCaption {
            get {
                return ResourceManager.GetString("Ffp_NegativeCostConversionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify what to do with relationships that have a negative cost while performing path cost calculations. Relationships with a negative cost are ignored..
        /// </summary>
        public static string Ffp_NegativeCostConversionDescription {
            get {
                return ResourceManager.GetString("Ffp_NegativeCostConversionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Negative Cost to Default Cost.
        /// </summary>
        public static string Ffp_NegativeCostDefaultCostCaption {
            get {
                return ResourceManager.GetString("Ffp_NegativeCostDefaultCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Negative Cost to Zero.
        /// </summary>
        public static string Ffp_NegativeCostZeroCaption {
            get {
                return ResourceManager.GetString("Ffp_NegativeCostZeroCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Link Chart.
        /// </summary>
        public static string Ffp_NewLinkChart {
            get {
                return ResourceManager.GetString("Ffp_NewLinkChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Ffp_NewLinkChartLayoutOptionDefault {
            get {
                return ResourceManager.GetString("Ffp_NewLinkChartLayoutOptionDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchical.
        /// </summary>
        public static string Ffp_NewLinkChartLayoutOptionHierarchical {
            get {
                return ResourceManager.GetString("Ffp_NewLinkChartLayoutOptionHierarchical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout Options.
        /// </summary>
        public static string Ffp_NewLinkChartLayoutOptionsCaption {
            get {
                return ResourceManager.GetString("Ffp_NewLinkChartLayoutOptionsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Map.
        /// </summary>
        public static string Ffp_NewMap {
            get {
                return ResourceManager.GetString("Ffp_NewMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The source entities do not exist in the target investigation when it was initialized. Use the &apos;Add&apos; button to add any missing entities to the Find and Flow Paths Tool..
        /// </summary>
        public static string Ffp_NoDataToInitializeFromMessage {
            get {
                return ResourceManager.GetString("Ffp_NoDataToInitializeFromMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no investigations in the current project..
        /// </summary>
        public static string Ffp_NoInvestigationInProjectWarning {
            get {
                return ResourceManager.GetString("Ffp_NoInvestigationInProjectWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The active document in ArcGIS Pro is not a link chart..
        /// </summary>
        public static string Ffp_NoLinkChartInFocusMessage {
            get {
                return ResourceManager.GetString("Ffp_NoLinkChartInFocusMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No investigation for the active document in ArcGIS Pro..
        /// </summary>
        public static string Ffp_NoLinkChartInvestigationMessage {
            get {
                return ResourceManager.GetString("Ffp_NoLinkChartInvestigationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string Ffp_NoneCaption {
            get {
                return ResourceManager.GetString("Ffp_NoneCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters were applied but no paths match the applied filters..
        /// </summary>
        public static string Ffp_NoPathMatchesFilterMessage {
            get {
                return ResourceManager.GetString("Ffp_NoPathMatchesFilterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to These results settings require more than one measure to be specified..
        /// </summary>
        public static string Ffp_NoPropertySelectionCaption {
            get {
                return ResourceManager.GetString("Ffp_NoPropertySelectionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selections found..
        /// </summary>
        public static string Ffp_NoSelectionWarningMessage {
            get {
                return ResourceManager.GetString("Ffp_NoSelectionWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The instance of {0} does not use the property {1}..
        /// </summary>
        public static string Ffp_NotUsingPropertyMessage {
            get {
                return ResourceManager.GetString("Ffp_NotUsingPropertyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty.
        /// </summary>
        public static string Ffp_NullValueText {
            get {
                return ResourceManager.GetString("Ffp_NullValueText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional waypoint.
        /// </summary>
        public static string Ffp_OptionalWaypointCaption {
            get {
                return ResourceManager.GetString("Ffp_OptionalWaypointCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional waypoint conditions are used to include paths that should traverse through at least one of a set of specified entities..
        /// </summary>
        public static string Ffp_OptionalWaypointFilterSectionDescription {
            get {
                return ResourceManager.GetString("Ffp_OptionalWaypointFilterSectionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If possible remove entities that are provided as both origin and destination entities..
        /// </summary>
        public static string Ffp_OriginDestinationEntitiesDuplicateMessage {
            get {
                return ResourceManager.GetString("Ffp_OriginDestinationEntitiesDuplicateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Origin Entities.
        /// </summary>
        public static string Ffp_OriginEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_OriginEntitiesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Origin Entity Type.
        /// </summary>
        public static string Ffp_OriginEntityTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_OriginEntityTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min % Overlap.
        /// </summary>
        public static string Ffp_OverlapCaption {
            get {
                return ResourceManager.GetString("Ffp_OverlapCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains errors..
        /// </summary>
        public static string Ffp_PageContainsErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_PageContainsErrorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contains warnings..
        /// </summary>
        public static string Ffp_PageContainsWarningsMessage {
            get {
                return ResourceManager.GetString("Ffp_PageContainsWarningsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and Flow Paths.
        /// </summary>
        public static string Ffp_PaneCaptionPrefix {
            get {
                return ResourceManager.GetString("Ffp_PaneCaptionPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing Find and Flow Paths.
        /// </summary>
        public static string Ffp_PaneInitializingMessage {
            get {
                return ResourceManager.GetString("Ffp_PaneInitializingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partial Results.
        /// </summary>
        public static string Ffp_PartialResultsTitle {
            get {
                return ResourceManager.GetString("Ffp_PartialResultsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only partial results have been returned..
        /// </summary>
        public static string Ffp_PartialResultsWarningMessage {
            get {
                return ResourceManager.GetString("Ffp_PartialResultsWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Path Cost % - Max Path Cost %.
        /// </summary>
        public static string Ffp_PathCostCaption {
            get {
                return ResourceManager.GetString("Ffp_PathCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified path cost limits are not valid..
        /// </summary>
        public static string Ffp_PathCostValuesInvalidMessage {
            get {
                return ResourceManager.GetString("Ffp_PathCostValuesInvalidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path Filters.
        /// </summary>
        public static string Ffp_PathFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_PathFilterCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude - path must not traverse through any entities:.
        /// </summary>
        public static string Ffp_PathFilterGroupHeaderIdExclude {
            get {
                return ResourceManager.GetString("Ffp_PathFilterGroupHeaderIdExclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include - path may only traverse through entities of type:.
        /// </summary>
        public static string Ffp_PathFilterGroupHeaderIdIncludeOnly {
            get {
                return ResourceManager.GetString("Ffp_PathFilterGroupHeaderIdIncludeOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory waypoint - path must traverse in order through entities:.
        /// </summary>
        public static string Ffp_PathFilterGroupHeaderIdMandatoryWaypoint {
            get {
                return ResourceManager.GetString("Ffp_PathFilterGroupHeaderIdMandatoryWaypoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional waypoint - path must traverse through any of entities:.
        /// </summary>
        public static string Ffp_PathFilterGroupHeaderIdOptionalWaypoint {
            get {
                return ResourceManager.GetString("Ffp_PathFilterGroupHeaderIdOptionalWaypoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path filter measure must be set to TRUE..
        /// </summary>
        public static string Ffp_PathFilterMessage {
            get {
                return ResourceManager.GetString("Ffp_PathFilterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        public static string Ffp_PathFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_PathFiltersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more errors found in path filters..
        /// </summary>
        public static string Ffp_PathFiltersContainErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_PathFiltersContainErrorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Includes {0} conditions..
        /// </summary>
        public static string Ffp_PathFiltersStatisticsText {
            get {
                return ResourceManager.GetString("Ffp_PathFiltersStatisticsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Path Length.
        /// </summary>
        public static string Ffp_PathLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_PathLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified path length limits are not valid..
        /// </summary>
        public static string Ffp_PathLengthValuesInvalidMessage {
            get {
                return ResourceManager.GetString("Ffp_PathLengthValuesInvalidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path Mode.
        /// </summary>
        public static string Ffp_PathModeAllOrShortestCaption {
            get {
                return ResourceManager.GetString("Ffp_PathModeAllOrShortestCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Between.
        /// </summary>
        public static string Ffp_PathsBetweenCaption {
            get {
                return ResourceManager.GetString("Ffp_PathsBetweenCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieval Settings/Path Modes.
        /// </summary>
        public static string Ffp_PathsCaption {
            get {
                return ResourceManager.GetString("Ffp_PathsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating preview....
        /// </summary>
        public static string Ffp_PreparePreviewProgressMessage {
            get {
                return ResourceManager.GetString("Ffp_PreparePreviewProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculations for the preview are in progress..
        /// </summary>
        public static string Ffp_PreparingPreviewMessage {
            get {
                return ResourceManager.GetString("Ffp_PreparingPreviewMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prevent circular paths while retrieving paths.
        /// </summary>
        public static string Ffp_PreventCircularReferenceCaption {
            get {
                return ResourceManager.GetString("Ffp_PreventCircularReferenceCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string Ffp_PreviewCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview Cost:.
        /// </summary>
        public static string Ffp_PreviewCostCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the mouse over the stacked columns to see details of the entity cost for path cost preview..
        /// </summary>
        public static string Ffp_PreviewCostDescription {
            get {
                return ResourceManager.GetString("Ffp_PreviewCostDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters are being applied to the results..
        /// </summary>
        public static string Ffp_PreviewFilteredHint {
            get {
                return ResourceManager.GetString("Ffp_PreviewFilteredHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview Options.
        /// </summary>
        public static string Ffp_PreviewFilterOptionsCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewFilterOptionsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only display partial paths calculated based on entities that qualify relationship criteria but do not qualify entity criteria. This option disabled segments of paths containing entity requirements..
        /// </summary>
        public static string Ffp_PreviewFilterTypeByEntity {
            get {
                return ResourceManager.GetString("Ffp_PreviewFilterTypeByEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only display paths that qualify both relationship and entity criteria..
        /// </summary>
        public static string Ffp_PreviewFilterTypeByEntityAndRelationship {
            get {
                return ResourceManager.GetString("Ffp_PreviewFilterTypeByEntityAndRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only display partial paths calculated based on entities that qualify relationship criteria or mandatory waypoint criteria. This option ignores all entity criteria..
        /// </summary>
        public static string Ffp_PreviewFilterTypeByRelationship {
            get {
                return ResourceManager.GetString("Ffp_PreviewFilterTypeByRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview Length:.
        /// </summary>
        public static string Ffp_PreviewLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position the mouse over the stacked columns to see hop sizes of the path length in the preview..
        /// </summary>
        public static string Ffp_PreviewLengthDescription {
            get {
                return ResourceManager.GetString("Ffp_PreviewLengthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path %.
        /// </summary>
        public static string Ffp_PreviewPathCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewPathCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview Path Length:.
        /// </summary>
        public static string Ffp_PreviewPathLengthCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewPathLengthCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview Paths:.
        /// </summary>
        public static string Ffp_PreviewPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_PreviewPathsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Made a selection in the preview..
        /// </summary>
        public static string Ffp_PreviewSelectionMessage {
            get {
                return ResourceManager.GetString("Ffp_PreviewSelectionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select on Link Chart.
        /// </summary>
        public static string Ffp_PropagateSelectionToLinkChart {
            get {
                return ResourceManager.GetString("Ffp_PropagateSelectionToLinkChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string Ffp_PropertyCaption {
            get {
                return ResourceManager.GetString("Ffp_PropertyCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property Filter.
        /// </summary>
        public static string Ffp_PropertyFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_PropertyFilterCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to deserialize property bag to property filter for {0}. Details: {1}.
        /// </summary>
        public static string Ffp_PropertyFilterDeserializationCaption {
            get {
                return ResourceManager.GetString("Ffp_PropertyFilterDeserializationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property Filters.
        /// </summary>
        public static string Ffp_PropertyFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_PropertyFiltersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more errors found in property filters..
        /// </summary>
        public static string Ffp_PropertyFiltersContainsErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_PropertyFiltersContainsErrorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to restore property filters..
        /// </summary>
        public static string Ffp_PropertyFiltersNotRestoredMessage {
            get {
                return ResourceManager.GetString("Ffp_PropertyFiltersNotRestoredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property name cannot be empty..
        /// </summary>
        public static string Ffp_PropertyNameCannotBeEmptyMessage {
            get {
                return ResourceManager.GetString("Ffp_PropertyNameCannotBeEmptyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property value cannot be empty..
        /// </summary>
        public static string Ffp_PropertyValueCannotBeNullMessage {
            get {
                return ResourceManager.GetString("Ffp_PropertyValueCannotBeNullMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Punctual.
        /// </summary>
        public static string Ffp_PunctualCaption {
            get {
                return ResourceManager.GetString("Ffp_PunctualCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship.
        /// </summary>
        public static string Ffp_RelationshipCaption {
            get {
                return ResourceManager.GetString("Ffp_RelationshipCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Cost.
        /// </summary>
        public static string Ffp_RelationshipCostCaption {
            get {
                return ResourceManager.GetString("Ffp_RelationshipCostCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships with type {0} considered for path cost do not have a valid numeric property to compute costs with. Such relationships are ignored for path cost computation..
        /// </summary>
        public static string Ffp_RelationshipCostPropertyMissingWarning {
            get {
                return ResourceManager.GetString("Ffp_RelationshipCostPropertyMissingWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships with type {0} considered for path cost have properties with type {1}. This isn&apos;t a valid number property..
        /// </summary>
        public static string Ffp_RelationshipCostPropertyWarning {
            get {
                return ResourceManager.GetString("Ffp_RelationshipCostPropertyWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships.
        /// </summary>
        public static string Ffp_RelationshipsCaption {
            get {
                return ResourceManager.GetString("Ffp_RelationshipsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Type.
        /// </summary>
        public static string Ffp_RelationshipTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_RelationshipTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Types.
        /// </summary>
        public static string Ffp_RelationshipTypesCaption {
            get {
                return ResourceManager.GetString("Ffp_RelationshipTypesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading the default configuration for the Find and Flow Paths results will undo any altered settings..
        /// </summary>
        public static string Ffp_ReloadConfigurationMessage {
            get {
                return ResourceManager.GetString("Ffp_ReloadConfigurationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Entities.
        /// </summary>
        public static string Ffp_RemoveAllEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllEntitiesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Path Filters.
        /// </summary>
        public static string Ffp_RemoveAllPathFilters {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllPathFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Path Filters From Current Group.
        /// </summary>
        public static string Ffp_RemoveAllPathFiltersFromCurrentGroup {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllPathFiltersFromCurrentGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Property Filters.
        /// </summary>
        public static string Ffp_RemoveAllPropertyFilters {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllPropertyFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Time Events.
        /// </summary>
        public static string Ffp_RemoveAllTimeEvents {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllTimeEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Traversal Directions.
        /// </summary>
        public static string Ffp_RemoveAllTraversalDirections {
            get {
                return ResourceManager.GetString("Ffp_RemoveAllTraversalDirections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Ffp_RemoveCaption {
            get {
                return ResourceManager.GetString("Ffp_RemoveCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Entities.
        /// </summary>
        public static string Ffp_RemoveEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_RemoveEntitiesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Path Filters.
        /// </summary>
        public static string Ffp_RemovePathFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_RemovePathFiltersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Property Filters.
        /// </summary>
        public static string Ffp_RemovePropertyFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_RemovePropertyFiltersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Entities.
        /// </summary>
        public static string Ffp_RemoveSelectedEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_RemoveSelectedEntitiesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Path Filters.
        /// </summary>
        public static string Ffp_RemoveSelectedPathFilters {
            get {
                return ResourceManager.GetString("Ffp_RemoveSelectedPathFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Property Filters.
        /// </summary>
        public static string Ffp_RemoveSelectedPropertyFilters {
            get {
                return ResourceManager.GetString("Ffp_RemoveSelectedPropertyFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Time Events.
        /// </summary>
        public static string Ffp_RemoveSelectedTimeEvents {
            get {
                return ResourceManager.GetString("Ffp_RemoveSelectedTimeEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Traversal Directions.
        /// </summary>
        public static string Ffp_RemoveSelectedTraversalDirections {
            get {
                return ResourceManager.GetString("Ffp_RemoveSelectedTraversalDirections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Ffp_ResetCaption {
            get {
                return ResourceManager.GetString("Ffp_ResetCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Configuration.
        /// </summary>
        public static string Ffp_ResetConfigurationCaption {
            get {
                return ResourceManager.GetString("Ffp_ResetConfigurationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to Default End Time Property.
        /// </summary>
        public static string Ffp_ResetEndTimePropertyCaption {
            get {
                return ResourceManager.GetString("Ffp_ResetEndTimePropertyCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to Default Start Time Property.
        /// </summary>
        public static string Ffp_ResetStartTimePropertyCaption {
            get {
                return ResourceManager.GetString("Ffp_ResetStartTimePropertyCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieving entities....
        /// </summary>
        public static string Ffp_RetrievingEntitiesMessage {
            get {
                return ResourceManager.GetString("Ffp_RetrievingEntitiesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Knowledge Graph graph has returned partial results..
        /// </summary>
        public static string Ffp_ReturnedPartialResults {
            get {
                return ResourceManager.GetString("Ffp_ReturnedPartialResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        public static string Ffp_SaveAsCaption {
            get {
                return ResourceManager.GetString("Ffp_SaveAsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Ffp_SaveCaption {
            get {
                return ResourceManager.GetString("Ffp_SaveCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes to Find and Flow Paths?
        ///
        ///Can customize the tool, retrieval Settings, preview, and path filters..
        /// </summary>
        public static string Ffp_SaveChangesMessage {
            get {
                return ResourceManager.GetString("Ffp_SaveChangesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Configuration.
        /// </summary>
        public static string Ffp_SaveConfigurationCaption {
            get {
                return ResourceManager.GetString("Ffp_SaveConfigurationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save or discard changes..
        /// </summary>
        public static string Ffp_SaveOrDiscardChangesMessage {
            get {
                return ResourceManager.GetString("Ffp_SaveOrDiscardChangesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Ffp_SearchCaption {
            get {
                return ResourceManager.GetString("Ffp_SearchCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Relationship types....
        /// </summary>
        public static string Ffp_SearchEntityRelationshipTypesHint {
            get {
                return ResourceManager.GetString("Ffp_SearchEntityRelationshipTypesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Entity types....
        /// </summary>
        public static string Ffp_SearchEntityTypesHint {
            get {
                return ResourceManager.GetString("Ffp_SearchEntityTypesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search items based on the search term....
        /// </summary>
        public static string Ffp_SearchItemsBasedOnSearchTermHint {
            get {
                return ResourceManager.GetString("Ffp_SearchItemsBasedOnSearchTermHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search items based on the type..
        /// </summary>
        public static string Ffp_SearchItemsBasedOnTypeHint {
            get {
                return ResourceManager.GetString("Ffp_SearchItemsBasedOnTypeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Scope.
        /// </summary>
        public static string Ffp_SearchScopeCaption {
            get {
                return ResourceManager.GetString("Ffp_SearchScopeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select one of the following options..
        /// </summary>
        public static string Ffp_SearchScopeDescription {
            get {
                return ResourceManager.GetString("Ffp_SearchScopeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Time Event types....
        /// </summary>
        public static string Ffp_SearchTimeEventTypesHint {
            get {
                return ResourceManager.GetString("Ffp_SearchTimeEventTypesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search ....
        /// </summary>
        public static string Ffp_SearchWatermarkText {
            get {
                return ResourceManager.GetString("Ffp_SearchWatermarkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sec.
        /// </summary>
        public static string Ffp_SecondsCaption {
            get {
                return ResourceManager.GetString("Ffp_SecondsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or more entities to add..
        /// </summary>
        public static string Ffp_SelectAddEntitiesMessage {
            get {
                return ResourceManager.GetString("Ffp_SelectAddEntitiesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string Ffp_SelectAllCaption {
            get {
                return ResourceManager.GetString("Ffp_SelectAllCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one of the traversal directions as default traversal direction..
        /// </summary>
        public static string Ffp_SelectDefaultTraversalDirection {
            get {
                return ResourceManager.GetString("Ffp_SelectDefaultTraversalDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This does not save the current property filter..
        /// </summary>
        public static string Ffp_SelectedPropertyNotValidMessage {
            get {
                return ResourceManager.GetString("Ffp_SelectedPropertyNotValidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select how to respect entity qualification criteria defined for retrieved entities when calculating paths..
        /// </summary>
        public static string Ffp_SelectEntityUsage {
            get {
                return ResourceManager.GetString("Ffp_SelectEntityUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Filter Type.
        /// </summary>
        public static string Ffp_SelectFilterTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_SelectFilterTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Path Mode.
        /// </summary>
        public static string Ffp_SelectPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_SelectPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one of the traversal directions..
        /// </summary>
        public static string Ffp_SelectTraversalDirection {
            get {
                return ResourceManager.GetString("Ffp_SelectTraversalDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All/Unselect All.
        /// </summary>
        public static string Ffp_SelectUnselectAllCaption {
            get {
                return ResourceManager.GetString("Ffp_SelectUnselectAllCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Ffp_SettingsCaption {
            get {
                return ResourceManager.GetString("Ffp_SettingsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shortest.
        /// </summary>
        public static string Ffp_ShortestPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_ShortestPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traverse relationships of a network until a shortest path is found for each origin and destination entity..
        /// </summary>
        public static string Ffp_ShortestPathModeDescription {
            get {
                return ResourceManager.GetString("Ffp_ShortestPathModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Property Filters.
        /// </summary>
        public static string Ffp_ShowPropertyFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_ShowPropertyFiltersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source entities returned {0} invalid entities..
        /// </summary>
        public static string Ffp_SourceEntitiesStatisticsText {
            get {
                return ResourceManager.GetString("Ffp_SourceEntitiesStatisticsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Swap Origin and Destination Entities.
        /// </summary>
        public static string Ffp_SwapOriginAndDestinationEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_SwapOriginAndDestinationEntitiesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string Ffp_SwitchToAllPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_SwitchToAllPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Least Cost.
        /// </summary>
        public static string Ffp_SwitchToLeastCostPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_SwitchToLeastCostPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shortest.
        /// </summary>
        public static string Ffp_SwitchToShortestPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_SwitchToShortestPathModeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Selection.
        /// </summary>
        public static string Ffp_SynchronizeSelectionCaption {
            get {
                return ResourceManager.GetString("Ffp_SynchronizeSelectionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target entities returned {0} invalid entities..
        /// </summary>
        public static string Ffp_TargetEntitiesStatisticsText {
            get {
                return ResourceManager.GetString("Ffp_TargetEntitiesStatisticsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Investigation.
        /// </summary>
        public static string Ffp_TargetInvestigationCaption {
            get {
                return ResourceManager.GetString("Ffp_TargetInvestigationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Event Error Handling.
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingCaption {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results in error. For overlapping durative time events, results in an invalid durative time event when start time and end time are reversed..
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingOptionError {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingOptionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude the time event be excluded without changing the time extent of the retrieval..
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingOptionExclude {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingOptionExclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For invalid events makes the event a durative time event if the start of the retrieval time falls between the reversed start and end times of the durative time event..
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingOptionMakeDurativeEvent {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingOptionMakeDurativeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For invalid events makes the event a punctual time event by the maximum of both the punctual time event and start time of the durative event..
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingOptionMakeMaxPunctualEvent {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingOptionMakeMaxPunctualEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For invalid events makes the event a punctual time event by the minimum of both the punctual time event and end time of the durative event..
        /// </summary>
        public static string Ffp_TimeEventErrorHandlingOptionMakeMinPunctualEvent {
            get {
                return ResourceManager.GetString("Ffp_TimeEventErrorHandlingOptionMakeMinPunctualEvent", resourceCulture);
            }
        }
    }
}
