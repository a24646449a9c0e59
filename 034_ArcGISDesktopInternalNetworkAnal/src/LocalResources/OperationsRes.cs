/*
 * Returns localized strings for network analysis operations, including operation categories,
 * property-change names, symbology update headers and messages, label and renderer updates, and
 * solver-property exception text. Each static property sends its fixed key to GetResourceString.
 * GetResourceString fetches the text for the thread's current UI culture from one ResourceManager
 * that is created on first use and kept in a static field. It then applies any token pairs and,
 * when the host application is not named "ArcGIS Pro", swaps that whole phrase for the actual
 * application name. Nothing is memoized above the ResourceManager, so each property read repeats
 * the lookup and the substitutions.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources
{
    /// <summary>
    /// Holds no instance state, and every member is static. The class is a key-to-text lookup over
    /// one embedded resource set.
    /// </summary>
    internal class OperationsRes
    {
        /// <summary>
        /// Null until the first lookup, then reused, so the resource set is opened once for the
        /// life of the process.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Lazily creates the manager over the named resource set in the assembly that defines this
        /// class. An unmatched name makes GetString throw MissingManifestResourceException.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.OperationsRes", typeof(OperationsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Produces the final display text for key. Tokens must come as search and replacement
        /// pairs: with "%1" and "Stops", the text "Delete %1" becomes "Delete Stops". Each pair is
        /// applied in order, so a later pair also sees replacements made by earlier ones.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Reading the UI culture per call means a culture switch takes effect on the next
            // lookup without rebuilding the manager. Missing cultures fall back to parent cultures
            // and then to the neutral resources.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var resourceManager = ResourceManager;
            // A key absent from all cultures yields null here.
            string resourceFormat = resourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2)
            {
                resourceFormat = resourceFormat.Replace(tokens[i], tokens[i + 1]);
            }
            // Properties in this class call with the key alone, so the loop above is skipped for
            // them and only this application-name rewrite can alter their text.
            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // The \b anchors replace only the whole phrase, so "ArcGIS Pro" inside "ArcGIS
                    // Professional" is kept while "ArcGIS Pro." is rewritten. The empty catch
                    // returns the unmodified text if the replacement throws, for instance on a
                    // null string from a missing key.
                    resourceFormat = System.Text.RegularExpressions.Regex.Replace(resourceFormat, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }
            // Returns null when the key was not found and no tokens were supplied, because the
            // null passes through both steps unchanged.
            return resourceFormat;
        }

        /// <summary>
        /// Every getter below repeats the full lookup on each read, with no stored copy. Each
        /// property name must stay identical to its resource key.
        /// </summary>
        public static string Operation_Category_NetworkAnalyst {
            get { return GetResourceString("Operation_Category_NetworkAnalyst"); }
        }

        public static string Operation_Multiple_Layers {
            get { return GetResourceString("Operation_Multiple_Layers"); }
        }

        /// <summary>
        /// Returned with any placeholders still in place, because this getter passes no tokens to
        /// GetResourceString.
        /// </summary>
        public static string Operation_Name_Format3ArgPropertyTypeAndValueAndLayerInfo {
            get { return GetResourceString("Operation_Name_Format3ArgPropertyTypeAndValueAndLayerInfo"); }
        }

        /// <summary>
        /// The property-type labels from here through the WC entry at the end are plain lookups.
        /// The prefix after Operation_Type_ is part of the key and must match the resource entry
        /// exactly.
        /// </summary>
        public static string Operation_Type_CF_CutoffValue {
            get { return GetResourceString("Operation_Type_CF_CutoffValue"); }
        }

        public static string Operation_Type_CF_FacilityCountCutoffValue {
            get { return GetResourceString("Operation_Type_CF_FacilityCountCutoffValue"); }
        }

        public static string Operation_Type_LA_Capacity {
            get { return GetResourceString("Operation_Type_LA_Capacity"); }
        }

        public static string Operation_Type_LA_CostTransformationFunctionFactor {
            get { return GetResourceString("Operation_Type_LA_CostTransformationFunctionFactor"); }
        }

        public static string Operation_Type_LA_CostTransformationFunctionType {
            get { return GetResourceString("Operation_Type_LA_CostTransformationFunctionType"); }
        }

        public static string Operation_Type_LA_CutoffValue {
            get { return GetResourceString("Operation_Type_LA_CutoffValue"); }
        }

        public static string Operation_Type_LA_FacilityCountCutoffValue {
            get { return GetResourceString("Operation_Type_LA_FacilityCountCutoffValue"); }
        }

        public static string Operation_Type_LA_ProblemType {
            get { return GetResourceString("Operation_Type_LA_ProblemType"); }
        }

        public static string Operation_Type_LA_TargetMarketSharePercentage {
            get { return GetResourceString("Operation_Type_LA_TargetMarketSharePercentage"); }
        }

        public static string Operation_Type_MIX_AccumulateCostAttributeEncodedNames {
            get { return GetResourceString("Operation_Type_MIX_AccumulateCostAttributeEncodedNames"); }
        }

        public static string Operation_Type_MIX_CalendarDate {
            get { return GetResourceString("Operation_Type_MIX_CalendarDate"); }
        }

        public static string Operation_Type_MIX_FloatingDayType {
            get { return GetResourceString("Operation_Type_MIX_FloatingDayType"); }
        }

        public static string Operation_Type_MIX_Impedance {
            get { return GetResourceString("Operation_Type_MIX_Impedance"); }
        }

        public static string Operation_Type_MIX_OutputDirectionsToggleItemStateFlag {
            get { return GetResourceString("Operation_Type_MIX_OutputDirectionsToggleItemStateFlag"); }
        }

        public static string Operation_Type_MIX_OutputLinearShapeType {
            get { return GetResourceString("Operation_Type_MIX_OutputLinearShapeType"); }
        }

        public static string Operation_Type_MIX_TimeSynchronizeUsageType {
            get { return GetResourceString("Operation_Type_MIX_TimeSynchronizeUsageType"); }
        }

        public static string Operation_Type_MIX_DaySynchronizeUsageType {
            get { return GetResourceString("Operation_Type_MIX_DaySynchronizeUsageType"); }
        }

        public static string Operation_Type_MIX_TimeOfDay {
            get { return GetResourceString("Operation_Type_MIX_TimeOfDay"); }
        }

        public static string Operation_Type_MIX_TimeReferenceUsageFlag {
            get { return GetResourceString("Operation_Type_MIX_TimeReferenceUsageFlag"); }
        }

        public static string Operation_Type_MIX_TimeUsageType {
            get { return GetResourceString("Operation_Type_MIX_TimeUsageType"); }
        }

        public static string Operation_Type_MIX_TravelDirectionType {
            get { return GetResourceString("Operation_Type_MIX_TravelDirectionType"); }
        }

        public static string Operation_Type_MIX_TravelMode {
            get { return GetResourceString("Operation_Type_MIX_TravelMode"); }
        }

        public static string Operation_Type_ODCM_CutoffValue {
            get { return GetResourceString("Operation_Type_ODCM_CutoffValue"); }
        }

        public static string Operation_Type_ODCM_DestinationCountCutoffValue {
            get { return GetResourceString("Operation_Type_ODCM_DestinationCountCutoffValue"); }
        }

        public static string Operation_Type_RTE_StopReorderType {
            get { return GetResourceString("Operation_Type_RTE_StopReorderType"); }
        }

        public static string Operation_Type_SA_BoundaryType {
            get { return GetResourceString("Operation_Type_SA_BoundaryType"); }
        }

        public static string Operation_Type_SA_CutoffValues {
            get { return GetResourceString("Operation_Type_SA_CutoffValues"); }
        }

        public static string Operation_Type_SA_GeometryType {
            get { return GetResourceString("Operation_Type_SA_GeometryType"); }
        }

        public static string Operation_Type_SA_PolygonExcludeEdgeSourcesEncodedNames {
            get { return GetResourceString("Operation_Type_SA_PolygonExcludeEdgeSourcesEncodedNames"); }
        }

        public static string Operation_Type_SA_PolygonTrimDistanceEncodedValues {
            get { return GetResourceString("Operation_Type_SA_PolygonTrimDistanceEncodedValues"); }
        }

        public static string Operation_Type_SA_QualityType {
            get { return GetResourceString("Operation_Type_SA_QualityType"); }
        }

        public static string Operation_Type_SA_TopologyType {
            get { return GetResourceString("Operation_Type_SA_TopologyType"); }
        }

        /// <summary>
        /// Like the labels above, these FLT, LMD and VRP entries go through the same
        /// culture-sensitive lookup and application-name rewrite.
        /// </summary>
        public static string Operation_Type_FLT_TimeUnits {
            get { return GetResourceString("Operation_Type_FLT_TimeUnits"); }
        }

        public static string Operation_Type_FLT_DistanceUnits {
            get { return GetResourceString("Operation_Type_FLT_DistanceUnits"); }
        }

        public static string Operation_Type_FLT_MaxRouteTotalTime {
            get { return GetResourceString("Operation_Type_FLT_MaxRouteTotalTime"); }
        }

        public static string Operation_Type_LMD_SequenceGap {
            get { return GetResourceString("Operation_Type_LMD_SequenceGap"); }
        }

        public static string Operation_Type_VRP_PenaltyFactor_ExcessTransitTime {
            get { return GetResourceString("Operation_Type_VRP_PenaltyFactor_ExcessTransitTime"); }
        }

        public static string Operation_Type_VRP_PenaltyFactor_TimeWindowViolation {
            get { return GetResourceString("Operation_Type_VRP_PenaltyFactor_TimeWindowViolation"); }
        }

        public static string Operation_Type_VRP_SpatiallyClusterOrdersToggleItemStateFlag {
            get { return GetResourceString("Operation_Type_VRP_SpatiallyClusterOrdersToggleItemStateFlag"); }
        }

        public static string Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateTravelMode {
            get { return GetResourceString("Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateTravelMode"); }
        }

        public static string Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevel {
            get { return GetResourceString("Operation_Header_NetworkDatasetLayerSymbologyOptionsUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevel"); }
        }

        /// <summary>
        /// Returned unformatted. The single placeholder implied by the key name is not filled here
        /// because no tokens are passed.
        /// </summary>
        public static string Operation_Header_NetworkDatasetLayerSymbologySubRendererUpdateHeaderFormat1ArgRendererTargetType {
            get { return GetResourceString("Operation_Header_NetworkDatasetLayerSymbologySubRendererUpdateHeaderFormat1ArgRendererTargetType"); }
        }

        /// <summary>
        /// This key and the next two are returned with their placeholders untouched, since
        /// GetResourceString receives only the key.
        /// </summary>
        public static string Operation_ExtendedHeader_NetworkDatasetLayerSymbologyGenericUpdateExtendedHeaderFormat2ArgBaseHeaderAndAdditionalMsg {
            get { return GetResourceString("Operation_ExtendedHeader_NetworkDatasetLayerSymbologyGenericUpdateExtendedHeaderFormat2ArgBaseHeaderAndAdditionalMsg"); }
        }

        public static string Operation_NetworkDatasetLayerSymbologyGenericUpdateFormat2ArgHeaderAndLayer {
            get { return GetResourceString("Operation_NetworkDatasetLayerSymbologyGenericUpdateFormat2ArgHeaderAndLayer"); }
        }

        public static string Operation_NetworkDatasetLayerSymbologyGenericUpdateFormat3ArgHeaderAndLayerAndDetails {
            get { return GetResourceString("Operation_NetworkDatasetLayerSymbologyGenericUpdateFormat3ArgHeaderAndLayerAndDetails"); }
        }

        /// <summary>
        /// The additional-message strings from here through RestrictionStatusRendererSymbolsUpdated
        /// are fetched one at a time on each read. Combining them with a header happens outside
        /// this class.
        /// </summary>
        public static string Operation_AdditionalMessage_SymbolUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_SymbolUpdated"); }
        }

        public static string Operation_AdditionalMessage_LabelUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_LabelUpdated"); }
        }

        public static string Operation_AdditionalMessage_DescriptionUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_DescriptionUpdated"); }
        }

        public static string Operation_AdditionalMessage_RendererTypeUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_RendererTypeUpdated"); }
        }

        public static string Operation_AdditionalMessage_VisibilityUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_VisibilityUpdated"); }
        }

        public static string Operation_AdditionalMessage_ClassBreaksSymbolsUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_ClassBreaksSymbolsUpdated"); }
        }

        public static string Operation_AdditionalMessage_ClassBreaksUpperBoundValueUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_ClassBreaksUpperBoundValueUpdated"); }
        }

        public static string Operation_AdditionalMessage_ToggleShowOnlyLiveTrafficUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_ToggleShowOnlyLiveTrafficUpdated"); }
        }

        public static string Operation_AdditionalMessage_RestrictionStatusRendererSymbolsUpdated {
            get { return GetResourceString("Operation_AdditionalMessage_RestrictionStatusRendererSymbolsUpdated"); }
        }

        /// <summary>
        /// The exception texts for the do, undo and redo steps use the same lookup, so they also
        /// follow the current UI culture and the application-name rewrite.
        /// </summary>
        public static string Exception_DoSetSolverPropertyOperation {
            get { return GetResourceString("Exception_DoSetSolverPropertyOperation"); }
        }

        public static string Exception_UnDoSetSolverPropertyOperation {
            get { return GetResourceString("Exception_UnDoSetSolverPropertyOperation"); }
        }

        public static string Exception_ReDoSetSolverPropertyOperation {
            get { return GetResourceString("Exception_ReDoSetSolverPropertyOperation"); }
        }

        /// <summary>
        /// The Format1ArgLayerName strings keep their placeholder, because no token pair is
        /// supplied to replace it.
        /// </summary>
        public static string Operation_NAUpdateLabelClassCollections_Format1ArgLayerName {
            get { return GetResourceString("Operation_NAUpdateLabelClassCollections_Format1ArgLayerName"); }
        }

        public static string Operation_NAResetSubRenderersToColorLinkedSymbologyUsingSpecifiedColorScheme_Format1ArgLayerName {
            get { return GetResourceString("Operation_NAResetSubRenderersToColorLinkedSymbologyUsingSpecifiedColorScheme_Format1ArgLayerName"); }
        }

        public static string Operation_NAResetSubRenderersToSingleRepresentativeColorSymbologyUsingSpecifiedColor_Format1ArgLayerName {
            get { return GetResourceString("Operation_NAResetSubRenderersToSingleRepresentativeColorSymbologyUsingSpecifiedColor_Format1ArgLayerName"); }
        }

        public static string Operation_NASynchronizeSubRenderers_Format1ArgLayerName {
            get { return GetResourceString("Operation_NASynchronizeSubRenderers_Format1ArgLayerName"); }
        }

        public static string Operation_UpdateSubMapMembersProperties {
            get { return GetResourceString("Operation_UpdateSubMapMembersProperties"); }
        }

        public static string Operation_NAApplyRelatedSubMapMemberFiltersFromPrimarySelection_Format1ArgLayerName {
            get { return GetResourceString("Operation_NAApplyRelatedSubMapMemberFiltersFromPrimarySelection_Format1ArgLayerName"); }
        }

        public static string Operation_NARemoveRelatedSubMapMemberFilters_Format1ArgLayerName {
            get { return GetResourceString("Operation_NARemoveRelatedSubMapMemberFilters_Format1ArgLayerName"); }
        }

        /// <summary>
        /// Read the same way as every other key: a missing entry gives null rather than an
        /// exception once the resource set itself has been found.
        /// </summary>
        public static string Operation_Type_WC_CollectionMode {
            get { return GetResourceString("Operation_Type_WC_CollectionMode"); }
        }
    }
}
