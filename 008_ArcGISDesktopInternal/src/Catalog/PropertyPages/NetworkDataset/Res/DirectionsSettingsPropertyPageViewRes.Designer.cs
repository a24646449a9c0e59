namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DirectionsSettingsPropertyPageViewRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.PropertyPages.NetworkDataset.DirectionsSettings.DirectionsSettingsPropertyPageViewRes", typeof(DirectionsSettingsPropertyPageViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, cultureInfo);

            for (int index = 0; index < tokens.Length; index += 2)
            {
                value = value.Replace(tokens[index], tokens[index + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return value;
        }

        public static string DirectionsSettings_HelpLinkDescription {
            get {
                return GetResourceString("DirectionsSettings_HelpLinkDescription");
            }
        }

        public static string FieldMappings_Header {
            get {
                return GetResourceString("FieldMappings_Header");
            }
        }

        public static string FieldMappings_Description {
            get {
                return GetResourceString("FieldMappings_Description");
            }
        }

        public static string FieldMappings_HelpLinkDescription {
            get {
                return GetResourceString("FieldMappings_HelpLinkDescription");
            }
        }

        public static string FieldMappings_SubPageHeaderWithAccessKey {
            get {
                return GetResourceString("FieldMappings_SubPageHeaderWithAccessKey");
            }
        }

        public static string General_HelpLinkDescription {
            get {
                return GetResourceString("General_HelpLinkDescription");
            }
        }

        public static string General_SubPageHeaderWithAccessKey {
            get {
                return GetResourceString("General_SubPageHeaderWithAccessKey");
            }
        }

        public static string Landmarks_Header {
            get {
                return GetResourceString("Landmarks_Header");
            }
        }

        public static string Landmarks_Spatial_DefaultSearchTolerance {
            get {
                return GetResourceString("Landmarks_Spatial_DefaultSearchTolerance");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsTooltipHeader {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsTooltipHeader");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsHeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsHeaderWithAccessKey");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsTooltip {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsTooltip");
            }
        }

        public static string Landmarks_Reference_PropertyAssignmentSetsTooltipHeader {
            get {
                return GetResourceString("Landmarks_Reference_PropertyAssignmentSetsTooltipHeader");
            }
        }

        public static string Landmarks_Reference_PropertyAssignmentSetsHeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_Reference_PropertyAssignmentSetsHeaderWithAccessKey");
            }
        }

        public static string Landmarks_Reference_PropertyAssignmentSetsTooltip {
            get {
                return GetResourceString("Landmarks_Reference_PropertyAssignmentSetsTooltip");
            }
        }

        public static string Landmarks_HelpLinkDescription {
            get {
                return GetResourceString("Landmarks_HelpLinkDescription");
            }
        }

        public static string Landmarks_SubPageHeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_SubPageHeaderWithAccessKey");
            }
        }

        public static string General_AttributePropertyAssignment_DataGrid_Property_Header {
            get {
                return GetResourceString("General_AttributePropertyAssignment_DataGrid_Property_Header");
            }
        }

        public static string Landmarks_ManageFieldMappings_DataGrid_LandmarksFeatures_Header {
            get {
                return GetResourceString("Landmarks_ManageFieldMappings_DataGrid_LandmarksFeatures_Header");
            }
        }

        public static string Landmarks_ManageFieldMappings_DataGrid_LabelField_Header {
            get {
                return GetResourceString("Landmarks_ManageFieldMappings_DataGrid_LabelField_Header");
            }
        }

        public static string Landmarks_ManageFieldMappings_DataGrid_LevelField_Header {
            get {
                return GetResourceString("Landmarks_ManageFieldMappings_DataGrid_LevelField_Header");
            }
        }

        public static string General_AttributePropertyAssignment_DataGrid_Value_Header {
            get {
                return GetResourceString("General_AttributePropertyAssignment_DataGrid_Value_Header");
            }
        }

        public static string General_AttributePropertyAssignment_Value_Header {
            get {
                return GetResourceString("General_AttributePropertyAssignment_Value_Header");
            }
        }

        public static string General_AttributePropertyAssignment_Value_Description {
            get {
                return GetResourceString("General_AttributePropertyAssignment_Value_Description");
            }
        }

        public static string General_AttributePropertyAssignment_Value_DisabledTooltip {
            get {
                return GetResourceString("General_AttributePropertyAssignment_Value_DisabledTooltip");
            }
        }

        public static string General_AttributePropertyAssignment_BuiltinDefaultCost_Length {
            get {
                return GetResourceString("General_AttributePropertyAssignment_BuiltinDefaultCost_Length");
            }
        }

        public static string General_AttributePropertyAssignment_BuiltinDefaultCost_Time {
            get {
                return GetResourceString("General_AttributePropertyAssignment_BuiltinDefaultCost_Time");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DataGrid_Property_Header {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DataGrid_Property_Header");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DataGrid_Value_Header {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DataGrid_Value_Header");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_Value_Header {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_Value_Header");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_Value_Description {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_Value_Description");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_Value_DisabledTooltip {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_Value_DisabledTooltip");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostFeatures {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostFeatures");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostStreetsTable {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DisplayName_SignpostStreetsTable");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DisplayName_RoadSplitsTable {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DisplayName_RoadSplitsTable");
            }
        }

        public static string FieldMappings_NamePart_PrefixDirection {
            get {
                return GetResourceString("FieldMappings_NamePart_PrefixDirection");
            }
        }

        public static string FieldMappings_NamePart_PrefixType {
            get {
                return GetResourceString("FieldMappings_NamePart_PrefixType");
            }
        }

        public static string FieldMappings_NamePart_BaseName {
            get {
                return GetResourceString("FieldMappings_NamePart_BaseName");
            }
        }

        public static string FieldMappings_NamePart_SuffixType {
            get {
                return GetResourceString("FieldMappings_NamePart_SuffixType");
            }
        }

        public static string FieldMappings_NamePart_SuffixDirection {
            get {
                return GetResourceString("FieldMappings_NamePart_SuffixDirection");
            }
        }

        public static string FieldMappings_NamePart_HighwayDirection {
            get {
                return GetResourceString("FieldMappings_NamePart_HighwayDirection");
            }
        }

        public static string FieldMappings_NamePart_FullName {
            get {
                return GetResourceString("FieldMappings_NamePart_FullName");
            }
        }

        public static string FieldMappings_NamePart_Language {
            get {
                return GetResourceString("FieldMappings_NamePart_Language");
            }
        }

        public static string FieldMappings_MasterDataGrid_NameHeader {
            get {
                return GetResourceString("FieldMappings_MasterDataGrid_NameHeader");
            }
        }

        public static string FieldMappings_MasterDataGrid_FieldHeader {
            get {
                return GetResourceString("FieldMappings_MasterDataGrid_FieldHeader");
            }
        }

        public static string FieldMappings_SourceFieldAssignmentHeader {
            get {
                return GetResourceString("FieldMappings_SourceFieldAssignmentHeader");
            }
        }

        public static string FieldMappings_SourceFieldAssignmentDescription {
            get {
                return GetResourceString("FieldMappings_SourceFieldAssignmentDescription");
            }
        }

        public static string FieldMappings_SourceFieldAssignmentDisabledTooltip {
            get {
                return GetResourceString("FieldMappings_SourceFieldAssignmentDisabledTooltip");
            }
        }

        public static string FieldMappings_GroupNameSet_Auxiliary {
            get {
                return GetResourceString("FieldMappings_GroupNameSet_Auxiliary");
            }
        }

        public static string FieldMappings_GroupNameSet_FirstAlternate {
            get {
                return GetResourceString("FieldMappings_GroupNameSet_FirstAlternate");
            }
        }

        public static string FieldMappings_GroupNameSet_NthAlternateFormat1Arg {
            get {
                return GetResourceString("FieldMappings_GroupNameSet_NthAlternateFormat1Arg");
            }
        }

        public static string FieldMappings_GroupNameSet_Primary {
            get {
                return GetResourceString("FieldMappings_GroupNameSet_Primary");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsDataGrid_GuidanceType_Header {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsDataGrid_GuidanceType_Header");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsDataGrid_EdgeNetworkSource_Header {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsDataGrid_EdgeNetworkSource_Header");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsDataGrid_LabelField_Header {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsDataGrid_LabelField_Header");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsDataGrid_LevelField_Header {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsDataGrid_LevelField_Header");
            }
        }

        public static string Landmarks_Spatial_PropertyAssignmentSetsDataGrid_CustomSearchTolerance_Header {
            get {
                return GetResourceString("Landmarks_Spatial_PropertyAssignmentSetsDataGrid_CustomSearchTolerance_Header");
            }
        }

        public static string General_IsActiveWithAccessKey {
            get {
                return GetResourceString("General_IsActiveWithAccessKey");
            }
        }

        public static string General_IsActiveTooltipHeader {
            get {
                return GetResourceString("General_IsActiveTooltipHeader");
            }
        }

        public static string General_IsActiveTooltip {
            get {
                return GetResourceString("General_IsActiveTooltip");
            }
        }

        public static string General_NetworkAttributePropertyAssignmentsTooltipHeader {
            get {
                return GetResourceString("General_NetworkAttributePropertyAssignmentsTooltipHeader");
            }
        }

        public static string General_NetworkAttributePropertyAssignmentsTooltip {
            get {
                return GetResourceString("General_NetworkAttributePropertyAssignmentsTooltip");
            }
        }

        public static string General_NetworkAttributePropertyAssignmentsHeaderWithAccessKey {
            get {
                return GetResourceString("General_NetworkAttributePropertyAssignmentsHeaderWithAccessKey");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignmentsTooltipHeader {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignmentsTooltipHeader");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignmentsTooltip {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignmentsTooltip");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignmentsHeaderWithAccessKey {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignmentsHeaderWithAccessKey");
            }
        }

        public static string FieldMappings_Info_Directions_Not_IsActive {
            get {
                return GetResourceString("FieldMappings_Info_Directions_Not_IsActive");
            }
        }

        public static string Landmarks_Not_IsActive_Info {
            get {
                return GetResourceString("Landmarks_Not_IsActive_Info");
            }
        }

        public static string FieldMappings_NumberOfAlternateNamesHeader {
            get {
                return GetResourceString("FieldMappings_NumberOfAlternateNamesHeader");
            }
        }

        public static string Landmarks_Spatial_AddRemoveDialog_Title {
            get {
                return GetResourceString("Landmarks_Spatial_AddRemoveDialog_Title");
            }
        }

        public static string Landmarks_Reference_AddRemoveDialog_Title {
            get {
                return GetResourceString("Landmarks_Reference_AddRemoveDialog_Title");
            }
        }

        public static string Landmarks_GuidanceType_LocalizedName_Turn {
            get {
                return GetResourceString("Landmarks_GuidanceType_LocalizedName_Turn");
            }
        }

        public static string Landmarks_AddRemoveReference_Header {
            get {
                return GetResourceString("Landmarks_AddRemoveReference_Header");
            }
        }

        public static string Landmarks_AddRemoveReference_ExpanderTooltipHeader {
            get {
                return GetResourceString("Landmarks_AddRemoveReference_ExpanderTooltipHeader");
            }
        }

        public static string Landmarks_AddRemoveReference_HeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_AddRemoveReference_HeaderWithAccessKey");
            }
        }

        public static string Landmarks_AddRemoveReference_ExpanderTooltip {
            get {
                return GetResourceString("Landmarks_AddRemoveReference_ExpanderTooltip");
            }
        }

        public static string Landmarks_AddRemoveSpatial_Header {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_Header");
            }
        }

        public static string Landmarks_AddRemoveSpatial_ConfirmationGuidanceExpanderTooltipHeader {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_ConfirmationGuidanceExpanderTooltipHeader");
            }
        }

        public static string Landmarks_AddRemoveSpatial_ConfirmationGuidanceHeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_ConfirmationGuidanceHeaderWithAccessKey");
            }
        }

        public static string Landmarks_AddRemoveSpatial_ConfirmationGuidanceExpanderTooltip {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_ConfirmationGuidanceExpanderTooltip");
            }
        }

        public static string Landmarks_AddRemoveSpatial_TurnGuidanceExpanderTooltipHeader {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_TurnGuidanceExpanderTooltipHeader");
            }
        }

        public static string Landmarks_AddRemoveSpatial_TurnGuidanceHeaderWithAccessKey {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_TurnGuidanceHeaderWithAccessKey");
            }
        }

        public static string Landmarks_AddRemoveSpatial_TurnGuidanceExpanderTooltip {
            get {
                return GetResourceString("Landmarks_AddRemoveSpatial_TurnGuidanceExpanderTooltip");
            }
        }

        public static string Landmarks_GuidanceType_LocalizedName_Confirmation {
            get {
                return GetResourceString("Landmarks_GuidanceType_LocalizedName_Confirmation");
            }
        }

        public static string Landmarks_GuidanceType_LocalizedName_Verbose_Turn {
            get {
                return GetResourceString("Landmarks_GuidanceType_LocalizedName_Verbose_Turn");
            }
        }

        public static string Landmarks_GuidanceType_LocalizedName_Verbose_Confirmation {
            get {
                return GetResourceString("Landmarks_GuidanceType_LocalizedName_Verbose_Confirmation");
            }
        }

        public static string Landmarks_DatasetName_HeaderValuePairFormat1Arg {
            get {
                return GetResourceString("Landmarks_DatasetName_HeaderValuePairFormat1Arg");
            }
        }

        public static string Landmarks_Spatial_DataSourceNameAdornedWithGuidanceTypeFormat2Arg {
            get {
                return GetResourceString("Landmarks_Spatial_DataSourceNameAdornedWithGuidanceTypeFormat2Arg");
            }
        }

        public static string Landmarks_Spatial_AddRemoveDialog_CommandCaption {
            get {
                return GetResourceString("Landmarks_Spatial_AddRemoveDialog_CommandCaption");
            }
        }

        public static string Landmarks_Reference_AddRemoveDialog_CommandCaption {
            get {
                return GetResourceString("Landmarks_Reference_AddRemoveDialog_CommandCaption");
            }
        }

        public static string Landmarks_Spatial_ManageSpatialFieldMappingSetsDialog_CommandCaption {
            get {
                return GetResourceString("Landmarks_Spatial_ManageSpatialFieldMappingSetsDialog_CommandCaption");
            }
        }

        public static string Landmarks_Spatial_ManageSpatialFieldMappingSetsDialog_Title {
            get {
                return GetResourceString("Landmarks_Spatial_ManageSpatialFieldMappingSetsDialog_Title");
            }
        }

        public static string Landmarks_Reference_DataSource_Header {
            get {
                return GetResourceString("Landmarks_Reference_DataSource_Header");
            }
        }

        public static string FieldMappings_Error_MissingRequiredAuxiliaryFieldMapping {
            get {
                return GetResourceString("FieldMappings_Error_MissingRequiredAuxiliaryFieldMapping");
            }
        }

        public static string FieldMappings_Error_NoEdgeSourceWithPrimaryBaseNameFieldMapping {
            get {
                return GetResourceString("FieldMappings_Error_NoEdgeSourceWithPrimaryBaseNameFieldMapping");
            }
        }

        public static string FieldMappings_Error_IncompletePairedAuxiliaryFieldProperties {
            get {
                return GetResourceString("FieldMappings_Error_IncompletePairedAuxiliaryFieldProperties");
            }
        }

        public static string General_Error_IncompletePairedAuxiliaryDataSourceProperties {
            get {
                return GetResourceString("General_Error_IncompletePairedAuxiliaryDataSourceProperties");
            }
        }

        public static string FieldMappings_Message_Format2ArgBaseMessageAndSourceNames {
            get {
                return GetResourceString("FieldMappings_Message_Format2ArgBaseMessageAndSourceNames");
            }
        }

        public static string FieldMappings_Warning_NetworkSourceWithPrimaryFieldMappingsExcludesBaseName {
            get {
                return GetResourceString("FieldMappings_Warning_NetworkSourceWithPrimaryFieldMappingsExcludesBaseName");
            }
        }

        public static string General_Error_AttributeMappings_PropertyWithRequiredUnsetAttributeMappings {
            get {
                return GetResourceString("General_Error_AttributeMappings_PropertyWithRequiredUnsetAttributeMappings");
            }
        }

        public static string General_Error_AuxiliaryDataSourceMappings_PropertyWithRequiredUnsetAuxiliaryDataSourceMappings {
            get {
                return GetResourceString("General_Error_AuxiliaryDataSourceMappings_PropertyWithRequiredUnsetAuxiliaryDataSourceMappings");
            }
        }

        public static string General_Message_AttributeMappings_Format2ArgBaseMessageAndPropertyNames {
            get {
                return GetResourceString("General_Message_AttributeMappings_Format2ArgBaseMessageAndPropertyNames");
            }
        }

        public static string General_Message_AuxiliaryDataSourceMappings_Format2ArgBaseMessageAndPropertyNames {
            get {
                return GetResourceString("General_Message_AuxiliaryDataSourceMappings_Format2ArgBaseMessageAndPropertyNames");
            }
        }

        public static string General_Info_Directions_Not_IsActive {
            get {
                return GetResourceString("General_Info_Directions_Not_IsActive");
            }
        }

        public static string Landmarks_Info_Directions_Not_IsActive {
            get {
                return GetResourceString("Landmarks_Info_Directions_Not_IsActive");
            }
        }

        public static string Landmarks_Info_Spatial_NoCandidateLandmarksToAddOrRemove {
            get {
                return GetResourceString("Landmarks_Info_Spatial_NoCandidateLandmarksToAddOrRemove");
            }
        }

        public static string Landmarks_Info_Reference_NoCandidateLandmarksToAddOrRemove {
            get {
                return GetResourceString("Landmarks_Info_Reference_NoCandidateLandmarksToAddOrRemove");
            }
        }

        public static string Landmarks_Warning_SpatialLandmarkNonPositiveCustomSearchTolerance {
            get {
                return GetResourceString("Landmarks_Warning_SpatialLandmarkNonPositiveCustomSearchTolerance");
            }
        }

        public static string General_LocalizedStreetNames_Header {
            get {
                return GetResourceString("General_LocalizedStreetNames_Header");
            }
        }

        public static string General_LocalizedStreetNames_Tooltip {
            get {
                return GetResourceString("General_LocalizedStreetNames_Tooltip");
            }
        }

        public static string General_LocalizedStreetNames_HeaderWithAccessKey {
            get {
                return GetResourceString("General_LocalizedStreetNames_HeaderWithAccessKey");
            }
        }

        public static string General_LocalizedStreetNames_OptionsHeader {
            get {
                return GetResourceString("General_LocalizedStreetNames_OptionsHeader");
            }
        }

        public static string General_LocalizedStreetNames_AllAvailableLanguages {
            get {
                return GetResourceString("General_LocalizedStreetNames_AllAvailableLanguages");
            }
        }

        public static string General_LocalizedStreetNames_PreferredOutputDirectionsLanguageOnly {
            get {
                return GetResourceString("General_LocalizedStreetNames_PreferredOutputDirectionsLanguageOnly");
            }
        }

        public static string General_AuxiliaryDataSourcePropertyAssignment_DisplayName_AbbreviationsTable {
            get {
                return GetResourceString("General_AuxiliaryDataSourcePropertyAssignment_DisplayName_AbbreviationsTable");
            }
        }

        public static string FieldMappings_NamePart_NameClass {
            get {
                return GetResourceString("FieldMappings_NamePart_NameClass");
            }
        }

        public static string General_Customization_HeaderWithAccessKey {
            get {
                return GetResourceString("General_Customization_HeaderWithAccessKey");
            }
        }

        public static string General_Customization_Tooltip {
            get {
                return GetResourceString("General_Customization_Tooltip");
            }
        }

        public static string Customization_Evaluator_Configuration_Error_Unknown {
            get {
                return GetResourceString("Customization_Evaluator_Configuration_Error_Unknown");
            }
        }
    }
}
