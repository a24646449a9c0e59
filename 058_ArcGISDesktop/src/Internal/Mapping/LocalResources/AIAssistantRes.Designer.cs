namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AIAssistantRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.AIAssistantRes", typeof(AIAssistantRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string result = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2)
            {
                result = result.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                //One or more of our strings reference "ArcGIS Pro" by text - check and replace if the host app is not ArcGIS Pro
                try
                {
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(result, @"\bArcGIS Pro\b");
                    if (match.Success)
                        result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {

                }
            }
            return result;
        }
        
        public static string FeatureLayerVizSkill_DotDensityInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_DotDensityInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_GraduatedColorInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_GraduatedColorInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_GraduatedSymbolsInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_GraduatedSymbolsInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_InvalidSymbologyType {
            get {
                return GetResourceString("FeatureLayerVizSkill_InvalidSymbologyType");
            }
        }

        public static string RasterLayerVizSkill_InvalidSymbologyType {
            get {
                return GetResourceString("RasterLayerVizSkill_InvalidSymbologyType");
            }
        }
        
        public static string FeatureLayerVizSkill_NotFeatureLayer {
            get {
                return GetResourceString("FeatureLayerVizSkill_NotFeatureLayer");
            }
        }

        public static string RasterLayerVizSkill_NotRasterLayer {
            get {
                return GetResourceString("RasterLayerVizSkill_NotRasterLayer");
            }
        }
        
        public static string FeatureLayerVizSkill_ProportionalInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_ProportionalInvalidField");
            }
        }
        
        public static string FeatureLayerVizSkill_SymbologyApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_SymbologyApplied");
            }
        }

        public static string RasterLayerVizSkill_SymbologyApplied {
            get {
                return GetResourceString("RasterLayerVizSkill_SymbologyApplied");
            }
        }

        public static string FeatureLayerVizSkill_SymbologyNotApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_SymbologyNotApplied");
            }
        }

        public static string RasterLayerVizSkill_SymbologyNotApplied {
            get {
                return GetResourceString("RasterLayerVizSkill_SymbologyNotApplied");
            }
        }

        public static string FeatureLayerVizSkill_UVInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_UVInvalidField");
            }
        }
        
        public static string FeatureVizSkill_LayerInvalid {
            get {
                return GetResourceString("FeatureVizSkill_LayerInvalid");
            }
        }

        public static string RasterVizSkill_LayerInvalid {
            get {
                return GetResourceString("RasterVizSkill_LayerInvalid");
            }
        }
        
        public static string MappingSkills_AddedQueryToMap {
            get {
                return GetResourceString("MappingSkills_AddedQueryToMap");
            }
        }
        
        public static string MappingSkills_CouldNotAddQueryToMap {
            get {
                return GetResourceString("MappingSkills_CouldNotAddQueryToMap");
            }
        }
        
        public static string MappingSkills_CouldNotCalculateExtent {
            get {
                return GetResourceString("MappingSkills_CouldNotCalculateExtent");
            }
        }
        
        public static string MappingSkills_DuplicateLayers {
            get {
                return GetResourceString("MappingSkills_DuplicateLayers");
            }
        }
        
        public static string MappingSkills_InvalidLayerIndex {
            get {
                return GetResourceString("MappingSkills_InvalidLayerIndex");
            }
        }
        
        public static string MappingSkills_InvalidLayerName {
            get {
                return GetResourceString("MappingSkills_InvalidLayerName");
            }
        }
        
        public static string MappingSkills_LayersOnActiveMap {
            get {
                return GetResourceString("MappingSkills_LayersOnActiveMap");
            }
        }
        
        public static string MappingSkills_NoActiveMap {
            get {
                return GetResourceString("MappingSkills_NoActiveMap");
            }
        }
        
        public static string MappingSkills_NoDuplicateLayers {
            get {
                return GetResourceString("MappingSkills_NoDuplicateLayers");
            }
        }
        
        public static string MappingSkills_NoLayerFields {
            get {
                return GetResourceString("MappingSkills_NoLayerFields");
            }
        }
        
        public static string MappingSkills_OperationCancelled {
            get {
                return GetResourceString("MappingSkills_OperationCancelled");
            }
        }
        
        public static string MappingSkills_QLDialogVmError {
            get {
                return GetResourceString("MappingSkills_QLDialogVmError");
            }
        }
        
        public static string MappingSkills_OpenedFieldsViewFor {
            get {
                return GetResourceString("MappingSkills_OpenedFieldsViewFor");
            }
        }
        
        public static string MappingSkills_CouldNotOpenFieldsViewFor {
            get {
                return GetResourceString("MappingSkills_CouldNotOpenFieldsViewFor");
            }
        }
        
        public static string QueryLayerSkill_DatabaseConnectionFailed {
            get {
                return GetResourceString("QueryLayerSkill_DatabaseConnectionFailed");
            }
        }
        
        public static string QueryLayerSkill_DatabaseConnectionCheck {
            get {
                return GetResourceString("QueryLayerSkill_DatabaseConnectionCheck");
            }
        }
        
        public static string StyleSkills_ColorRampCategoriesError {
            get {
                return GetResourceString("StyleSkills_ColorRampCategoriesError");
            }
        }
        
        public static string StyleSkills_NoColorRamp {
            get {
                return GetResourceString("StyleSkills_NoColorRamp");
            }
        }
        
        public static string StyleSkills_NoProjectOpen {
            get {
                return GetResourceString("StyleSkills_NoProjectOpen");
            }
        }
        
        public static string StyleSkills_NoStyles {
            get {
                return GetResourceString("StyleSkills_NoStyles");
            }
        }
        
        public static string StyleSkills_SearchNoMatch {
            get {
                return GetResourceString("StyleSkills_SearchNoMatch");
            }
        }
        
        public static string MappingSkills_RequestedLayerNotFound {
            get {
                return GetResourceString("MappingSkills_RequestedLayerNotFound");
            }
        }
        
        public static string MappingSkills_NoLayersOnActiveMap {
            get {
                return GetResourceString("MappingSkills_NoLayersOnActiveMap");
            }
        }
        
        public static string FeatureLayerVizSkill_ProportionalBackgroundNotPolygon {
            get {
                return GetResourceString("FeatureLayerVizSkill_ProportionalBackgroundNotPolygon");
            }
        }
        
        public static string StyleSkills_NoType {
            get {
                return GetResourceString("StyleSkills_NoType");
            }
        }
        
        public static string MappingSkills_CouldNotRetrieveLayersFromList {
            get {
                return GetResourceString("MappingSkills_CouldNotRetrieveLayersFromList");
            }
        }
        
        public static string MappingSkills_NoLayer {
            get {
                return GetResourceString("MappingSkills_NoLayer");
            }
        }
        
        public static string MappingSkills_ZoomToLayerSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToLayerSuccess");
            }
        }
        
        public static string MappingSkills_ZoomToLayerFail {
            get {
                return GetResourceString("MappingSkills_ZoomToLayerFail");
            }
        }
        
        public static string MappingSkills_LayerVisibilitySuccess {
            get {
                return GetResourceString("MappingSkills_LayerVisibilitySuccess");
            }
        }
        
        public static string MappingSkills_LayerVisibilityFail {
            get {
                return GetResourceString("MappingSkills_LayerVisibilityFail");
            }
        }
        
        public static string MappingSkills_RemoveLayerFail {
            get {
                return GetResourceString("MappingSkills_RemoveLayerFail");
            }
        }
        
        public static string MappingSkills_RemoveLayerSuccess {
            get {
                return GetResourceString("MappingSkills_RemoveLayerSuccess");
            }
        }
        
        public static string MappingSkills_UpdatePropertyError {
            get {
                return GetResourceString("MappingSkills_UpdatePropertyError");
            }
        }
        
        public static string MappingSkills_UpdatePropertyValueInvalid {
            get {
                return GetResourceString("MappingSkills_UpdatePropertyValueInvalid");
            }
        }
        
        public static string MappingSkills_UpdatePropertyInvalidProperty {
            get {
                return GetResourceString("MappingSkills_UpdatePropertyInvalidProperty");
            }
        }
        
        public static string MappingSkills_SinglePropertyUpdateFailed {
            get {
                return GetResourceString("MappingSkills_SinglePropertyUpdateFailed");
            }
        }
        
        public static string MappingSkills_MultiplePropertyUpdateFailed {
            get {
                return GetResourceString("MappingSkills_MultiplePropertyUpdateFailed");
            }
        }
        
        public static string MappingSkills_NoPropertiesUpdated {
            get {
                return GetResourceString("MappingSkills_NoPropertiesUpdated");
            }
        }
        
        public static string FeatureLayerVizSkill_UseUpdateRenderer {
            get {
                return GetResourceString("FeatureLayerVizSkill_UseUpdateRenderer");
            }
        }

        public static string RasterLayerVizSkill_UseUpdateColorizer {
            get {
                return GetResourceString("RasterLayerVizSkill_UseUpdateColorizer");
            }
        }

        public static string FeatureLayerVizSkill_UpdateRendererPass {
            get {
                return GetResourceString("FeatureLayerVizSkill_UpdateRendererPass");
            }
        }

        public static string RasterLayerVizSkill_UpdateRendererPass {
            get {
                return GetResourceString("RasterLayerVizSkill_UpdateRendererPass");
            }
        }

        public static string FeatureLayerVizSkill_UpdateRendererFailed {
            get {
                return GetResourceString("FeatureLayerVizSkill_UpdateRendererFailed");
            }
        }

        public static string RasterLayerVizSkill_UpdateRendererFailed {
            get {
                return GetResourceString("RasterLayerVizSkill_UpdateRendererFailed");
            }
        }

        public static string FeatureLayerVizSkill_UpdateRendererNotSupported {
            get {
                return GetResourceString("FeatureLayerVizSkill_UpdateRendererNotSupported");
            }
        }

        public static string RasterLayerVizSkill_UpdateRendererNotSupported {
            get {
                return GetResourceString("RasterLayerVizSkill_UpdateRendererNotSupported");
            }
        }
        
        public static string BasemapLayerSkill_NoBasemapLayers {
            get {
                return GetResourceString("BasemapLayerSkill_NoBasemapLayers");
            }
        }
        
        public static string BasemapLayerSkill_NoBasemaps {
            get {
                return GetResourceString("BasemapLayerSkill_NoBasemaps");
            }
        }
        
        public static string BasemapLayerSkill_NoMatch {
            get {
                return GetResourceString("BasemapLayerSkill_NoMatch");
            }
        }
        
        public static string BasemapLayerSkill_MultipleMatch {
            get {
                return GetResourceString("BasemapLayerSkill_MultipleMatch");
            }
        }
        
        public static string BasemapLayerSkill_UpdateSuccess {
            get {
                return GetResourceString("BasemapLayerSkill_UpdateSuccess");
            }
        }
        
        public static string BasemapLayerSkill_RemoveSuccess {
            get {
                return GetResourceString("BasemapLayerSkill_RemoveSuccess");
            }
        }
        
        public static string BasemapLayerSkill_3DBasemaps {
            get {
                return GetResourceString("BasemapLayerSkill_3DBasemaps");
            }
        }
        
        public static string BasemapLayerSkill_2DBasemaps {
            get {
                return GetResourceString("BasemapLayerSkill_2DBasemaps");
            }
        }
        
        public static string MappingSkills_NotConnectedFmt {
            get {
                return GetResourceString("MappingSkills_NotConnectedFmt");
            }
        }
        
        public static string MappingSkills_DisconnectedFmt {
            get {
                return GetResourceString("MappingSkills_DisconnectedFmt");
            }
        }
        
        public static string MappingSkills_BrokenFmt {
            get {
                return GetResourceString("MappingSkills_BrokenFmt");
            }
        }
        
        public static string MappingSkills_WhereNoDataSource {
            get {
                return GetResourceString("MappingSkills_WhereNoDataSource");
            }
        }
        
        public static string MappingSkills_WhereInvokeError {
            get {
                return GetResourceString("MappingSkills_WhereInvokeError");
            }
        }
        
        public static string MappingSkills_WhereMissing {
            get {
                return GetResourceString("MappingSkills_WhereMissing");
            }
        }
        
        public static string MappingSkills_WhereExceptionFmt {
            get {
                return GetResourceString("MappingSkills_WhereExceptionFmt");
            }
        }
        
        public static string MappingSkills_WhereConnectionError {
            get {
                return GetResourceString("MappingSkills_WhereConnectionError");
            }
        }
        
        public static string MappingSkills_WhereConnectionTableError {
            get {
                return GetResourceString("MappingSkills_WhereConnectionTableError");
            }
        }
        
        public static string MappingSkills_WhereDBNotSupported {
            get {
                return GetResourceString("MappingSkills_WhereDBNotSupported");
            }
        }
        
        public static string MappingSkills_DisplayTableNotFound {
            get {
                return GetResourceString("MappingSkills_DisplayTableNotFound");
            }
        }
        
        public static string MappingSkills_FieldsNotFound {
            get {
                return GetResourceString("MappingSkills_FieldsNotFound");
            }
        }
        
        public static string MappingSkills_WhereSchema {
            get {
                return GetResourceString("MappingSkills_WhereSchema");
            }
        }
        
        public static string LayerSelection_NoSupport {
            get {
                return GetResourceString("LayerSelection_NoSupport");
            }
        }

        public static string LayerSelection_ErrorFmt {
            get {
                return GetResourceString("LayerSelection_ErrorFmt");
            }
        }

        public static string LayerSelection_ClearErrorFmt {
            get {
                return GetResourceString("LayerSelection_ClearErrorFmt");
            }
        }

        public static string MapSelection_ClearErrorFmt {
            get {
                return GetResourceString("MapSelection_ClearErrorFmt");
            }
        }

        public static string LayerSelection_SuccessFmt {
            get {
                return GetResourceString("LayerSelection_SuccessFmt");
            }
        }

        public static string LayerSelection_ClearedFmt {
            get {
                return GetResourceString("LayerSelection_ClearedFmt");
            }
        }

        public static string MapSelection_Cleared {
            get {
                return GetResourceString("MapSelection_Cleared");
            }
        }

        public static string AddDataSkill_InvalidItem {
            get {
                return GetResourceString("AddDataSkill_InvalidItem");
            }
        }

        public static string AddDataSkill_AddSuccess {
            get {
                return GetResourceString("AddDataSkill_AddSuccess");
            }
        }

        public static string AddDataSkill_AddFailed {
            get {
                return GetResourceString("AddDataSkill_AddFailed");
            }
        }

        public static string FeatureLayerVizSkill_UnclassedInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_UnclassedInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_HeatMapInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_HeatMapInvalidField");
            }
        }

        public static string MapManagementSkill_NoMaps {
            get {
                return GetResourceString("MapManagementSkill_NoMaps");
            }
        }

        public static string MapManagementSkill_MapCreationFailed {
            get {
                return GetResourceString("MapManagementSkill_MapCreationFailed");
            }
        }

        public static string MapManagementSkill_SceneCreationFailed {
            get {
                return GetResourceString("MapManagementSkill_SceneCreationFailed");
            }
        }

        public static string MapManagementSkill_StereoNotLicensed {
            get {
                return GetResourceString("MapManagementSkill_StereoNotLicensed");
            }
        }

        public static string MapManagementSkill_StereoMapFailed {
            get {
                return GetResourceString("MapManagementSkill_StereoMapFailed");
            }
        }

        public static string MapManagementSkill_BasemapCreationFailed {
            get {
                return GetResourceString("MapManagementSkill_BasemapCreationFailed");
            }
        }

        public static string MapManagementSkill_NoMapWithName {
            get {
                return GetResourceString("MapManagementSkill_NoMapWithName");
            }
        }

        public static string MapManagementSkill_NoOpenViewsForMap {
            get {
                return GetResourceString("MapManagementSkill_NoOpenViewsForMap");
            }
        }

        public static string MapManagementSkill_ViewCaptionNeeded {
            get {
                return GetResourceString("MapManagementSkill_ViewCaptionNeeded");
            }
        }

        public static string MapManagementSkill_SceneConversionNoOp {
            get {
                return GetResourceString("MapManagementSkill_SceneConversionNoOp");
            }
        }

        public static string MapManagementSkill_MapConversionNoOp {
            get {
                return GetResourceString("MapManagementSkill_MapConversionNoOp");
            }
        }

        public static string MapManagementSkill_MultipleMapsWithSameName {
            get {
                return GetResourceString("MapManagementSkill_MultipleMapsWithSameName");
            }
        }

        public static string MapManagementSkill_OtherNotifications {
            get {
                return GetResourceString("MapManagementSkill_OtherNotifications");
            }
        }

        public static string MapManagementSkill_CannotOpenView {
            get {
                return GetResourceString("MapManagementSkill_CannotOpenView");
            }
        }

        public static string MappingSkills_ZoomToLayerSelectionFail {
            get {
                return GetResourceString("MappingSkills_ZoomToLayerSelectionFail");
            }
        }

        public static string MappingSkills_ZoomToLayerSelectionSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToLayerSelectionSuccess");
            }
        }

        public static string MappingSkills_PanToLayerFail {
            get {
                return GetResourceString("MappingSkills_PanToLayerFail");
            }
        }

        public static string MappingSkills_PanToLayerSuccess {
            get {
                return GetResourceString("MappingSkills_PanToLayerSuccess");
            }
        }

        public static string MappingSkills_PanToLayerSelectionFail {
            get {
                return GetResourceString("MappingSkills_PanToLayerSelectionFail");
            }
        }

        public static string MappingSkills_PanToLayerSelectionSuccess {
            get {
                return GetResourceString("MappingSkills_PanToLayerSelectionSuccess");
            }
        }

        public static string MappingSkills_PanToSelectionFail {
            get {
                return GetResourceString("MappingSkills_PanToSelectionFail");
            }
        }

        public static string MappingSkills_PanToSelectionSuccess {
            get {
                return GetResourceString("MappingSkills_PanToSelectionSuccess");
            }
        }

        public static string MappingSkills_PanToCoordinatesFail {
            get {
                return GetResourceString("MappingSkills_PanToCoordinatesFail");
            }
        }

        public static string MappingSkills_PanToCoordinatesSuccess {
            get {
                return GetResourceString("MappingSkills_PanToCoordinatesSuccess");
            }
        }

        public static string MappingSkills_ZoomToFullExtentFail {
            get {
                return GetResourceString("MappingSkills_ZoomToFullExtentFail");
            }
        }

        public static string MappingSkills_ZoomToFullExtentSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToFullExtentSuccess");
            }
        }

        public static string MappingSkills_ZoomInFixedFail {
            get {
                return GetResourceString("MappingSkills_ZoomInFixedFail");
            }
        }

        public static string MappingSkills_ZoomInFixedSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomInFixedSuccess");
            }
        }

        public static string MappingSkills_ZoomOutFixedFail {
            get {
                return GetResourceString("MappingSkills_ZoomOutFixedFail");
            }
        }

        public static string MappingSkills_ZoomOutFixedSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomOutFixedSuccess");
            }
        }

        public static string MappingSkills_ZoomToSelectionFail {
            get {
                return GetResourceString("MappingSkills_ZoomToSelectionFail");
            }
        }

        public static string MappingSkills_ZoomToSelectionSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToSelectionSuccess");
            }
        }

        public static string MappingSkills_ZoomToCoordinatesFail {
            get {
                return GetResourceString("MappingSkills_ZoomToCoordinatesFail");
            }
        }

        public static string MappingSkills_ZoomToCoordinatesSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToCoordinatesSuccess");
            }
        }

        public static string MappingSkills_NoCameraFound {
            get {
                return GetResourceString("MappingSkills_NoCameraFound");
            }
        }

        public static string MappingSkills_PrevExtentFail {
            get {
                return GetResourceString("MappingSkills_PrevExtentFail");
            }
        }

        public static string MappingSkills_PrevExtentSuccess {
            get {
                return GetResourceString("MappingSkills_PrevExtentSuccess");
            }
        }

        public static string MappingSkills_NextExtentFail {
            get {
                return GetResourceString("MappingSkills_NextExtentFail");
            }
        }

        public static string MappingSkills_NextExtentSuccess {
            get {
                return GetResourceString("MappingSkills_NextExtentSuccess");
            }
        }

        public static string MappingSkills_ScenesOnly {
            get {
                return GetResourceString("MappingSkills_ScenesOnly");
            }
        }

        public static string MappingSkills_MapsOnly {
            get {
                return GetResourceString("MappingSkills_MapsOnly");
            }
        }

        public static string MappingSkills_ScaleInvalid {
            get {
                return GetResourceString("MappingSkills_ScaleInvalid");
            }
        }

        public static string MappingSkills_SetScaleFail {
            get {
                return GetResourceString("MappingSkills_SetScaleFail");
            }
        }

        public static string MappingSkills_SetHeightFail {
            get {
                return GetResourceString("MappingSkills_SetHeightFail");
            }
        }

        public static string MappingSkills_SetHeightSuccess {
            get {
                return GetResourceString("MappingSkills_SetHeightSuccess");
            }
        }

        public static string MappingSkills_SetRotationFail {
            get {
                return GetResourceString("MappingSkills_SetRotationFail");
            }
        }

        public static string MappingSkills_SetPitchFail {
            get {
                return GetResourceString("MappingSkills_SetPitchFail");
            }
        }

        public static string MappingSkills_InvalidHeight {
            get {
                return GetResourceString("MappingSkills_InvalidHeight");
            }
        }

        public static string MappingSkills_SetPitchSuccess {
            get {
                return GetResourceString("MappingSkills_SetPitchSuccess");
            }
        }

        public static string MappingSkills_SetRotationSuccess {
            get {
                return GetResourceString("MappingSkills_SetRotationSuccess");
            }
        }

        public static string MappingSkills_SetScaleSuccess {
            get {
                return GetResourceString("MappingSkills_SetScaleSuccess");
            }
        }

        public static string MappingSkills_BookmarkNotFound {
            get {
                return GetResourceString("MappingSkills_BookmarkNotFound");
            }
        }

        public static string MappingSkills_ZoomToBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_ZoomToBookmarkSuccess");
            }
        }

        public static string MappingSkills_ZoomToBookmarkFail {
            get {
                return GetResourceString("MappingSkills_ZoomToBookmarkFail");
            }
        }

        public static string MappingSkills_PanToBookmarkFail {
            get {
                return GetResourceString("MappingSkills_PanToBookmarkFail");
            }
        }

        public static string MappingSkills_PanToBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_PanToBookmarkSuccess");
            }
        }

        public static string MappingSkills_CreateBookmarkFail {
            get {
                return GetResourceString("MappingSkills_CreateBookmarkFail");
            }
        }

        public static string MappingSkills_CreateBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_CreateBookmarkSuccess");
            }
        }

        public static string MappingSkills_DeleteBookmarkFail {
            get {
                return GetResourceString("MappingSkills_DeleteBookmarkFail");
            }
        }

        public static string MappingSkills_DeleteBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_DeleteBookmarkSuccess");
            }
        }

        public static string MappingSkills_RenameBookmarkFail {
            get {
                return GetResourceString("MappingSkills_RenameBookmarkFail");
            }
        }

        public static string MappingSkills_RenameBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_RenameBookmarkSuccess");
            }
        }

        public static string MappingSkills_UpdateBookmarkFail {
            get {
                return GetResourceString("MappingSkills_UpdateBookmarkFail");
            }
        }

        public static string MappingSkills_UpdateBookmarkSuccess {
            get {
                return GetResourceString("MappingSkills_UpdateBookmarkSuccess");
            }
        }

        public static string MappingSkills_GetAllBookmarksFail {
            get {
                return GetResourceString("MappingSkills_GetAllBookmarksFail");
            }
        }

        public static string MappingSkills_GetMapBookmarksFail {
            get {
                return GetResourceString("MappingSkills_GetMapBookmarksFail");
            }
        }

        public static string MappingSkills_MapNotFound {
            get {
                return GetResourceString("MappingSkills_MapNotFound");
            }
        }
        
        public static string AddDataSkill_InvalidPath {
            get {
                return GetResourceString("AddDataSkill_InvalidPath");
            }
        }
        
        public static string AddDataSkill_3DTileLayerType {
            get {
                return GetResourceString("AddDataSkill_3DTileLayerType");
            }
        }

        public static string AddDataSkill_3DTileLayersInvalid {
            get {
                return GetResourceString("AddDataSkill_3DTileLayersInvalid");
            }
        }

        public static string AddDataSkill_UnknownServiceType {
            get {
                return GetResourceString("AddDataSkill_UnknownServiceType");
            }
        }

        public static string MapManagementSkill_NewMap {
            get {
                return GetResourceString("MapManagementSkill_NewMap");
            }
        }
        
        public static string MapManagementSkill_NewScene {
            get {
                return GetResourceString("MapManagementSkill_NewScene");
            }
        }

        public static string MapManagementSkill_NewStereoMap {
            get {
                return GetResourceString("MapManagementSkill_NewStereoMap");
            }
        }

        public static string MapManagementSkill_NewBasemap {
            get {
                return GetResourceString("MapManagementSkill_NewBasemap");
            }
        }

        public static string MapManagementSkill_OpenSucceeded {
            get {
                return GetResourceString("MapManagementSkill_OpenSucceeded");
            }
        }

        public static string MapManagementSkill_ViewClosed {
            get {
                return GetResourceString("MapManagementSkill_ViewClosed");
            }
        }

        public static string MapMangementSkill_TaldaFenScene {
            get {
                return GetResourceString("MapMangementSkill_TaldaFenScene");
            }
        }
        
        public static string MappingSkills_RequestedLayersNotFound {
            get {
                return GetResourceString("MappingSkills_RequestedLayersNotFound");
            }
        }
        
        public static string MapManagementSkill_NeedMapSceneName {
            get {
                return GetResourceString("MapManagementSkill_NeedMapSceneName");
            }
        }

        public static string FeatureLayerVizSkill_SizeVVNotApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_SizeVVNotApplied");
            }
        }

        public static string FeatureLayerVizSkill_InvalidSizeVVField {
            get {
                return GetResourceString("FeatureLayerVizSkill_InvalidSizeVVField");
            }
        }

        public static string FeatureLayerVizSkill_SizeVVApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_SizeVVApplied");
            }
        }

        public static string FeatureLayerVizSkill_TransparencyVVNotApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_TransparencyVVNotApplied");
            }
        }

        public static string FeatureLayerVizSkill_InvalidTransparencyField {
            get {
                return GetResourceString("FeatureLayerVizSkill_InvalidTransparencyField");
            }
        }

        public static string FeatureLayerVizSkill_TransparencyVVApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_TransparencyVVApplied");
            }
        }

        public static string FeatureLayerVizSkill_ColorVVNotApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_ColorVVNotApplied");
            }
        }

        public static string FeatureLayerVizSkill_ColorVVInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_ColorVVInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_ColorVVApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_ColorVVApplied");
            }
        }

        public static string FeatureLayerVizSkill_RotationVVNotApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_RotationVVNotApplied");
            }
        }

        public static string FeatureLayerVizSkill_RotationInvalidField {
            get {
                return GetResourceString("FeatureLayerVizSkill_RotationInvalidField");
            }
        }

        public static string FeatureLayerVizSkill_RotationVVApplied {
            get {
                return GetResourceString("FeatureLayerVizSkill_RotationVVApplied");
            }
        }

        public static string MappingSkills_DuplicateStandaloneTables {
            get {
                return GetResourceString("MappingSkills_DuplicateStandaloneTables");
            }
        }

        public static string MappingSkills_NoStandaloneTable {
            get {
                return GetResourceString("MappingSkills_NoStandaloneTable");
            }
        }

        public static string MappingSkills_InvalidStandaloneTableName {
            get {
                return GetResourceString("MappingSkills_InvalidStandaloneTableName");
            }
        }

        public static string MappingSkills_StandaloneTablesOnActiveMap {
            get {
                return GetResourceString("MappingSkills_StandaloneTablesOnActiveMap");
            }
        }

        public static string MappingSkills_NoStandaloneTablesOnActiveMap {
            get {
                return GetResourceString("MappingSkills_NoStandaloneTablesOnActiveMap");
            }
        }

        public static string MappingSkills_CouldNotRetrieveStandaloneTablesFromList {
            get {
                return GetResourceString("MappingSkills_CouldNotRetrieveStandaloneTablesFromList");
            }
        }

        public static string MappingSkills_RequestedStandaloneTablesNotFound {
            get {
                return GetResourceString("MappingSkills_RequestedStandaloneTablesNotFound");
            }
        }

        public static string MappingSkills_EnableViewLinkingSuccess {
            get {
                return GetResourceString("MappingSkills_EnableViewLinkingSuccess");
            }
        }

        public static string MappingSkills_EnableViewLinkingFail {
            get {
                return GetResourceString("MappingSkills_EnableViewLinkingFail");
            }
        }

        public static string MappingSkills_DisableViewLinkingSuccess {
            get {
                return GetResourceString("MappingSkills_DisableViewLinkingSuccess");
            }
        }

        public static string MappingSkills_DisableViewLinkingFail {
            get {
                return GetResourceString("MappingSkills_DisableViewLinkingFail");
            }
        }

        public static string MappingSkills_NoSelectedFeaturesFlash {
            get {
                return GetResourceString("MappingSkills_NoSelectedFeaturesFlash");
            }
        }

        public static string MappingSkills_FlashSuccess {
            get {
                return GetResourceString("MappingSkills_FlashSuccess");
            }
        }

        public static string MappingSkills_FlashFail {
            get {
                return GetResourceString("MappingSkills_FlashFail");
            }
        }

        public static string LayerSelection_CountErrorFmt {
            get {
                return GetResourceString("LayerSelection_CountErrorFmt");
            }
        }

        public static string LayerSelection_CountSuccessFmt {
            get {
                return GetResourceString("LayerSelection_CountSuccessFmt");
            }
        }

        public static string LayerSelection_SelectAllVisibleSuccessFmt {
            get {
                return GetResourceString("LayerSelection_SelectAllVisibleSuccessFmt");
            }
        }

        public static string LayerSelection_SelectAllVisibleFailFmt {
            get {
                return GetResourceString("LayerSelection_SelectAllVisibleFailFmt");
            }
        }

        public static string LayerSelection_SelectLayerVisibleSuccessFmt {
            get {
                return GetResourceString("LayerSelection_SelectLayerVisibleSuccessFmt");
            }
        }

        public static string AddDataSkill_ActiveMapOnly {
            get {
                return GetResourceString("AddDataSkill_ActiveMapOnly");
            }
        }

        public static string AddDataSkill_NoMap {
            get {
                return GetResourceString("AddDataSkill_NoMap");
            }
        }

        public static string BasemapLayerSkill_BasemapInfoNoMap {
            get {
                return GetResourceString("BasemapLayerSkill_BasemapInfoNoMap");
            }
        }

        public static string BasemapLayerSkill_ChangeBasemapNoMap {
            get {
                return GetResourceString("BasemapLayerSkill_ChangeBasemapNoMap");
            }
        }

        public static string BasemapLayerSkill_RemoveBasemapNoMap {
            get {
                return GetResourceString("BasemapLayerSkill_RemoveBasemapNoMap");
            }
        }

        public static string StyleSkill_FoundItemsFormat {
            get {
                return GetResourceString("StyleSkill_FoundItemsFormat");
            }
        }

        public static string StyleSkill_StyleHeadingFormat {
            get {
                return GetResourceString("StyleSkill_StyleHeadingFormat");
            }
        }

        public static string LayerSelection_SwitchSelectionSuccessFmt {
            get {
                return GetResourceString("LayerSelection_SwitchSelectionSuccessFmt");
            }
        }

    }
}
