namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class MapFindRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.MapFindRes", typeof(MapFindRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Returns the string that match the key in the resources taking into account the app name
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            string retValue;
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            retValue = ResourceManager.GetString(key, culture);
            for(int i=0; i<tokens.Length; i+=2){
               retValue = retValue.Replace(tokens[i], tokens[i+1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                  retValue = System.Text.RegularExpressions.Regex.Replace(retValue, @"\bArcGIS Pro\b", (string)ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return retValue;
        }

        public static string AddLocalFindProviderError {
            get {
                return GetResourceString("AddLocalFindProviderError");
            }
        }
        
        public static string AddRematchFindProviderError {
            get {
                return GetResourceString("AddRematchFindProviderError");
            }
        }
        
        public static string AddrTypeField {
            get {
                return GetResourceString("AddrTypeField");
            }
        }
        
        public static string CandidatePopupAsyncError {
            get {
                return GetResourceString("CandidatePopupAsyncError");
            }
        }
        
        public static string ChangeSelectionError {
            get {
                return GetResourceString("ChangeSelectionError");
            }
        }
        
        public static string ConvertMouseToMapError {
            get {
                return GetResourceString("ConvertMouseToMapError");
            }
        }
        
        public static string CountryField {
            get {
                return GetResourceString("CountryField");
            }
        }
        
        public static string CreatePopupGraphicError {
            get {
                return GetResourceString("CreatePopupGraphicError");
            }
        }
        
        public static string CreatePopupLineGraphicError {
            get {
                return GetResourceString("CreatePopupLineGraphicError");
            }
        }
        
        public static string DescriptionField {
            get {
                return GetResourceString("DescriptionField");
            }
        }
        
        public static string FindCandidatesError {
            get {
                return GetResourceString("FindCandidatesError");
            }
        }
        
        public static string FindResultsError {
            get {
                return GetResourceString("FindResultsError");
            }
        }
        
        public static string FindSuggestionsError {
            get {
                return GetResourceString("FindSuggestionsError");
            }
        }
        
        public static string GetCandidateFromPointAsyncError {
            get {
                return GetResourceString("GetCandidateFromPointAsyncError");
            }
        }
        
        public static string GetFeatureIDsError {
            get {
                return GetResourceString("GetFeatureIDsError");
            }
        }
        
        public static string GetFindProvidersError {
            get {
                return GetResourceString("GetFindProvidersError");
            }
        }
        
        public static string GetRematchSubfieldsError {
            get {
                return GetResourceString("GetRematchSubfieldsError");
            }
        }
        
        public static string GetResultsError {
            get {
                return GetResourceString("GetResultsError");
            }
        }
        
        public static string LoadGraphicsError {
            get {
                return GetResourceString("LoadGraphicsError");
            }
        }
        
        public static string LoadResultsError {
            get {
                return GetResourceString("LoadResultsError");
            }
        }
        
        public static string LocNameField {
            get {
                return GetResourceString("LocNameField");
            }
        }
        
        public static string MapFindManagerSingletonException {
            get {
                return GetResourceString("MapFindManagerSingletonException");
            }
        }
        
        public static string MapFindService {
            get {
                return GetResourceString("MapFindService");
            }
        }
        
        public static string MatchCandidateAsyncError {
            get {
                return GetResourceString("MatchCandidateAsyncError");
            }
        }
        
        public static string PanToGeometryAsyncError {
            get {
                return GetResourceString("PanToGeometryAsyncError");
            }
        }
        
        public static string PhoneField {
            get {
                return GetResourceString("PhoneField");
            }
        }
        
        public static string PlaceAddrField {
            get {
                return GetResourceString("PlaceAddrField");
            }
        }
        
        public static string RematchCandidateAsyncError {
            get {
                return GetResourceString("RematchCandidateAsyncError");
            }
        }
        
        public static string RemoveGraphicsError {
            get {
                return GetResourceString("RemoveGraphicsError");
            }
        }
        
        public static string RemoveLocalFindProviderError {
            get {
                return GetResourceString("RemoveLocalFindProviderError");
            }
        }
        
        public static string RemovePopupGraphicError {
            get {
                return GetResourceString("RemovePopupGraphicError");
            }
        }
        
        public static string RemoveResultsError {
            get {
                return GetResourceString("RemoveResultsError");
            }
        }
        
        public static string ReverseGeocodeAsyncError {
            get {
                return GetResourceString("ReverseGeocodeAsyncError");
            }
        }
        
        public static string Score {
            get {
                return GetResourceString("Score");
            }
        }
        
        public static string ScoreField {
            get {
                return GetResourceString("ScoreField");
            }
        }
        
        public static string TypeField {
            get {
                return GetResourceString("TypeField");
            }
        }
        
        public static string UpdateSelectedGraphicError {
            get {
                return GetResourceString("UpdateSelectedGraphicError");
            }
        }
        
        public static string URLField {
            get {
                return GetResourceString("URLField");
            }
        }
        
        public static string ZoomToAll {
            get {
                return GetResourceString("ZoomToAll");
            }
        }
        
        public static string ZoomToAllError {
            get {
                return GetResourceString("ZoomToAllError");
            }
        }
        
        public static string ZoomToGeometryAsyncError {
            get {
                return GetResourceString("ZoomToGeometryAsyncError");
            }
        }
        
        public static string LoadingFindProvidersMsg {
            get {
                return GetResourceString("LoadingFindProvidersMsg");
            }
        }
        
        public static string StyleNameLabel {
            get {
                return GetResourceString("StyleNameLabel");
            }
        }
        
        public static string AddRecognizedNameTooltip {
            get {
                return GetResourceString("AddRecognizedNameTooltip");
            }
        }
        
        public static string ConfigurationKeywordLabel {
            get {
                return GetResourceString("ConfigurationKeywordLabel");
            }
        }
        
        public static string DeleteSelectedItemsTooltip {
            get {
                return GetResourceString("DeleteSelectedItemsTooltip");
            }
        }
        
        public static string EndOffsetLabel {
            get {
                return GetResourceString("EndOffsetLabel");
            }
        }
        
        public static string EndOffsetUnitsLabel {
            get {
                return GetResourceString("EndOffsetUnitsLabel");
            }
        }
        
        public static string GDBTransactionalVersionLabel {
            get {
                return GetResourceString("GDBTransactionalVersionLabel");
            }
        }
        
        public static string InputFieldsLabel {
            get {
                return GetResourceString("InputFieldsLabel");
            }
        }
        
        public static string IntersectionConnectorsLabel {
            get {
                return GetResourceString("IntersectionConnectorsLabel");
            }
        }
        
        public static string LastBuildTimeLabel {
            get {
                return GetResourceString("LastBuildTimeLabel");
            }
        }
        
        public static string LeftSideValueLabel {
            get {
                return GetResourceString("LeftSideValueLabel");
            }
        }
        
        public static string MatchIfBestCandidatesTieLabel {
            get {
                return GetResourceString("MatchIfBestCandidatesTieLabel");
            }
        }
        
        public static string MatchWithNoZonesLabel {
            get {
                return GetResourceString("MatchWithNoZonesLabel");
            }
        }
        
        public static string MatchWithoutHouseNumberLabel {
            get {
                return GetResourceString("MatchWithoutHouseNumberLabel");
            }
        }
        
        public static string MinimumCandidateScoreLabel {
            get {
                return GetResourceString("MinimumCandidateScoreLabel");
            }
        }
        
        public static string MinimumMatchScoreLabel {
            get {
                return GetResourceString("MinimumMatchScoreLabel");
            }
        }
        
        public static string MoveItemDownTooltip {
            get {
                return GetResourceString("MoveItemDownTooltip");
            }
        }
        
        public static string MoveItemUpTooltip {
            get {
                return GetResourceString("MoveItemUpTooltip");
            }
        }
        
        public static string RecognizedNamesForPart1Label {
            get {
                return GetResourceString("RecognizedNamesForPart1Label");
            }
        }
        
        public static string RecognizedNamesForPart2Label {
            get {
                return GetResourceString("RecognizedNamesForPart2Label");
            }
        }
        
        public static string RenameSelectedItemsTooltip {
            get {
                return GetResourceString("RenameSelectedItemsTooltip");
            }
        }
        
        public static string RightSideValueLabel {
            get {
                return GetResourceString("RightSideValueLabel");
            }
        }
        
        public static string SideOffsetLabel {
            get {
                return GetResourceString("SideOffsetLabel");
            }
        }
        
        public static string SideOffsetUnitsLabel {
            get {
                return GetResourceString("SideOffsetUnitsLabel");
            }
        }
        
        public static string SpatialReferenceLabel {
            get {
                return GetResourceString("SpatialReferenceLabel");
            }
        }
        
        public static string SpellingSensitivityLabel {
            get {
                return GetResourceString("SpellingSensitivityLabel");
            }
        }
        
        public static string StoreStandardizedReferenceDataLabel {
            get {
                return GetResourceString("StoreStandardizedReferenceDataLabel");
            }
        }
        
        public static string StyleDescriptionLabel {
            get {
                return GetResourceString("StyleDescriptionLabel");
            }
        }
        
        public static string StyleReleaseLabel {
            get {
                return GetResourceString("StyleReleaseLabel");
            }
        }
        
        public static string SupportIntersectionsLabel {
            get {
                return GetResourceString("SupportIntersectionsLabel");
            }
        }
        
        public static string ReturnDisplayExtentOutputFieldsLabel {
            get {
                return GetResourceString("ReturnDisplayExtentOutputFieldsLabel");
            }
        }
        
        public static string WriteElapsedTimeLabel {
            get {
                return GetResourceString("WriteElapsedTimeLabel");
            }
        }
        
        public static string WriteLocatorSpecificOutputFieldsLabel {
            get {
                return GetResourceString("WriteLocatorSpecificOutputFieldsLabel");
            }
        }
        
        public static string WritePercentAlongLabel {
            get {
                return GetResourceString("WritePercentAlongLabel");
            }
        }
        
        public static string WriteReferenceDataIDfieldLabel {
            get {
                return GetResourceString("WriteReferenceDataIDfieldLabel");
            }
        }
        
        public static string WriteScorePerComponentLabel {
            get {
                return GetResourceString("WriteScorePerComponentLabel");
            }
        }
        
        public static string WriteUserSpecifiedAdditionalOutputFieldsLabel {
            get {
                return GetResourceString("WriteUserSpecifiedAdditionalOutputFieldsLabel");
            }
        }
        
        public static string WriteXandYcoordinatesLabel {
            get {
                return GetResourceString("WriteXandYcoordinatesLabel");
            }
        }
        
        public static string AddressFieldsLabel {
            get {
                return GetResourceString("AddressFieldsLabel");
            }
        }
        
        public static string AliasFieldLabel {
            get {
                return GetResourceString("AliasFieldLabel");
            }
        }
        
        public static string AliasTableLabel {
            get {
                return GetResourceString("AliasTableLabel");
            }
        }
        
        public static string AliasTableTooltip {
            get {
                return GetResourceString("AliasTableTooltip");
            }
        }
        
        public static string DataCacheSizeLabel {
            get {
                return GetResourceString("DataCacheSizeLabel");
            }
        }
        
        public static string FieldMapLabel {
            get {
                return GetResourceString("FieldMapLabel");
            }
        }
        
        public static string MaximumNumberOfCandidatesLabel {
            get {
                return GetResourceString("MaximumNumberOfCandidatesLabel");
            }
        }
        
        public static string MaximumNumberOfPerfectCandidatesLabel {
            get {
                return GetResourceString("MaximumNumberOfPerfectCandidatesLabel");
            }
        }
        
        public static string NumberOfThreadsLabel {
            get {
                return GetResourceString("NumberOfThreadsLabel");
            }
        }
        
        public static string PresortCacheSizeLabel {
            get {
                return GetResourceString("PresortCacheSizeLabel");
            }
        }
        
        public static string PresortInputTableByFieldsLabel {
            get {
                return GetResourceString("PresortInputTableByFieldsLabel");
            }
        }
        
        public static string PresortInputTableByFieldsMessage {
            get {
                return GetResourceString("PresortInputTableByFieldsMessage");
            }
        }
        
        public static string PrimaryTableLabel {
            get {
                return GetResourceString("PrimaryTableLabel");
            }
        }
        
        public static string SearchTimeoutLabel {
            get {
                return GetResourceString("SearchTimeoutLabel");
            }
        }
        
        public static string SelectPresortFieldsTooltip {
            get {
                return GetResourceString("SelectPresortFieldsTooltip");
            }
        }
        
        public static string StoreRelativePathNamesLabel {
            get {
                return GetResourceString("StoreRelativePathNamesLabel");
            }
        }
        
        public static string AboutLocator_ConfigurationKeywordTooltip {
            get {
                return GetResourceString("AboutLocator_ConfigurationKeywordTooltip");
            }
        }
        
        public static string AboutLocator_DescriptionTooltip {
            get {
                return GetResourceString("AboutLocator_DescriptionTooltip");
            }
        }
        
        public static string AboutLocator_GDBTransactionalVersionTooltip {
            get {
                return GetResourceString("AboutLocator_GDBTransactionalVersionTooltip");
            }
        }
        
        public static string AboutLocator_LastBuildTimeTooltip {
            get {
                return GetResourceString("AboutLocator_LastBuildTimeTooltip");
            }
        }
        
        public static string AboutLocator_NameTooltip {
            get {
                return GetResourceString("AboutLocator_NameTooltip");
            }
        }
        
        public static string AboutLocator_SpatialReferenceTooltip {
            get {
                return GetResourceString("AboutLocator_SpatialReferenceTooltip");
            }
        }
        
        public static string AboutLocator_StoreStandardizedReferenceDataTooltip {
            get {
                return GetResourceString("AboutLocator_StoreStandardizedReferenceDataTooltip");
            }
        }
        
        public static string AboutLocator_StyleDescriptionTooltip {
            get {
                return GetResourceString("AboutLocator_StyleDescriptionTooltip");
            }
        }
        
        public static string AboutLocator_StyleNameTooltip {
            get {
                return GetResourceString("AboutLocator_StyleNameTooltip");
            }
        }
        
        public static string AboutLocator_StyleReleaseTooltip {
            get {
                return GetResourceString("AboutLocator_StyleReleaseTooltip");
            }
        }
        
        public static string AboutLocator_SupportIntersectionsTooltip {
            get {
                return GetResourceString("AboutLocator_SupportIntersectionsTooltip");
            }
        }
        
        public static string AboutLocator_SupportSuggestionsTooltip {
            get {
                return GetResourceString("AboutLocator_SupportSuggestionsTooltip");
            }
        }
        
        public static string GeocodingOptions_EndOffsetTooltip {
            get {
                return GetResourceString("GeocodingOptions_EndOffsetTooltip");
            }
        }
        
        public static string GeocodingOptions_EndOffsetUnitsTooltip {
            get {
                return GetResourceString("GeocodingOptions_EndOffsetUnitsTooltip");
            }
        }
        
        public static string GeocodingOptions_IntersectionConnectorsTooltip {
            get {
                return GetResourceString("GeocodingOptions_IntersectionConnectorsTooltip");
            }
        }
        
        public static string GeocodingOptions_LeftSideValueTooltip {
            get {
                return GetResourceString("GeocodingOptions_LeftSideValueTooltip");
            }
        }
        
        public static string GeocodingOptions_MatchIfBestCandidatesTieTooltip {
            get {
                return GetResourceString("GeocodingOptions_MatchIfBestCandidatesTieTooltip");
            }
        }
        
        public static string GeocodingOptions_MatchWithNoZonesTooltip {
            get {
                return GetResourceString("GeocodingOptions_MatchWithNoZonesTooltip");
            }
        }
        
        public static string GeocodingOptions_MatchWithoutHouseNumberTooltip {
            get {
                return GetResourceString("GeocodingOptions_MatchWithoutHouseNumberTooltip");
            }
        }
        
        public static string GeocodingOptions_MinimumCandidateScoreTooltip {
            get {
                return GetResourceString("GeocodingOptions_MinimumCandidateScoreTooltip");
            }
        }
        
        public static string GeocodingOptions_MinimumMatchScoreTooltip {
            get {
                return GetResourceString("GeocodingOptions_MinimumMatchScoreTooltip");
            }
        }
        
        public static string GeocodingOptions_RightSideValueTooltip {
            get {
                return GetResourceString("GeocodingOptions_RightSideValueTooltip");
            }
        }
        
        public static string GeocodingOptions_SideOffsetTooltip {
            get {
                return GetResourceString("GeocodingOptions_SideOffsetTooltip");
            }
        }
        
        public static string GeocodingOptions_SideOffsetUnitsTooltip {
            get {
                return GetResourceString("GeocodingOptions_SideOffsetUnitsTooltip");
            }
        }
        
        public static string GeocodingOptions_SpellingSensitivityTooltip {
            get {
                return GetResourceString("GeocodingOptions_SpellingSensitivityTooltip");
            }
        }
        
        public static string IAF_InputFieldsTooltip {
            get {
                return GetResourceString("IAF_InputFieldsTooltip");
            }
        }
        
        public static string IAF_RecognizedNamesTooltip {
            get {
                return GetResourceString("IAF_RecognizedNamesTooltip");
            }
        }
        
        public static string LocatorOutputs_ReturnDisplayExtentOutputFieldsTooltip {
            get {
                return GetResourceString("LocatorOutputs_ReturnDisplayExtentOutputFieldsTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteElapsedTimeTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteElapsedTimeTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteLocatorSpecificOutputFieldsTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteLocatorSpecificOutputFieldsTooltip");
            }
        }
        
        public static string LocatorOutputs_WritePercentAlongTooltip {
            get {
                return GetResourceString("LocatorOutputs_WritePercentAlongTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteReferenceDataIDfieldTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteReferenceDataIDfieldTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteScorePerComponentTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteScorePerComponentTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteUserSpecifiedAdditionalOutputFieldsTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteUserSpecifiedAdditionalOutputFieldsTooltip");
            }
        }
        
        public static string LocatorOutputs_WriteXandYcoordinatesTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteXandYcoordinatesTooltip");
            }
        }
        
        public static string Performance_DataCacheSizeTooltip {
            get {
                return GetResourceString("Performance_DataCacheSizeTooltip");
            }
        }
        
        public static string Performance_MaximumNumberOfCandidatesTooltip {
            get {
                return GetResourceString("Performance_MaximumNumberOfCandidatesTooltip");
            }
        }
        
        public static string Performance_MaximumNumberOfPerfectCandidatesTooltip {
            get {
                return GetResourceString("Performance_MaximumNumberOfPerfectCandidatesTooltip");
            }
        }
        
        public static string Performance_NumberOfThreadsTooltip {
            get {
                return GetResourceString("Performance_NumberOfThreadsTooltip");
            }
        }
        
        public static string Performance_PresortCacheSizeTooltip {
            get {
                return GetResourceString("Performance_PresortCacheSizeTooltip");
            }
        }
        
        public static string Performance_PresortInputTableByFieldsTooltip {
            get {
                return GetResourceString("Performance_PresortInputTableByFieldsTooltip");
            }
        }
        
        public static string Performance_SearchTimeoutTooltip {
            get {
                return GetResourceString("Performance_SearchTimeoutTooltip");
            }
        }
        
        public static string PNAT_AddressFieldsTooltip {
            get {
                return GetResourceString("PNAT_AddressFieldsTooltip");
            }
        }
        
        public static string PNAT_AliasFieldTooltip {
            get {
                return GetResourceString("PNAT_AliasFieldTooltip");
            }
        }
        
        public static string PNAT_AliasTableTooltip {
            get {
                return GetResourceString("PNAT_AliasTableTooltip");
            }
        }
        
        public static string RDT_FieldMapTooltip {
            get {
                return GetResourceString("RDT_FieldMapTooltip");
            }
        }
        
        public static string RDT_PrimaryTableTooltip {
            get {
                return GetResourceString("RDT_PrimaryTableTooltip");
            }
        }
        
        public static string RDT_StoreRelativePathNamesTooltip {
            get {
                return GetResourceString("RDT_StoreRelativePathNamesTooltip");
            }
        }
        
        public static string SupportSuggestionsLabel {
            get {
                return GetResourceString("SupportSuggestionsLabel");
            }
        }
        
        public static string GeocodingOptions_GeometryFromDisplayFieldsTooltip {
            get {
                return GetResourceString("GeocodingOptions_GeometryFromDisplayFieldsTooltip");
            }
        }
        
        public static string GeocodingOptions_ParityBothValueTooltip {
            get {
                return GetResourceString("GeocodingOptions_ParityBothValueTooltip");
            }
        }
        
        public static string GeocodingOptions_ParityEvenValueTooltip {
            get {
                return GetResourceString("GeocodingOptions_ParityEvenValueTooltip");
            }
        }
        
        public static string GeocodingOptions_ParityOddValueTooltip {
            get {
                return GetResourceString("GeocodingOptions_ParityOddValueTooltip");
            }
        }
        
        public static string GeometryFromDisplayFieldsLabel {
            get {
                return GetResourceString("GeometryFromDisplayFieldsLabel");
            }
        }
        
        public static string ParityBothValueLabel {
            get {
                return GetResourceString("ParityBothValueLabel");
            }
        }
        
        public static string ParityEvenValueLabel {
            get {
                return GetResourceString("ParityEvenValueLabel");
            }
        }
        
        public static string ParityOddValueLabel {
            get {
                return GetResourceString("ParityOddValueLabel");
            }
        }
        
        public static string AddLocateProviderTooltip {
            get {
                return GetResourceString("AddLocateProviderTooltip");
            }
        }
        
        public static string BackToLocatePaneTooltip {
            get {
                return GetResourceString("BackToLocatePaneTooltip");
            }
        }
        
        public static string ConfigureSelectedItemTooltip {
            get {
                return GetResourceString("ConfigureSelectedItemTooltip");
            }
        }
        
        public static string RemoveSelectedItemTooltip {
            get {
                return GetResourceString("RemoveSelectedItemTooltip");
            }
        }
        
        public static string StopCurrentSearchTooltip {
            get {
                return GetResourceString("StopCurrentSearchTooltip");
            }
        }
        
        public static string AddLayerTooltip {
            get {
                return GetResourceString("AddLayerTooltip");
            }
        }
        
        public static string AddLocatorTooltip {
            get {
                return GetResourceString("AddLocatorTooltip");
            }
        }
        
        public static string CaptionAddingLayer {
            get {
                return GetResourceString("CaptionAddingLayer");
            }
        }
        
        public static string CaptionAddingLocator {
            get {
                return GetResourceString("CaptionAddingLocator");
            }
        }
        
        public static string CaptionAliasName {
            get {
                return GetResourceString("CaptionAliasName");
            }
        }
        
        public static string CaptionConfigure {
            get {
                return GetResourceString("CaptionConfigure");
            }
        }
        
        public static string CaptionConfiguringLayer {
            get {
                return GetResourceString("CaptionConfiguringLayer");
            }
        }
        
        public static string CaptionFieldsOptions {
            get {
                return GetResourceString("CaptionFieldsOptions");
            }
        }
        
        public static string CaptionIndexing {
            get {
                return GetResourceString("CaptionIndexing");
            }
        }
        
        public static string CaptionLocate {
            get {
                return GetResourceString("CaptionLocate");
            }
        }
        
        public static string CaptionStartUp {
            get {
                return GetResourceString("CaptionStartUp");
            }
        }
        
        public static string CaptionLocatorProperties {
            get {
                return GetResourceString("CaptionLocatorProperties");
            }
        }
        
        public static string CaptionNewSearch {
            get {
                return GetResourceString("CaptionNewSearch");
            }
        }
        
        public static string CaptionPortalChanging {
            get {
                return GetResourceString("CaptionPortalChanging");
            }
        }
        
        public static string CaptionRemovingLayer {
            get {
                return GetResourceString("CaptionRemovingLayer");
            }
        }
        
        public static string CaptionRemovingLocator {
            get {
                return GetResourceString("CaptionRemovingLocator");
            }
        }
        
        public static string CaptionSearchMode {
            get {
                return GetResourceString("CaptionSearchMode");
            }
        }
        
        public static string FieldContainsSelectionTooltip {
            get {
                return GetResourceString("FieldContainsSelectionTooltip");
            }
        }
        
        public static string FieldEqualsSelectionTooltip {
            get {
                return GetResourceString("FieldEqualsSelectionTooltip");
            }
        }
        
        public static string FieldNoSelectionTooltip {
            get {
                return GetResourceString("FieldNoSelectionTooltip");
            }
        }
        
        public static string FieldValueContains {
            get {
                return GetResourceString("FieldValueContains");
            }
        }
        
        public static string FieldValueExact {
            get {
                return GetResourceString("FieldValueExact");
            }
        }
        
        public static string HeaderAddLayer {
            get {
                return GetResourceString("HeaderAddLayer");
            }
        }
        
        public static string HeaderAddLocator {
            get {
                return GetResourceString("HeaderAddLocator");
            }
        }
        
        public static string IndexingMsg {
            get {
                return GetResourceString("IndexingMsg");
            }
        }
        
        public static string PortalChangingMsg {
            get {
                return GetResourceString("PortalChangingMsg");
            }
        }
        
        public static string PortalLocatorUnavailableMsg {
            get {
                return GetResourceString("PortalLocatorUnavailableMsg");
            }
        }
        
        public static string RemoveLayerTooltip {
            get {
                return GetResourceString("RemoveLayerTooltip");
            }
        }
        
        public static string RemoveLocatorTooltip {
            get {
                return GetResourceString("RemoveLocatorTooltip");
            }
        }
        
        public static string EditLayerTooltip {
            get {
                return GetResourceString("EditLayerTooltip");
            }
        }
        
        public static string EditLocatorTooltip {
            get {
                return GetResourceString("EditLocatorTooltip");
            }
        }
        
        public static string SelectLayerDialogCaption {
            get {
                return GetResourceString("SelectLayerDialogCaption");
            }
        }
        
        public static string AddLocator2ComositeTooltip {
            get {
                return GetResourceString("AddLocator2ComositeTooltip");
            }
        }
        
        public static string MatchAddressCaption {
            get {
                return GetResourceString("MatchAddressCaption");
            }
        }
        
        public static string RematchAddressError {
            get {
                return GetResourceString("RematchAddressError");
            }
        }
        
        public static string ParticipatingLocatorsLabel {
            get {
                return GetResourceString("ParticipatingLocatorsLabel");
            }
        }
        
        public static string EnableDisableLabel {
            get {
                return GetResourceString("EnableDisableLabel");
            }
        }
        
        public static string CompLocatorInfoSection {
            get {
                return GetResourceString("CompLocatorInfoSection");
            }
        }
        
        public static string LocatorAliasNameLabel {
            get {
                return GetResourceString("LocatorAliasNameLabel");
            }
        }
        
        public static string LocatorPathLabel {
            get {
                return GetResourceString("LocatorPathLabel");
            }
        }
        
        public static string CompFieldMappingSection {
            get {
                return GetResourceString("CompFieldMappingSection");
            }
        }
        
        public static string CompGeocodingOptionsSection {
            get {
                return GetResourceString("CompGeocodingOptionsSection");
            }
        }
        
        public static string CompSelectionCriteriaSection {
            get {
                return GetResourceString("CompSelectionCriteriaSection");
            }
        }
        
        public static string UseMultithreadingLabel {
            get {
                return GetResourceString("UseMultithreadingLabel");
            }
        }
        
        public static string SelectionCriteriaTextTooltip {
            get {
                return GetResourceString("SelectionCriteriaTextTooltip");
            }
        }
        
        public static string SelectionCriteriaExpressionTooltip {
            get {
                return GetResourceString("SelectionCriteriaExpressionTooltip");
            }
        }
        
        public static string ParticipatingLocatorsTooltip {
            get {
                return GetResourceString("ParticipatingLocatorsTooltip");
            }
        }
        
        public static string EnableDisableParticipatingLocatorsTooltip {
            get {
                return GetResourceString("EnableDisableParticipatingLocatorsTooltip");
            }
        }
        
        public static string ParticipatingLocatorInfoTooltip {
            get {
                return GetResourceString("ParticipatingLocatorInfoTooltip");
            }
        }
        
        public static string ParticipatingLocatorDisplayNameTooltip {
            get {
                return GetResourceString("ParticipatingLocatorDisplayNameTooltip");
            }
        }
        
        public static string ParticipatingLocatorPathTooltip {
            get {
                return GetResourceString("ParticipatingLocatorPathTooltip");
            }
        }
        
        public static string ParticipatingLocatorFieldMappingTooltip {
            get {
                return GetResourceString("ParticipatingLocatorFieldMappingTooltip");
            }
        }
        
        public static string ParticipatingLocatorGeocodingOptionsTooltip {
            get {
                return GetResourceString("ParticipatingLocatorGeocodingOptionsTooltip");
            }
        }
        
        public static string ParticipatingLocatorSelectionCriteriaTooltip {
            get {
                return GetResourceString("ParticipatingLocatorSelectionCriteriaTooltip");
            }
        }
        
        public static string CompositeUseMultithreadingTooltip {
            get {
                return GetResourceString("CompositeUseMultithreadingTooltip");
            }
        }
        
        public static string GT_BrowseLocatorTitle {
            get {
                return GetResourceString("GT_BrowseLocatorTitle");
            }
        }
        
        public static string GT_BrowseTableTitle {
            get {
                return GetResourceString("GT_BrowseTableTitle");
            }
        }
        
        public static string GT_CategoryHelp {
            get {
                return GetResourceString("GT_CategoryHelp");
            }
        }
        
        public static string GT_CategoryParamName {
            get {
                return GetResourceString("GT_CategoryParamName");
            }
        }
        
        public static string GT_CountryHelp {
            get {
                return GetResourceString("GT_CountryHelp");
            }
        }
        
        public static string GT_CountryParamName {
            get {
                return GetResourceString("GT_CountryParamName");
            }
        }
        
        public static string GT_CountryWorld {
            get {
                return GetResourceString("GT_CountryWorld");
            }
        }
        
        public static string GT_DataField {
            get {
                return GetResourceString("GT_DataField");
            }
        }
        
        public static string GT_ErrorNameExistOnPortal {
            get {
                return GetResourceString("GT_ErrorNameExistOnPortal");
            }
        }
        
        public static string GT_ErrorTableUnavailable {
            get {
                return GetResourceString("GT_ErrorTableUnavailable");
            }
        }
        
        public static string GT_FieldMapHelp {
            get {
                return GetResourceString("GT_FieldMapHelp");
            }
        }
        
        public static string GT_FieldMapParamName {
            get {
                return GetResourceString("GT_FieldMapParamName");
            }
        }
        
        public static string GT_InputTableHelp {
            get {
                return GetResourceString("GT_InputTableHelp");
            }
        }
        
        public static string GT_InvalidPortalURL {
            get {
                return GetResourceString("GT_InvalidPortalURL");
            }
        }
        
        public static string GT_LocatorField {
            get {
                return GetResourceString("GT_LocatorField");
            }
        }
        
        public static string GT_LocatorHelp {
            get {
                return GetResourceString("GT_LocatorHelp");
            }
        }
        
        public static string GT_MessageAddFCToMap {
            get {
                return GetResourceString("GT_MessageAddFCToMap");
            }
        }
        
        public static string GT_MessageConverting {
            get {
                return GetResourceString("GT_MessageConverting");
            }
        }
        
        public static string GT_MessageCreating {
            get {
                return GetResourceString("GT_MessageCreating");
            }
        }
        
        public static string GT_MessageDay {
            get {
                return GetResourceString("GT_MessageDay");
            }
        }
        
        public static string GT_MessageElapsedTime {
            get {
                return GetResourceString("GT_MessageElapsedTime");
            }
        }
        
        public static string GT_MessageError {
            get {
                return GetResourceString("GT_MessageError");
            }
        }
        
        public static string GT_MessageFailed {
            get {
                return GetResourceString("GT_MessageFailed");
            }
        }
        
        public static string GT_MessageGeocodeComplete {
            get {
                return GetResourceString("GT_MessageGeocodeComplete");
            }
        }
        
        public static string GT_MessageHour {
            get {
                return GetResourceString("GT_MessageHour");
            }
        }
        
        public static string GT_MessageMinute {
            get {
                return GetResourceString("GT_MessageMinute");
            }
        }
        
        public static string GT_MessagePreparingParameters {
            get {
                return GetResourceString("GT_MessagePreparingParameters");
            }
        }
        
        public static string GT_MessageRunningGeocodeTable {
            get {
                return GetResourceString("GT_MessageRunningGeocodeTable");
            }
        }
        
        public static string GT_MessageSecond {
            get {
                return GetResourceString("GT_MessageSecond");
            }
        }
        
        public static string GT_MessageSomeError {
            get {
                return GetResourceString("GT_MessageSomeError");
            }
        }
        
        public static string GT_MessageStarting {
            get {
                return GetResourceString("GT_MessageStarting");
            }
        }
        
        public static string GT_MessageSucceeded {
            get {
                return GetResourceString("GT_MessageSucceeded");
            }
        }
        
        public static string GT_MessageTodayAt {
            get {
                return GetResourceString("GT_MessageTodayAt");
            }
        }
        
        public static string GT_MessageUploadingFile {
            get {
                return GetResourceString("GT_MessageUploadingFile");
            }
        }
        
        public static string GT_OutputHelp {
            get {
                return GetResourceString("GT_OutputHelp");
            }
        }
        
        public static string GT_OutputPortalTooltip {
            get {
                return GetResourceString("GT_OutputPortalTooltip");
            }
        }
        
        public static string GT_OutputTitle {
            get {
                return GetResourceString("GT_OutputTitle");
            }
        }
        
        public static string GT_ProgressMessageRunning {
            get {
                return GetResourceString("GT_ProgressMessageRunning");
            }
        }
        
        public static string GT_StartTime {
            get {
                return GetResourceString("GT_StartTime");
            }
        }
        
        public static string GT_StatusConvertingTable2Excel {
            get {
                return GetResourceString("GT_StatusConvertingTable2Excel");
            }
        }
        
        public static string GT_StatusConvertingTable2Table {
            get {
                return GetResourceString("GT_StatusConvertingTable2Table");
            }
        }
        
        public static string GT_StatusCreatingFileGDB {
            get {
                return GetResourceString("GT_StatusCreatingFileGDB");
            }
        }
        
        public static string GT_StatusPreparingParameters {
            get {
                return GetResourceString("GT_StatusPreparingParameters");
            }
        }
        
        public static string GT_StatusProcessing {
            get {
                return GetResourceString("GT_StatusProcessing");
            }
        }
        
        public static string GT_StartRematchTitle {
            get {
                return GetResourceString("GT_StartRematchTitle");
            }
        }
        
        public static string GT_Matched {
            get {
                return GetResourceString("GT_Matched");
            }
        }
        
        public static string GT_Unmatched {
            get {
                return GetResourceString("GT_Unmatched");
            }
        }
        
        public static string GT_Tied {
            get {
                return GetResourceString("GT_Tied");
            }
        }
        
        public static string GT_AverageSpeed {
            get {
                return GetResourceString("GT_AverageSpeed");
            }
        }
        
        public static string GT_StartRematchMsg {
            get {
                return GetResourceString("GT_StartRematchMsg");
            }
        }
        
        public static string GT_RematchDialogRecordsHour {
            get {
                return GetResourceString("GT_RematchDialogRecordsHour");
            }
        }
        
        public static string GT_StatusTableUploading {
            get {
                return GetResourceString("GT_StatusTableUploading");
            }
        }
        
        public static string GT_StatusUploadingFile {
            get {
                return GetResourceString("GT_StatusUploadingFile");
            }
        }
        
        public static string GT_TitleRun {
            get {
                return GetResourceString("GT_TitleRun");
            }
        }
        
        public static string GT_TooltipBrowse {
            get {
                return GetResourceString("GT_TooltipBrowse");
            }
        }
        
        public static string GT_TooltipClose {
            get {
                return GetResourceString("GT_TooltipClose");
            }
        }
        
        public static string GT_TooltipDisabled {
            get {
                return GetResourceString("GT_TooltipDisabled");
            }
        }
        
        public static string GT_TooltipError {
            get {
                return GetResourceString("GT_TooltipError");
            }
        }
        
        public static string GT_TooltipExecute {
            get {
                return GetResourceString("GT_TooltipExecute");
            }
        }
        
        public static string GT_TooltipOptional {
            get {
                return GetResourceString("GT_TooltipOptional");
            }
        }
        
        public static string GT_TooltipRequired {
            get {
                return GetResourceString("GT_TooltipRequired");
            }
        }
        
        public static string GT_TooltipWarning {
            get {
                return GetResourceString("GT_TooltipWarning");
            }
        }
        
        public static string GT_TooltipCredits {
            get {
                return GetResourceString("GT_TooltipCredits");
            }
        }
        
        public static string GT_ErrorFGDBCopyTable {
            get {
                return GetResourceString("GT_ErrorFGDBCopyTable");
            }
        }
        
        public static string GT_ErrorFGDBCreate {
            get {
                return GetResourceString("GT_ErrorFGDBCreate");
            }
        }
        
        public static string GT_ErrorFGDBUpload {
            get {
                return GetResourceString("GT_ErrorFGDBUpload");
            }
        }
        
        public static string ItemDetailsTooltip {
            get {
                return GetResourceString("ItemDetailsTooltip");
            }
        }
        
        public static string GT_OutFCExistsMessage {
            get {
                return GetResourceString("GT_OutFCExistsMessage");
            }
        }
        
        public static string GT_RequiredFieldErrorMessage {
            get {
                return GetResourceString("GT_RequiredFieldErrorMessage");
            }
        }
        
        public static string GT_UploadErrorMessage {
            get {
                return GetResourceString("GT_UploadErrorMessage");
            }
        }
        
        public static string GT_SingleFieldHelp {
            get {
                return GetResourceString("GT_SingleFieldHelp");
            }
        }
        
        public static string GT_SingleFieldName {
            get {
                return GetResourceString("GT_SingleFieldName");
            }
        }
        
        public static string GT_SingleFieldOneField {
            get {
                return GetResourceString("GT_SingleFieldOneField");
            }
        }
        
        public static string GT_SingleFieldSeveralFields {
            get {
                return GetResourceString("GT_SingleFieldSeveralFields");
            }
        }
        
        public static string GT_PreferredLocationTypeHelp {
            get {
                return GetResourceString("GT_PreferredLocationTypeHelp");
            }
        }
        
        public static string GT_PreferredLocationTypeName {
            get {
                return GetResourceString("GT_PreferredLocationTypeName");
            }
        }
        
        public static string GT_OutputFieldsHelp {
            get {
                return GetResourceString("GT_OutputFieldsHelp");
            }
        }
        
        public static string GT_OutputFieldsName {
            get {
                return GetResourceString("GT_OutputFieldsName");
            }
        }
        
        public static string GT_PreferredLocationTypeRooftop {
            get {
                return GetResourceString("GT_PreferredLocationTypeRooftop");
            }
        }
        
        public static string GT_PreferredLocationTypeStreet {
            get {
                return GetResourceString("GT_PreferredLocationTypeStreet");
            }
        }
        
        public static string GT_OutputFieldsAll {
            get {
                return GetResourceString("GT_OutputFieldsAll");
            }
        }
        
        public static string GT_OutputFieldsMinimal {
            get {
                return GetResourceString("GT_OutputFieldsMinimal");
            }
        }
        
        public static string GT_OutputFieldsMinimalPlus {
            get {
                return GetResourceString("GT_OutputFieldsMinimalPlus");
            }
        }
        
        public static string GT_OutputFieldsLocation {
            get {
                return GetResourceString("GT_OutputFieldsLocation");
            }
        }
        
        public static string GT_AddOutput {
            get {
                return GetResourceString("GT_AddOutput");
            }
        }
        
        public static string GT_Title {
            get {
                return GetResourceString("GT_Title");
            }
        }
        
        public static string GT_WizardCompleteTitle {
            get {
                return GetResourceString("GT_WizardCompleteTitle");
            }
        }
        
        public static string GT_WizardCompleteBody {
            get {
                return GetResourceString("GT_WizardCompleteBody");
            }
        }
        
        public static string GT_WizardFinishCaption {
            get {
                return GetResourceString("GT_WizardFinishCaption");
            }
        }
        
        public static string GT_WizardFinishTooltip {
            get {
                return GetResourceString("GT_WizardFinishTooltip");
            }
        }
        
        public static string GT_NextStepTooltip {
            get {
                return GetResourceString("GT_NextStepTooltip");
            }
        }
        
        public static string GT_NextStepCaption {
            get {
                return GetResourceString("GT_NextStepCaption");
            }
        }
        
        public static string GT_PrevStepTooltip {
            get {
                return GetResourceString("GT_PrevStepTooltip");
            }
        }
        
        public static string GT_PrevStepCaption {
            get {
                return GetResourceString("GT_PrevStepCaption");
            }
        }
        
        public static string GT_StartCaption {
            get {
                return GetResourceString("GT_StartCaption");
            }
        }
        
        public static string GT_StartTooltip {
            get {
                return GetResourceString("GT_StartTooltip");
            }
        }
        
        public static string GT_GoToToolCaption {
            get {
                return GetResourceString("GT_GoToToolCaption");
            }
        }
        
        public static string GT_GoToToolTooltip {
            get {
                return GetResourceString("GT_GoToToolTooltip");
            }
        }
        
        public static string GT_StepOneCaption {
            get {
                return GetResourceString("GT_StepOneCaption");
            }
        }
        
        public static string GT_StepOneMsg1 {
            get {
                return GetResourceString("GT_StepOneMsg1");
            }
        }
        
        public static string GT_StepOneMsg2 {
            get {
                return GetResourceString("GT_StepOneMsg2");
            }
        }
        
        public static string GT_StepOneMsg3 {
            get {
                return GetResourceString("GT_StepOneMsg3");
            }
        }
        
        public static string GT_StepOneMsg4 {
            get {
                return GetResourceString("GT_StepOneMsg4");
            }
        }
        
        public static string GT_StepTwoCaption {
            get {
                return GetResourceString("GT_StepTwoCaption");
            }
        }
        
        public static string GT_StepTwoMsg1 {
            get {
                return GetResourceString("GT_StepTwoMsg1");
            }
        }
        
        public static string GT_StepThreeCaption {
            get {
                return GetResourceString("GT_StepThreeCaption");
            }
        }
        
        public static string GT_StepThreeMsg1 {
            get {
                return GetResourceString("GT_StepThreeMsg1");
            }
        }
        
        public static string GT_StepThreeMsg2 {
            get {
                return GetResourceString("GT_StepThreeMsg2");
            }
        }
        
        public static string GT_StepThreeMsg3 {
            get {
                return GetResourceString("GT_StepThreeMsg3");
            }
        }
        
        public static string GT_StepFourCaption {
            get {
                return GetResourceString("GT_StepFourCaption");
            }
        }
        
        public static string GT_StepFourMsg1 {
            get {
                return GetResourceString("GT_StepFourMsg1");
            }
        }
        
        public static string GT_StepFourMsg2 {
            get {
                return GetResourceString("GT_StepFourMsg2");
            }
        }
        
        public static string GT_StepFourMsg3 {
            get {
                return GetResourceString("GT_StepFourMsg3");
            }
        }
        
        public static string GT_StepFourMsg4 {
            get {
                return GetResourceString("GT_StepFourMsg4");
            }
        }
        
        public static string GT_StepFiveCaption {
            get {
                return GetResourceString("GT_StepFiveCaption");
            }
        }
        
        public static string GT_StepFiveMsg1 {
            get {
                return GetResourceString("GT_StepFiveMsg1");
            }
        }
        
        public static string GT_StepFiveMsg2 {
            get {
                return GetResourceString("GT_StepFiveMsg2");
            }
        }
        
        public static string GT_StepSixCaption {
            get {
                return GetResourceString("GT_StepSixCaption");
            }
        }
        
        public static string GT_StepSixMsg1 {
            get {
                return GetResourceString("GT_StepSixMsg1");
            }
        }
        
        public static string GT_StepSixMsg2 {
            get {
                return GetResourceString("GT_StepSixMsg2");
            }
        }
        
        public static string GT_AttributeTableLabel {
            get {
                return GetResourceString("GT_AttributeTableLabel");
            }
        }
        
        public static string GT_AttributeTableTooltip {
            get {
                return GetResourceString("GT_AttributeTableTooltip");
            }
        }
        
        public static string GT_MoveToToolTooltip {
            get {
                return GetResourceString("GT_MoveToToolTooltip");
            }
        }
        
        public static string GT_CreatePortalFolderError {
            get {
                return GetResourceString("GT_CreatePortalFolderError");
            }
        }
        
        public static string GT_CreateFCInFolderError {
            get {
                return GetResourceString("GT_CreateFCInFolderError");
            }
        }
        
        public static string GT_EmptyServiceNameError {
            get {
                return GetResourceString("GT_EmptyServiceNameError");
            }
        }
        
        public static string GT_TooManyFoldersError {
            get {
                return GetResourceString("GT_TooManyFoldersError");
            }
        }
        
        public static string GT_FolderInFolderError {
            get {
                return GetResourceString("GT_FolderInFolderError");
            }
        }
        
        public static string GT_CategoryAllTypes {
            get {
                return GetResourceString("GT_CategoryAllTypes");
            }
        }
        
        public static string GT_CategoryAddresses {
            get {
                return GetResourceString("GT_CategoryAddresses");
            }
        }
        
        public static string GT_CategoryPlacesOfInterest {
            get {
                return GetResourceString("GT_CategoryPlacesOfInterest");
            }
        }
        
        public static string GT_CategoryCoordinates {
            get {
                return GetResourceString("GT_CategoryCoordinates");
            }
        }
        
        public static string GT_EntireWorld {
            get {
                return GetResourceString("GT_EntireWorld");
            }
        }
        
        public static string GT_CannotUseSelectedLocator {
            get {
                return GetResourceString("GT_CannotUseSelectedLocator");
            }
        }
        
        public static string GT_InvalidLocator {
            get {
                return GetResourceString("GT_InvalidLocator");
            }
        }
        
        public static string GT_CountryAndCountryCodeWarning {
            get {
                return GetResourceString("GT_CountryAndCountryCodeWarning");
            }
        }
        
        public static string AliasTableTitle {
            get {
                return GetResourceString("AliasTableTitle");
            }
        }
        
        public static string NoneValue {
            get {
                return GetResourceString("NoneValue");
            }
        }
        
        public static string RecognizedNameNewField {
            get {
                return GetResourceString("RecognizedNameNewField");
            }
        }
        
        public static string MaximumNumberOfSuggestCandidatesLabel {
            get {
                return GetResourceString("MaximumNumberOfSuggestCandidatesLabel");
            }
        }
        
        public static string Performance_MaximumNumberOfSuggestCandidatesTooltip {
            get {
                return GetResourceString("Performance_MaximumNumberOfSuggestCandidatesTooltip");
            }
        }
        
        public static string WriteDispXandDispYcoordinatesLabel {
            get {
                return GetResourceString("WriteDispXandDispYcoordinatesLabel");
            }
        }
        
        public static string LocatorOutputs_WriteDispXandDispYcoordinatesTooltip {
            get {
                return GetResourceString("LocatorOutputs_WriteDispXandDispYcoordinatesTooltip");
            }
        }
        
        public static string ClearExpressionTooltip {
            get {
                return GetResourceString("ClearExpressionTooltip");
            }
        }
        
        public static string VerifyTooltip {
            get {
                return GetResourceString("VerifyTooltip");
            }
        }
        
        public static string GT_StepText {
            get {
                return GetResourceString("GT_StepText");
            }
        }
        
        public static string CompositeNoLocatorsError {
            get {
                return GetResourceString("CompositeNoLocatorsError");
            }
        }
        
        public static string FilterLocateSettingsCaption {
            get {
                return GetResourceString("FilterLocateSettingsCaption");
            }
        }
        
        public static string FilterLocateSettingsTooltip {
            get {
                return GetResourceString("FilterLocateSettingsTooltip");
            }
        }
        
        public static string FilterLayerSearchEqualsCaption {
            get {
                return GetResourceString("FilterLayerSearchEqualsCaption");
            }
        }
        
        public static string FilterLayerSearchEqualsTooltip {
            get {
                return GetResourceString("FilterLayerSearchEqualsTooltip");
            }
        }
        
        public static string FilterLayerSearchContainsCaption {
            get {
                return GetResourceString("FilterLayerSearchContainsCaption");
            }
        }
        
        public static string FilterLayerSearchContainsTooltip {
            get {
                return GetResourceString("FilterLayerSearchContainsTooltip");
            }
        }
        
        public static string FilterLoadingFailureMsg {
            get {
                return GetResourceString("FilterLoadingFailureMsg");
            }
        }
        
        public static string SearchCancelCaption {
            get {
                return GetResourceString("SearchCancelCaption");
            }
        }
        
        public static string SearchCancelMsg {
            get {
                return GetResourceString("SearchCancelMsg");
            }
        }
        
        public static string prpFOneMsg {
            get {
                return GetResourceString("prpFOneMsg");
            }
        }
        
        public static string prpFieldCaptionPrefix {
            get {
                return GetResourceString("prpFieldCaptionPrefix");
            }
        }
        
        public static string prpFieldCaptionSuffix {
            get {
                return GetResourceString("prpFieldCaptionSuffix");
            }
        }
        
        public static string prpCountriesHeader {
            get {
                return GetResourceString("prpCountriesHeader");
            }
        }
        
        public static string prpSelectedCountriesHeader {
            get {
                return GetResourceString("prpSelectedCountriesHeader");
            }
        }
        
        public static string prpAddressTypeHeader {
            get {
                return GetResourceString("prpAddressTypeHeader");
            }
        }
        
        public static string gtSelectedCategoriesCaption {
            get {
                return GetResourceString("gtSelectedCategoriesCaption");
            }
        }
        
        public static string gtGeocodeTableMsg {
            get {
                return GetResourceString("gtGeocodeTableMsg");
            }
        }
        
        public static string gtMultipleFieldCaption {
            get {
                return GetResourceString("gtMultipleFieldCaption");
            }
        }
        
        public static string gtSingleFieldCaption {
            get {
                return GetResourceString("gtSingleFieldCaption");
            }
        }
        
        public static string prpAllCategoriesCaption {
            get {
                return GetResourceString("prpAllCategoriesCaption");
            }
        }
        
        public static string prpSelectedCategoriesCaption {
            get {
                return GetResourceString("prpSelectedCategoriesCaption");
            }
        }
        
        public static string prpAllCountriesCaption {
            get {
                return GetResourceString("prpAllCountriesCaption");
            }
        }
        
        public static string prpSelectedCountriesCaption {
            get {
                return GetResourceString("prpSelectedCountriesCaption");
            }
        }
        
        public static string prpOutputFieldsBatch {
            get {
                return GetResourceString("prpOutputFieldsBatch");
            }
        }
        
        public static string prpOutputFieldsCandidate {
            get {
                return GetResourceString("prpOutputFieldsCandidate");
            }
        }
        
        public static string prpRevGFSelect_DeselectAll {
            get {
                return GetResourceString("prpRevGFSelect_DeselectAll");
            }
        }
        
        public static string prpIntegerExceptionMsg {
            get {
                return GetResourceString("prpIntegerExceptionMsg");
            }
        }
        
        public static string prpDoubleExceptionMsg {
            get {
                return GetResourceString("prpDoubleExceptionMsg");
            }
        }
        
        public static string GT_InvalidTable {
            get {
                return GetResourceString("GT_InvalidTable");
            }
        }
        
        public static string EmptyStringError {
            get {
                return GetResourceString("EmptyStringError");
            }
        }
        
        public static string OutOfRangeError {
            get {
                return GetResourceString("OutOfRangeError");
            }
        }
        
        public static string AddLocateProviderMenuName {
            get {
                return GetResourceString("AddLocateProviderMenuName");
            }
        }
        
        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection");
            }
        }
        
        public static string GT_DeleteUploadedTableStatus {
            get {
                return GetResourceString("GT_DeleteUploadedTableStatus");
            }
        }
        
        public static string GT_DeleteUploadedTableSucceededMsg {
            get {
                return GetResourceString("GT_DeleteUploadedTableSucceededMsg");
            }
        }
        
        public static string GT_DeleteUploadedTableFailedMsg {
            get {
                return GetResourceString("GT_DeleteUploadedTableFailedMsg");
            }
        }
        
        public static string GT_DeleteUploadedTableGeneralFailureMsg {
            get {
                return GetResourceString("GT_DeleteUploadedTableGeneralFailureMsg");
            }
        }
        
        public static string GT_ProgressStatusFailed {
            get {
                return GetResourceString("GT_ProgressStatusFailed");
            }
        }
        
        public static string GT_ProgressStatusSuccess {
            get {
                return GetResourceString("GT_ProgressStatusSuccess");
            }
        }
        
        public static string GT_ProgressStatusWarnings {
            get {
                return GetResourceString("GT_ProgressStatusWarnings");
            }
        }
        
        public static string GT_CreditConsumption {
            get {
                return GetResourceString("GT_CreditConsumption");
            }
        }
        
        public static string GT_ClickForHelp {
            get {
                return GetResourceString("GT_ClickForHelp");
            }
        }
        
        public static string GT_MessageErrorIncompatibleParameters {
            get {
                return GetResourceString("GT_MessageErrorIncompatibleParameters");
            }
        }
        
        public static string LocateGalleryInspect {
            get {
                return GetResourceString("LocateGalleryInspect");
            }
        }
        
        public static string LocateGalleryInspectTooltip {
            get {
                return GetResourceString("LocateGalleryInspectTooltip");
            }
        }
        
        public static string LocateGallerySearch {
            get {
                return GetResourceString("LocateGallerySearch");
            }
        }
        
        public static string LocateGallerySearchTooltip {
            get {
                return GetResourceString("LocateGallerySearchTooltip");
            }
        }
        
        public static string ReverseGeocodePopupNoResults {
            get {
                return GetResourceString("ReverseGeocodePopupNoResults");
            }
        }
        
        public static string AddressInspectorLocatorTooltip {
            get {
                return GetResourceString("AddressInspectorLocatorTooltip");
            }
        }
        
        public static string AddressInspectorTitle {
            get {
                return GetResourceString("AddressInspectorTitle");
            }
        }
        
        public static string LocateGallerySearchLayersTooltip {
            get {
                return GetResourceString("LocateGallerySearchLayersTooltip");
            }
        }
        
        public static string LocateGallerySearchLayers {
            get {
                return GetResourceString("LocateGallerySearchLayers");
            }
        }
        
        public static string RoleFieldMapping {
            get {
                return GetResourceString("RoleFieldMapping");
            }
        }
        
        public static string NoDataAvailable {
            get {
                return GetResourceString("NoDataAvailable");
            }
        }
        
        public static string RDT_RoleColumnHeader {
            get {
                return GetResourceString("RDT_RoleColumnHeader");
            }
        }
        
        public static string RDT_ReferenceDataHeader {
            get {
                return GetResourceString("RDT_ReferenceDataHeader");
            }
        }
        
        public static string CancelButtonText {
            get {
                return GetResourceString("CancelButtonText");
            }
        }
        
        public static string CoordinateSystemPickerTitle {
            get {
                return GetResourceString("CoordinateSystemPickerTitle");
            }
        }
        
        public static string CoordinateSystemPickerTooltip {
            get {
                return GetResourceString("CoordinateSystemPickerTooltip");
            }
        }
        
        public static string OKButtonText {
            get {
                return GetResourceString("OKButtonText");
            }
        }
        
        public static string GT_AttributeTableDisabledTooltip {
            get {
                return GetResourceString("GT_AttributeTableDisabledTooltip");
            }
        }
        
        public static string ShowAllCandidatesLabel {
            get {
                return GetResourceString("ShowAllCandidatesLabel");
            }
        }
        
        public static string SearchWithinLabel {
            get {
                return GetResourceString("SearchWithinLabel");
            }
        }
        
        public static string SW_POIAlias {
            get {
                return GetResourceString("SW_POIAlias");
            }
        }
        
        public static string SW_PointAddressAlias {
            get {
                return GetResourceString("SW_PointAddressAlias");
            }
        }
        
        public static string SW_SubaddressAlias {
            get {
                return GetResourceString("SW_SubaddressAlias");
            }
        }
        
        public static string SW_POIToolTip {
            get {
                return GetResourceString("SW_POIToolTip");
            }
        }
        
        public static string SW_PointAddressToolTip {
            get {
                return GetResourceString("SW_PointAddressToolTip");
            }
        }
        
        public static string SW_SubaddressToolTip {
            get {
                return GetResourceString("SW_SubaddressToolTip");
            }
        }
        
        public static string LoadingLocatorsInfo {
            get {
                return GetResourceString("LoadingLocatorsInfo");
            }
        }
        
        public static string MapIsRequiredInfo {
            get {
                return GetResourceString("MapIsRequiredInfo");
            }
        }
        
        public static string LocateGalleryInspectDisabledTooltip {
            get {
                return GetResourceString("LocateGalleryInspectDisabledTooltip");
            }
        }
        
        public static string AddGraphicError {
            get {
                return GetResourceString("AddGraphicError");
            }
        }
        
        public static string GraphicsLayerCreationError {
            get {
                return GetResourceString("GraphicsLayerCreationError");
            }
        }
        
        public static string LocateGraphicsLayerDefaultName {
            get {
                return GetResourceString("LocateGraphicsLayerDefaultName");
            }
        }
        
        public static string ShowAllCandidatesTooltip {
            get {
                return GetResourceString("ShowAllCandidatesTooltip");
            }
        }
        
        public static string SearchWithinTooltip {
            get {
                return GetResourceString("SearchWithinTooltip");
            }
        }
        
        public static string AddToFeatureClassDialogTitle {
            get {
                return GetResourceString("AddToFeatureClassDialogTitle");
            }
        }
        
        public static string AddToFeatureClassEditOperationMsg {
            get {
                return GetResourceString("AddToFeatureClassEditOperationMsg");
            }
        }
        
        public static string AddToFeatureClassFailedHeader {
            get {
                return GetResourceString("AddToFeatureClassFailedHeader");
            }
        }
        
        public static string AddToFeatureClassInvalidLayer {
            get {
                return GetResourceString("AddToFeatureClassInvalidLayer");
            }
        }
        
        public static string AddToFeatureClassMainErrorMsg {
            get {
                return GetResourceString("AddToFeatureClassMainErrorMsg");
            }
        }
        
        public static string AddToFeatureClassMainErrorTitle {
            get {
                return GetResourceString("AddToFeatureClassMainErrorTitle");
            }
        }
        
        public static string AddToFeatureClassSelectionError {
            get {
                return GetResourceString("AddToFeatureClassSelectionError");
            }
        }
        
        public static string CreateNewFeatureClassButtonLabel {
            get {
                return GetResourceString("CreateNewFeatureClassButtonLabel");
            }
        }
        
        public static string CreateNewFeatureClassErrorMsg {
            get {
                return GetResourceString("CreateNewFeatureClassErrorMsg");
            }
        }
        
        public static string CreateNewFeatureClassErrorTitle {
            get {
                return GetResourceString("CreateNewFeatureClassErrorTitle");
            }
        }
        
        public static string CreateNewFeatureClassFinalizingProgressorMsg {
            get {
                return GetResourceString("CreateNewFeatureClassFinalizingProgressorMsg");
            }
        }
        
        public static string CreateNewFeatureClassProgressorMsg {
            get {
                return GetResourceString("CreateNewFeatureClassProgressorMsg");
            }
        }
        
        public static string UpdateLayerSearchable {
            get {
                return GetResourceString("UpdateLayerSearchable");
            }
        }
        
        public static string AddressInspectorInstructionMessage {
            get {
                return GetResourceString("AddressInspectorInstructionMessage");
            }
        }
        
        public static string AddressInspectorTitleTooltip {
            get {
                return GetResourceString("AddressInspectorTitleTooltip");
            }
        }
        
        public static string HelpTooltip {
            get {
                return GetResourceString("HelpTooltip");
            }
        }
        
        public static string AddDataFailedLocator {
            get {
                return GetResourceString("AddDataFailedLocator");
            }
        }
        
        public static string GeocodingFallbackOrderLabel {
            get {
                return GetResourceString("GeocodingFallbackOrderLabel");
            }
        }
        
        public static string AddressInspectorTitleTooltip2 {
            get {
                return GetResourceString("AddressInspectorTitleTooltip2");
            }
        }
        
        public static string DisableReverseGeocoding {
            get {
                return GetResourceString("DisableReverseGeocoding");
            }
        }
        
        public static string PreferredLabelValueAsDefined {
            get {
                return GetResourceString("PreferredLabelValueAsDefined");
            }
        }
        
        public static string EGL_IAFRecognizedNamesTooltip {
            get {
                return GetResourceString("EGL_IAFRecognizedNamesTooltip");
            }
        }
        
        public static string DataSourceConnectionBroken {
            get {
                return GetResourceString("DataSourceConnectionBroken");
            }
        }
        
        public static string LocateFS_AllFieldsMenuItem {
            get {
                return GetResourceString("LocateFS_AllFieldsMenuItem");
            }
        }
        
        public static string LocateFS_FilterAll {
            get {
                return GetResourceString("LocateFS_FilterAll");
            }
        }
        
        public static string LocateFS_FilterAllTooltip {
            get {
                return GetResourceString("LocateFS_FilterAllTooltip");
            }
        }
        
        public static string LocateFS_FilterExtent {
            get {
                return GetResourceString("LocateFS_FilterExtent");
            }
        }
        
        public static string LocateFS_FilterExtentTooltip {
            get {
                return GetResourceString("LocateFS_FilterExtentTooltip");
            }
        }
        
        public static string LocateFS_FilterVisible {
            get {
                return GetResourceString("LocateFS_FilterVisible");
            }
        }
        
        public static string LocateFS_FilterVisibleExtent {
            get {
                return GetResourceString("LocateFS_FilterVisibleExtent");
            }
        }
        
        public static string LocateFS_FilterVisibleExtentTooltip {
            get {
                return GetResourceString("LocateFS_FilterVisibleExtentTooltip");
            }
        }
        
        public static string LocateFS_FilterVisibleTooltip {
            get {
                return GetResourceString("LocateFS_FilterVisibleTooltip");
            }
        }
        
        public static string LocateFS_LayersAll {
            get {
                return GetResourceString("LocateFS_LayersAll");
            }
        }
        
        public static string LocateFS_LayersAllTooltip {
            get {
                return GetResourceString("LocateFS_LayersAllTooltip");
            }
        }
        
        public static string LocateFS_LayersSingle {
            get {
                return GetResourceString("LocateFS_LayersSingle");
            }
        }
        
        public static string LocateFS_LayersSIngleTooltip {
            get {
                return GetResourceString("LocateFS_LayersSIngleTooltip");
            }
        }
        
        public static string LocateFS_ModeContains {
            get {
                return GetResourceString("LocateFS_ModeContains");
            }
        }
        
        public static string LocateFS_ModeContainsTooltip {
            get {
                return GetResourceString("LocateFS_ModeContainsTooltip");
            }
        }
        
        public static string LocateFS_ModeStartsWith {
            get {
                return GetResourceString("LocateFS_ModeStartsWith");
            }
        }
        
        public static string LocateFS_ModeStartsWithTooltip {
            get {
                return GetResourceString("LocateFS_ModeStartsWithTooltip");
            }
        }
        
        public static string LocateFS_ModeEnhanced {
            get {
                return GetResourceString("LocateFS_ModeEnhanced");
            }
        }
        
        public static string LocateFS_ModeEnhancedTooltip {
            get {
                return GetResourceString("LocateFS_ModeEnhancedTooltip");
            }
        }
        
        public static string LocateFS_ModeExact {
            get {
                return GetResourceString("LocateFS_ModeExact");
            }
        }
        
        public static string LocateFS_ModeExactTooltip {
            get {
                return GetResourceString("LocateFS_ModeExactTooltip");
            }
        }
        
        public static string LocateFS_SearchAllLayersHint {
            get {
                return GetResourceString("LocateFS_SearchAllLayersHint");
            }
        }
        
        public static string ResultOrder_CustomTooltip {
            get {
                return GetResourceString("ResultOrder_CustomTooltip");
            }
        }
        
        public static string ResultOrder_LocatorTooltip {
            get {
                return GetResourceString("ResultOrder_LocatorTooltip");
            }
        }
        
        public static string ResultOrder_RoleScoreTooltip {
            get {
                return GetResourceString("ResultOrder_RoleScoreTooltip");
            }
        }
        
        public static string ResultOrder_Select {
            get {
                return GetResourceString("ResultOrder_Select");
            }
        }
        
        public static string ResultOrder_SelectCustomOrder {
            get {
                return GetResourceString("ResultOrder_SelectCustomOrder");
            }
        }
        
        public static string ResultOrder_SelectLocatorOrder {
            get {
                return GetResourceString("ResultOrder_SelectLocatorOrder");
            }
        }
        
        public static string ResultOrder_SelectRoleScoreOrder {
            get {
                return GetResourceString("ResultOrder_SelectRoleScoreOrder");
            }
        }
        
        public static string ResultOrder_SelectTooltip {
            get {
                return GetResourceString("ResultOrder_SelectTooltip");
            }
        }
        
        public static string ResultOrder_LocatorOrderHeader {
            get {
                return GetResourceString("ResultOrder_LocatorOrderHeader");
            }
        }
        
        public static string ResultOrder_RoleHeader {
            get {
                return GetResourceString("ResultOrder_RoleHeader");
            }
        }
        
        public static string ResultOrder_RoleLocatorHeader {
            get {
                return GetResourceString("ResultOrder_RoleLocatorHeader");
            }
        }
        
        public static string GenericUnsupportedLocator {
            get {
                return GetResourceString("GenericUnsupportedLocator");
            }
        }
        
        public static string GenericUnsupportedLocatorSelected {
            get {
                return GetResourceString("GenericUnsupportedLocatorSelected");
            }
        }
        
        public static string AddToFeatureClassErrorInvalidCredentials {
            get {
                return GetResourceString("AddToFeatureClassErrorInvalidCredentials");
            }
        }
        
        public static string AddToFeatureClassErrorCreationError {
            get {
                return GetResourceString("AddToFeatureClassErrorCreationError");
            }
        }
        
        public static string AddToFeatureClassErrorEditOperationFailed {
            get {
                return GetResourceString("AddToFeatureClassErrorEditOperationFailed");
            }
        }
        
        public static string AddToFeatureClassErrorInvalidFeatureClass {
            get {
                return GetResourceString("AddToFeatureClassErrorInvalidFeatureClass");
            }
        }
        
        public static string AddToFeatureClassErrorNoMap {
            get {
                return GetResourceString("AddToFeatureClassErrorNoMap");
            }
        }
        
        public static string RemovingConfiguredLayerMessage {
            get {
                return GetResourceString("RemovingConfiguredLayerMessage");
            }
        }
        
        public static string CaptionRemovingTable {
            get {
                return GetResourceString("CaptionRemovingTable");
            }
        }
        
        public static string RemovingConfiguredTableMessage {
            get {
                return GetResourceString("RemovingConfiguredTableMessage");
            }
        }
        
        public static string AddToFeatureClassJoinedTableError {
            get {
                return GetResourceString("AddToFeatureClassJoinedTableError");
            }
        }
        
        public static string AddToFeatureClassPrivilegeError {
            get {
                return GetResourceString("AddToFeatureClassPrivilegeError");
            }
        }
        
        public static string GT_SingleFieldOneFieldAndCountryField {
            get {
                return GetResourceString("GT_SingleFieldOneFieldAndCountryField");
            }
        }
        
        public static string GT_MessageErrorShapeOutputIsNotSupported {
            get {
                return GetResourceString("GT_MessageErrorShapeOutputIsNotSupported");
            }
        }
        
        public static string GT_EstimateCreditBanner_HyperLink_Prefix {
            get {
                return GetResourceString("GT_EstimateCreditBanner_HyperLink_Prefix");
            }
        }
        
        public static string GT_EstimateCreditBanner_HyperLink {
            get {
                return GetResourceString("GT_EstimateCreditBanner_HyperLink");
            }
        }
        
        public static string GT_EstimateCreditBanner_Result {
            get {
                return GetResourceString("GT_EstimateCreditBanner_Result");
            }
        }
        
        public static string GT_EstimateCreditAndAvailableBanner_Result {
            get {
                return GetResourceString("GT_EstimateCreditAndAvailableBanner_Result");
            }
        }
        
        public static string GT_EstimateCreditBanner_Wait {
            get {
                return GetResourceString("GT_EstimateCreditBanner_Wait");
            }
        }
        
        public static string GT_EstimateCreditBanner_HyperLinkTT {
            get {
                return GetResourceString("GT_EstimateCreditBanner_HyperLinkTT");
            }
        }
        
        public static string GT_EstimateCreditBanner_CreditsUnavailable {
            get {
                return GetResourceString("GT_EstimateCreditBanner_CreditsUnavailable");
            }
        }
        
        public static string GT_EstimateCreditBanner_EstimateBeforeRunning {
            get {
                return GetResourceString("GT_EstimateCreditBanner_EstimateBeforeRunning");
            }
        }
        
        public static string GT_EstimateCreditBanner_InsufficientCredits {
            get {
                return GetResourceString("GT_EstimateCreditBanner_InsufficientCredits");
            }
        }
        
        public static string LPOptionsGroup_Display {
            get {
                return GetResourceString("LPOptionsGroup_Display");
            }
        }
        
        public static string LPOptionsGroup_Match {
            get {
                return GetResourceString("LPOptionsGroup_Match");
            }
        }
        
        public static string LPOptionsGroup_Reverse {
            get {
                return GetResourceString("LPOptionsGroup_Reverse");
            }
        }
        
        public static string LPOptionsGroup_Suggest {
            get {
                return GetResourceString("LPOptionsGroup_Suggest");
            }
        }
        
        public static string GT_TableNameInvalid {
            get {
                return GetResourceString("GT_TableNameInvalid");
            }
        }
        
        public static string GT_TableErrorTitle {
            get {
                return GetResourceString("GT_TableErrorTitle");
            }
        }
        
        public static string EmptyLocViewNameError {
            get {
                return GetResourceString("EmptyLocViewNameError");
            }
        }
        
        public static string LocatorViewTitle {
            get {
                return GetResourceString("LocatorViewTitle");
            }
        }
        
        public static string NumThreadsManual {
            get {
                return GetResourceString("NumThreadsManual");
            }
        }
        
        public static string NumThreadsAuto {
            get {
                return GetResourceString("NumThreadsAuto");
            }
        }
        
        public static string AddToFeatureClassEditsErrorMsg {
            get {
                return GetResourceString("AddToFeatureClassEditsErrorMsg");
            }
        }
        
        public static string GT_CapabilityMsg {
            get {
                return GetResourceString("GT_CapabilityMsg");
            }
        }
        
        public static string GT_CapabilityTitle {
            get {
                return GetResourceString("GT_CapabilityTitle");
            }
        }
        
        public static string NoneStr {
            get {
                return GetResourceString("NoneStr");
            }
        }
        
        public static string prpSearchWithinSelected {
            get {
                return GetResourceString("prpSearchWithinSelected");
            }
        }
        
        public static string AddDataFromPathFailure {
            get {
                return GetResourceString("AddDataFromPathFailure");
            }
        }
        
        public static string GT_MinRowsBatchAGOLError {
            get {
                return GetResourceString("GT_MinRowsBatchAGOLError");
            }
        }
    }
}
