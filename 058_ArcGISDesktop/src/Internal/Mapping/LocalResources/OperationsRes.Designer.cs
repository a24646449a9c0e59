namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    internal class OperationsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.OperationsRes", typeof(OperationsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, cultureInfo);

            for (int n = 0; n < tokens.Length; n += 2) {
                resourceString = resourceString.Replace(tokens[n], tokens[n + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try { resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName); } catch (Exception) { }
            }

            return resourceString;
        }
        
        
        public static string BookmarkCategory {
            get {
                return GetResourceString("BookmarkCategory");
            }
        }
        
        public static string BookmarkCreateFmt {
            get {
                return GetResourceString("BookmarkCreateFmt");
            }
        }
        
        public static string BookmarkMoveFmt {
            get {
                return GetResourceString("BookmarkMoveFmt");
            }
        }
        
        public static string BookmarkRemoveFmt {
            get {
                return GetResourceString("BookmarkRemoveFmt");
            }
        }
        
        public static string BookmarkRenameFmt {
            get {
                return GetResourceString("BookmarkRenameFmt");
            }
        }
        
        public static string BookmarkUpdateFmt {
            get {
                return GetResourceString("BookmarkUpdateFmt");
            }
        }
        
        public static string CategoryMapping {
            get {
                return GetResourceString("CategoryMapping");
            }
        }
        
        public static string LabelingAddLabelClass {
            get {
                return GetResourceString("LabelingAddLabelClass");
            }
        }
        
        public static string LabelingBarrierWeight {
            get {
                return GetResourceString("LabelingBarrierWeight");
            }
        }
        
        public static string LabelingCategory {
            get {
                return GetResourceString("LabelingCategory");
            }
        }
        
        public static string LabelingChangeLabelEngines {
            get {
                return GetResourceString("LabelingChangeLabelEngines");
            }
        }
        
        public static string LabelingDictionaryUpdate {
            get {
                return GetResourceString("LabelingDictionaryUpdate");
            }
        }
        
        public static string LabelingKeyNumberGroupUpdate {
            get {
                return GetResourceString("LabelingKeyNumberGroupUpdate");
            }
        }
        
        public static string LabelingPriorities {
            get {
                return GetResourceString("LabelingPriorities");
            }
        }
        
        public static string LabelingRemoveLabelClassSingle {
            get {
                return GetResourceString("LabelingRemoveLabelClassSingle");
            }
        }
        
        public static string LabelingRenameLabelClass {
            get {
                return GetResourceString("LabelingRenameLabelClass");
            }
        }
        
        public static string LabelingTextSymbol {
            get {
                return GetResourceString("LabelingTextSymbol");
            }
        }
        
        public static string LabelingViewUnplaced {
            get {
                return GetResourceString("LabelingViewUnplaced");
            }
        }
        
        public static string GroupLayers {
            get {
                return GetResourceString("GroupLayers");
            }
        }
        
        public static string MoveLayer {
            get {
                return GetResourceString("MoveLayer");
            }
        }
        
        public static string ReorderLayers {
            get {
                return GetResourceString("ReorderLayers");
            }
        }
        
        public static string NewGroupLayer {
            get {
                return GetResourceString("NewGroupLayer");
            }
        }
        
        public static string RemoveLayer {
            get {
                return GetResourceString("RemoveLayer");
            }
        }
        
        public static string RemoveLayers {
            get {
                return GetResourceString("RemoveLayers");
            }
        }
        
        public static string RenameMap {
            get {
                return GetResourceString("RenameMap");
            }
        }
        
        public static string UngroupLayer {
            get {
                return GetResourceString("UngroupLayer");
            }
        }
        
        public static string UpdateLayerProperties {
            get {
                return GetResourceString("UpdateLayerProperties");
            }
        }
        
        public static string UpdateMapProperties {
            get {
                return GetResourceString("UpdateMapProperties");
            }
        }
        
        public static string LabelingDraftQuality {
            get {
                return GetResourceString("LabelingDraftQuality");
            }
        }
        
        public static string LabelingGeneralPlacementProperties {
            get {
                return GetResourceString("LabelingGeneralPlacementProperties");
            }
        }
        
        public static string LabelingPlacementProperties {
            get {
                return GetResourceString("LabelingPlacementProperties");
            }
        }
        
        public static string LabelingClassVisibility {
            get {
                return GetResourceString("LabelingClassVisibility");
            }
        }
        
        public static string LabelingWeights {
            get {
                return GetResourceString("LabelingWeights");
            }
        }
        
        public static string PasteLayer {
            get {
                return GetResourceString("PasteLayer");
            }
        }
        
        public static string PasteLayers {
            get {
                return GetResourceString("PasteLayers");
            }
        }
        
        public static string LabelingExpressionSingle {
            get {
                return GetResourceString("LabelingExpressionSingle");
            }
        }
        
        public static string AddLayer {
            get {
                return GetResourceString("AddLayer");
            }
        }
        
        public static string MoveLayers {
            get {
                return GetResourceString("MoveLayers");
            }
        }
        
        public static string UpdateStandaloneTableProperties {
            get {
                return GetResourceString("UpdateStandaloneTableProperties");
            }
        }
        
        public static string MoveTable {
            get {
                return GetResourceString("MoveTable");
            }
        }
        
        public static string MoveTables {
            get {
                return GetResourceString("MoveTables");
            }
        }
        
        public static string ConvertLayerTo2D {
            get {
                return GetResourceString("ConvertLayerTo2D");
            }
        }
        
        public static string ConvertLayersTo2D {
            get {
                return GetResourceString("ConvertLayersTo2D");
            }
        }
        
        public static string ConvertLayerTo3D {
            get {
                return GetResourceString("ConvertLayerTo3D");
            }
        }
        
        public static string ConvertLayersTo3D {
            get {
                return GetResourceString("ConvertLayersTo3D");
            }
        }
        
        public static string UpdateBasemap {
            get {
                return GetResourceString("UpdateBasemap");
            }
        }
        
        public static string LabelingLabelClassScaleUpdate {
            get {
                return GetResourceString("LabelingLabelClassScaleUpdate");
            }
        }
        
        public static string LayerLabelVisibility {
            get {
                return GetResourceString("LayerLabelVisibility");
            }
        }
        
        public static string ChangeVersion {
            get {
                return GetResourceString("ChangeVersion");
            }
        }
        
        public static string ClearMapReferenceScale {
            get {
                return GetResourceString("ClearMapReferenceScale");
            }
        }
        
        public static string SetMapReferenceScale {
            get {
                return GetResourceString("SetMapReferenceScale");
            }
        }
        
        public static string RenameLayer {
            get {
                return GetResourceString("RenameLayer");
            }
        }
        
        public static string RenameStandaloneTable {
            get {
                return GetResourceString("RenameStandaloneTable");
            }
        }
        
        public static string MakeLayerSelectable {
            get {
                return GetResourceString("MakeLayerSelectable");
            }
        }
        
        public static string MakeLayersSelectable {
            get {
                return GetResourceString("MakeLayersSelectable");
            }
        }
        
        public static string MakeLayersUnselectable {
            get {
                return GetResourceString("MakeLayersUnselectable");
            }
        }
        
        public static string MakeLayerUnselectable {
            get {
                return GetResourceString("MakeLayerUnselectable");
            }
        }
        
        public static string UpdateLayersProperties {
            get {
                return GetResourceString("UpdateLayersProperties");
            }
        }
        
        public static string MakeOnlySelectableLayer {
            get {
                return GetResourceString("MakeOnlySelectableLayer");
            }
        }
        
        public static string UpdateTableProperties {
            get {
                return GetResourceString("UpdateTableProperties");
            }
        }
        
        public static string UpdateTablesProperties {
            get {
                return GetResourceString("UpdateTablesProperties");
            }
        }
        
        public static string MakeLayerNotSnappable {
            get {
                return GetResourceString("MakeLayerNotSnappable");
            }
        }
        
        public static string MakeLayerSnappable {
            get {
                return GetResourceString("MakeLayerSnappable");
            }
        }
        
        public static string MakeLayersNotSnappable {
            get {
                return GetResourceString("MakeLayersNotSnappable");
            }
        }
        
        public static string MakeLayersSnappable {
            get {
                return GetResourceString("MakeLayersSnappable");
            }
        }
        
        public static string MakeOnlySnappableLayer {
            get {
                return GetResourceString("MakeOnlySnappableLayer");
            }
        }
        
        public static string RemoveStandaloneTable {
            get {
                return GetResourceString("RemoveStandaloneTable");
            }
        }
        
        public static string RemoveStandaloneTables {
            get {
                return GetResourceString("RemoveStandaloneTables");
            }
        }
        
        public static string AddStandaloneTable {
            get {
                return GetResourceString("AddStandaloneTable");
            }
        }
        
        public static string UpdateLayerColor {
            get {
                return GetResourceString("UpdateLayerColor");
            }
        }
        
        public static string UpdateLayerSymbol {
            get {
                return GetResourceString("UpdateLayerSymbol");
            }
        }
        
        public static string LabelingClassesVisibility {
            get {
                return GetResourceString("LabelingClassesVisibility");
            }
        }
        
        public static string LabelingTextSymbols {
            get {
                return GetResourceString("LabelingTextSymbols");
            }
        }
        
        public static string MakeLayerInvisible {
            get {
                return GetResourceString("MakeLayerInvisible");
            }
        }
        
        public static string MakeLayersInvisible {
            get {
                return GetResourceString("MakeLayersInvisible");
            }
        }
        
        public static string MakeLayersVisible {
            get {
                return GetResourceString("MakeLayersVisible");
            }
        }
        
        public static string MakeLayerVisible {
            get {
                return GetResourceString("MakeLayerVisible");
            }
        }
        
        public static string TurnOffLabelingPlural {
            get {
                return GetResourceString("TurnOffLabelingPlural");
            }
        }
        
        public static string TurnOffLabelingSingle {
            get {
                return GetResourceString("TurnOffLabelingSingle");
            }
        }
        
        public static string TurnOnLabelingPlural {
            get {
                return GetResourceString("TurnOnLabelingPlural");
            }
        }
        
        public static string TurnOnLabelingSingle {
            get {
                return GetResourceString("TurnOnLabelingSingle");
            }
        }
        
        public static string LabelingClassesScale {
            get {
                return GetResourceString("LabelingClassesScale");
            }
        }
        
        public static string LabelingClassScale {
            get {
                return GetResourceString("LabelingClassScale");
            }
        }
        
        public static string LabelingClassesPlacement {
            get {
                return GetResourceString("LabelingClassesPlacement");
            }
        }
        
        public static string LabelingClassPlacement {
            get {
                return GetResourceString("LabelingClassPlacement");
            }
        }
        
        public static string LabelingExpressionPlural {
            get {
                return GetResourceString("LabelingExpressionPlural");
            }
        }
        
        public static string CollapseLayer {
            get {
                return GetResourceString("CollapseLayer");
            }
        }
        
        public static string CollapseLayers {
            get {
                return GetResourceString("CollapseLayers");
            }
        }
        
        public static string ExpandLayer {
            get {
                return GetResourceString("ExpandLayer");
            }
        }
        
        public static string ExpandLayers {
            get {
                return GetResourceString("ExpandLayers");
            }
        }
        
        public static string LabelingWhereClausePlural {
            get {
                return GetResourceString("LabelingWhereClausePlural");
            }
        }
        
        public static string LabelingWhereClauseSingle {
            get {
                return GetResourceString("LabelingWhereClauseSingle");
            }
        }
        
        public static string LabelingRemoveLabelClassPlural {
            get {
                return GetResourceString("LabelingRemoveLabelClassPlural");
            }
        }
        
        public static string UpdateLayerRenderer {
            get {
                return GetResourceString("UpdateLayerRenderer");
            }
        }
        
        public static string UpdateMapDefinition {
            get {
                return GetResourceString("UpdateMapDefinition");
            }
        }
        
        public static string UpdateLayerDefinition {
            get {
                return GetResourceString("UpdateLayerDefinition");
            }
        }
        
        public static string UpdateLayerColorizer {
            get {
                return GetResourceString("UpdateLayerColorizer");
            }
        }
        
        public static string UpdateLabelClass {
            get {
                return GetResourceString("UpdateLabelClass");
            }
        }
        
        public static string UpdateLabelClasses {
            get {
                return GetResourceString("UpdateLabelClasses");
            }
        }
        
        public static string UpdateLayerMosaicRule {
            get {
                return GetResourceString("UpdateLayerMosaicRule");
            }
        }
        
        public static string UpdateLayerRenderingRule {
            get {
                return GetResourceString("UpdateLayerRenderingRule");
            }
        }
        
        public static string UpdateLayerDisplayFilters {
            get {
                return GetResourceString("UpdateLayerDisplayFilters");
            }
        }
        
        public static string UpdateLayerFields {
            get {
                return GetResourceString("UpdateLayerFields");
            }
        }
        
        public static string UpdateTableFields {
            get {
                return GetResourceString("UpdateTableFields");
            }
        }
        
        public static string AddLayers {
            get {
                return GetResourceString("AddLayers");
            }
        }
        
        public static string AddStandaloneTables {
            get {
                return GetResourceString("AddStandaloneTables");
            }
        }
        
        public static string AddStandaloneVideo {
            get {
                return GetResourceString("AddStandaloneVideo");
            }
        }
        
        public static string RemoveStandaloneVideo {
            get {
                return GetResourceString("RemoveStandaloneVideo");
            }
        }
        
        public static string RemoveStandaloneVideos {
            get {
                return GetResourceString("RemoveStandaloneVideos");
            }
        }
        
        public static string LayersLabelVisibilityChanged {
            get {
                return GetResourceString("LayersLabelVisibilityChanged");
            }
        }
        
        public static string MoveLabelClass {
            get {
                return GetResourceString("MoveLabelClass");
            }
        }
        
        public static string MoveLabelClasses {
            get {
                return GetResourceString("MoveLabelClasses");
            }
        }
        
        public static string UpdatePopupPropertiesFmt {
            get {
                return GetResourceString("UpdatePopupPropertiesFmt");
            }
        }
        
        public static string AddCustomElevationSurface {
            get {
                return GetResourceString("AddCustomElevationSurface");
            }
        }
        
        public static string AddElevationSource {
            get {
                return GetResourceString("AddElevationSource");
            }
        }
        
        public static string RemoveElevationSources {
            get {
                return GetResourceString("RemoveElevationSources");
            }
        }
        
        public static string RemoveElevationSurfaces {
            get {
                return GetResourceString("RemoveElevationSurfaces");
            }
        }
        
        public static string RemoveSingleElevationSource {
            get {
                return GetResourceString("RemoveSingleElevationSource");
            }
        }
        
        public static string RemoveSingleElevationSurface {
            get {
                return GetResourceString("RemoveSingleElevationSurface");
            }
        }
        
        public static string RenameElevationSurface {
            get {
                return GetResourceString("RenameElevationSurface");
            }
        }
        
        public static string RenameElevationSource {
            get {
                return GetResourceString("RenameElevationSource");
            }
        }
        
        public static string AddElevationSources {
            get {
                return GetResourceString("AddElevationSources");
            }
        }
        
        public static string CannotPasteIntoGroupLayer_SceneLayerMismatch {
            get {
                return GetResourceString("CannotPasteIntoGroupLayer_SceneLayerMismatch");
            }
        }
        
        public static string SceneLayerType2D {
            get {
                return GetResourceString("SceneLayerType2D");
            }
        }
        
        public static string SceneLayerType3D {
            get {
                return GetResourceString("SceneLayerType3D");
            }
        }
        
        public static string SceneLayerTypeKML {
            get {
                return GetResourceString("SceneLayerTypeKML");
            }
        }
        
        public static string PasteElevationSurfaces {
            get {
                return GetResourceString("PasteElevationSurfaces");
            }
        }
        
        public static string MoveElevationSource {
            get {
                return GetResourceString("MoveElevationSource");
            }
        }
        
        public static string MoveElevationSurface {
            get {
                return GetResourceString("MoveElevationSurface");
            }
        }
        
        public static string UpdateElevationSurfaceProperties {
            get {
                return GetResourceString("UpdateElevationSurfaceProperties");
            }
        }
        
        public static string UpdateSingleElevationSurfaceProperties {
            get {
                return GetResourceString("UpdateSingleElevationSurfaceProperties");
            }
        }
        
        public static string UpdateLayerLabelClassCollection {
            get {
                return GetResourceString("UpdateLayerLabelClassCollection");
            }
        }
        
        public static string UpdateStandaloneVideoProperties {
            get {
                return GetResourceString("UpdateStandaloneVideoProperties");
            }
        }
        
        public static string UpdateElevationSourceDataConnection {
            get {
                return GetResourceString("UpdateElevationSourceDataConnection");
            }
        }
        
        public static string UpdateMapNearPlaneClipDistance {
            get {
                return GetResourceString("UpdateMapNearPlaneClipDistance");
            }
        }
        
        public static string PointCloudDisplayUpdate {
            get {
                return GetResourceString("PointCloudDisplayUpdate");
            }
        }
        
        public static string UndoRedoUpdatePointCloudLayerRenderer {
            get {
                return GetResourceString("UndoRedoUpdatePointCloudLayerRenderer");
            }
        }
        
        public static string UpdateIsosurfaceProperties {
            get {
                return GetResourceString("UpdateIsosurfaceProperties");
            }
        }
        
        public static string UpdateIsosurfacesProperties {
            get {
                return GetResourceString("UpdateIsosurfacesProperties");
            }
        }
        
        public static string UpdateIsosurfaceGroupProperties {
            get {
                return GetResourceString("UpdateIsosurfaceGroupProperties");
            }
        }
        
        public static string UpdateIsosurfaceGroupsProperties {
            get {
                return GetResourceString("UpdateIsosurfaceGroupsProperties");
            }
        }
        
        public static string BookmarksRemoveFmt {
            get {
                return GetResourceString("BookmarksRemoveFmt");
            }
        }
        
        public static string BookmarkRemoveRangeFmt {
            get {
                return GetResourceString("BookmarkRemoveRangeFmt");
            }
        }
        
        public static string BookmarkRemoveTimeFmt {
            get {
                return GetResourceString("BookmarkRemoveTimeFmt");
            }
        }
        
        public static string BookmarksRemoveRangeFmt {
            get {
                return GetResourceString("BookmarksRemoveRangeFmt");
            }
        }
        
        public static string BookmarksRemoveTimeFmt {
            get {
                return GetResourceString("BookmarksRemoveTimeFmt");
            }
        }
        
        public static string BookmarksMoveFmt {
            get {
                return GetResourceString("BookmarksMoveFmt");
            }
        }
        
        public static string RemoveIsosurface {
            get {
                return GetResourceString("RemoveIsosurface");
            }
        }
        
        public static string RemoveIsosurfaces {
            get {
                return GetResourceString("RemoveIsosurfaces");
            }
        }
        
        public static string UpdateEDL {
            get {
                return GetResourceString("UpdateEDL");
            }
        }
        
        public static string AddVoxelSlice {
            get {
                return GetResourceString("AddVoxelSlice");
            }
        }
        
        public static string RemoveVoxelSlice {
            get {
                return GetResourceString("RemoveVoxelSlice");
            }
        }
        
        public static string RemoveVoxelSlices {
            get {
                return GetResourceString("RemoveVoxelSlices");
            }
        }
        
        public static string UpdateLayerLegendClassLabel {
            get {
                return GetResourceString("UpdateLayerLegendClassLabel");
            }
        }
        
        public static string AddIsosurface {
            get {
                return GetResourceString("AddIsosurface");
            }
        }
        
        public static string AddVoxelSection {
            get {
                return GetResourceString("AddVoxelSection");
            }
        }
        
        public static string RemoveVoxelStaticSection {
            get {
                return GetResourceString("RemoveVoxelStaticSection");
            }
        }
        
        public static string RemoveVoxelStaticSections {
            get {
                return GetResourceString("RemoveVoxelStaticSections");
            }
        }
        
        public static string UpdateVoxelStaticSectionProperties {
            get {
                return GetResourceString("UpdateVoxelStaticSectionProperties");
            }
        }
        
        public static string UpdateVoxelSectionProperty {
            get {
                return GetResourceString("UpdateVoxelSectionProperty");
            }
        }
        
        public static string UpdateVoxelSliceProperties {
            get {
                return GetResourceString("UpdateVoxelSliceProperties");
            }
        }
        
        public static string UpdateVoxelSliceProperty {
            get {
                return GetResourceString("UpdateVoxelSliceProperty");
            }
        }
        
        public static string SimulateOverprint_Disable {
            get {
                return GetResourceString("SimulateOverprint_Disable");
            }
        }
        
        public static string SimulateOverprint_Enable {
            get {
                return GetResourceString("SimulateOverprint_Enable");
            }
        }
        
        public static string DeleteMap {
            get {
                return GetResourceString("DeleteMap");
            }
        }
        
        public static string DeleteMapConfirmation {
            get {
                return GetResourceString("DeleteMapConfirmation");
            }
        }
        
        public static string NewGraphicsLayer {
            get {
                return GetResourceString("NewGraphicsLayer");
            }
        }
        
        public static string BookmarksImportFmt {
            get {
                return GetResourceString("BookmarksImportFmt");
            }
        }
        
        public static string BookmarksSortAscendingFmt {
            get {
                return GetResourceString("BookmarksSortAscendingFmt");
            }
        }
        
        public static string BookmarksSortDescendingFmt {
            get {
                return GetResourceString("BookmarksSortDescendingFmt");
            }
        }
        
        public static string UpdateMdimRasterLayerDisplay {
            get {
                return GetResourceString("UpdateMdimRasterLayerDisplay");
            }
        }
        
        public static string UpdateRasterLayerMdimExtentDef {
            get {
                return GetResourceString("UpdateRasterLayerMdimExtentDef");
            }
        }
        
        public static string UpdateMdimRasterLayerExtentAndDisplay {
            get {
                return GetResourceString("UpdateMdimRasterLayerExtentAndDisplay");
            }
        }
        
        public static string LockVoxelDynamicSection {
            get {
                return GetResourceString("LockVoxelDynamicSection");
            }
        }
        
        public static string LockVoxelDynamicSections {
            get {
                return GetResourceString("LockVoxelDynamicSections");
            }
        }
        
        public static string UnlockVoxelStaticSection {
            get {
                return GetResourceString("UnlockVoxelStaticSection");
            }
        }
        
        public static string UnlockVoxelStaticSections {
            get {
                return GetResourceString("UnlockVoxelStaticSections");
            }
        }
        
        public static string UpdateVoxelDynamicSectionProperty {
            get {
                return GetResourceString("UpdateVoxelDynamicSectionProperty");
            }
        }
        
        public static string UpdateLinkChartProperties {
            get {
                return GetResourceString("UpdateLinkChartProperties");
            }
        }
        
        public static string RemoveLinkChart {
            get {
                return GetResourceString("RemoveLinkChart");
            }
        }
        
        public static string RemoveLinkCharts {
            get {
                return GetResourceString("RemoveLinkCharts");
            }
        }
        
        public static string AddLinkChart {
            get {
                return GetResourceString("AddLinkChart");
            }
        }
        
        public static string AddPopupElement {
            get {
                return GetResourceString("AddPopupElement");
            }
        }
        
        public static string ChangePopupLayoutBorderColor {
            get {
                return GetResourceString("ChangePopupLayoutBorderColor");
            }
        }
        
        public static string ChangePopupLayoutBorderWidth {
            get {
                return GetResourceString("ChangePopupLayoutBorderWidth");
            }
        }
        
        public static string HidePopupAttachmentList {
            get {
                return GetResourceString("HidePopupAttachmentList");
            }
        }
        
        public static string InsertNewPopupElement {
            get {
                return GetResourceString("InsertNewPopupElement");
            }
        }
        
        public static string ModifyPopupElement {
            get {
                return GetResourceString("ModifyPopupElement");
            }
        }
        
        public static string MovePopupElements {
            get {
                return GetResourceString("MovePopupElements");
            }
        }
        
        public static string RemovePopupElement {
            get {
                return GetResourceString("RemovePopupElement");
            }
        }
        
        public static string RemovePopupElements {
            get {
                return GetResourceString("RemovePopupElements");
            }
        }
        
        public static string ResetPopupConfiguration {
            get {
                return GetResourceString("ResetPopupConfiguration");
            }
        }
        
        public static string ShowPopupAttachmentList {
            get {
                return GetResourceString("ShowPopupAttachmentList");
            }
        }
        
        public static string SplitPopupElementHorizontally {
            get {
                return GetResourceString("SplitPopupElementHorizontally");
            }
        }
        
        public static string SplitPopupElementsHorizontally {
            get {
                return GetResourceString("SplitPopupElementsHorizontally");
            }
        }
        
        public static string SplitPopupElementsVertically {
            get {
                return GetResourceString("SplitPopupElementsVertically");
            }
        }
        
        public static string SplitPopupElementVertically {
            get {
                return GetResourceString("SplitPopupElementVertically");
            }
        }
        
        public static string UpdatePopupElement {
            get {
                return GetResourceString("UpdatePopupElement");
            }
        }
        
        public static string UpdatePopupExpressions {
            get {
                return GetResourceString("UpdatePopupExpressions");
            }
        }
        
        public static string UpdatePopupTitle {
            get {
                return GetResourceString("UpdatePopupTitle");
            }
        }
        
        public static string UpdateLinkChartDefinition {
            get {
                return GetResourceString("UpdateLinkChartDefinition");
            }
        }
        
        public static string UpdatePopupFieldsSubCategory {
            get {
                return GetResourceString("UpdatePopupFieldsSubCategory");
            }
        }
        
        public static string RemoveLinkChartEntity {
            get {
                return GetResourceString("RemoveLinkChartEntity");
            }
        }
        
        public static string RemoveLinkChartEntities {
            get {
                return GetResourceString("RemoveLinkChartEntities");
            }
        }
        
        public static string RemoveLinkChartRelationship {
            get {
                return GetResourceString("RemoveLinkChartRelationship");
            }
        }
        
        public static string RemoveLinkChartRelationships {
            get {
                return GetResourceString("RemoveLinkChartRelationships");
            }
        }
        
        public static string RenameLinkChart {
            get {
                return GetResourceString("RenameLinkChart");
            }
        }
        
        public static string BookmarkFolderCreateFmt {
            get {
                return GetResourceString("BookmarkFolderCreateFmt");
            }
        }
        
        public static string BookmarkFolderRenameFmt {
            get {
                return GetResourceString("BookmarkFolderRenameFmt");
            }
        }
        
        public static string RotatePopupElements {
            get {
                return GetResourceString("RotatePopupElements");
            }
        }
        
        public static string AddLocationMarkerOperation {
            get {
                return GetResourceString("AddLocationMarkerOperation");
            }
        }
        
        public static string CollapseLinkChart {
            get {
                return GetResourceString("CollapseLinkChart");
            }
        }
        
        public static string CollapseLinkCharts {
            get {
                return GetResourceString("CollapseLinkCharts");
            }
        }
        
        public static string ExpandLinkChart {
            get {
                return GetResourceString("ExpandLinkChart");
            }
        }
        
        public static string ExpandLinkCharts {
            get {
                return GetResourceString("ExpandLinkCharts");
            }
        }
        
        public static string UpdateIsosurfaceDefinition {
            get {
                return GetResourceString("UpdateIsosurfaceDefinition");
            }
        }
        
        public static string UpdateVoxelDynamicSectionDefinition {
            get {
                return GetResourceString("UpdateVoxelDynamicSectionDefinition");
            }
        }
        
        public static string UpdateVoxelStaticSectionDefinition {
            get {
                return GetResourceString("UpdateVoxelStaticSectionDefinition");
            }
        }
        
        public static string UpdateVoxelSliceDefinition {
            get {
                return GetResourceString("UpdateVoxelSliceDefinition");
            }
        }
        
        public static string UpdateTimelineProperties {
            get {
                return GetResourceString("UpdateTimelineProperties");
            }
        }
        
        public static string ExpandTimeline {
            get {
                return GetResourceString("ExpandTimeline");
            }
        }
        
        public static string ExpandTimelines {
            get {
                return GetResourceString("ExpandTimelines");
            }
        }
        
        public static string CollapseTimeline {
            get {
                return GetResourceString("CollapseTimeline");
            }
        }
        
        public static string CollapseTimelines {
            get {
                return GetResourceString("CollapseTimelines");
            }
        }
        
        public static string RemoveTimeline {
            get {
                return GetResourceString("RemoveTimeline");
            }
        }
        
        public static string RemoveTimelines {
            get {
                return GetResourceString("RemoveTimelines");
            }
        }
        
        public static string AddTimeline {
            get {
                return GetResourceString("AddTimeline");
            }
        }
        
        public static string RenameTimeline {
            get {
                return GetResourceString("RenameTimeline");
            }
        }
        
        public static string UpdateLinkChartRelationshipProperties {
            get {
                return GetResourceString("UpdateLinkChartRelationshipProperties");
            }
        }
        
        public static string UpdateLinkChartRelationshipProperty {
            get {
                return GetResourceString("UpdateLinkChartRelationshipProperty");
            }
        }
        
        public static string UpdateTimelineLayerProperties {
            get {
                return GetResourceString("UpdateTimelineLayerProperties");
            }
        }
        
        public static string UpdateTimelineLayerProperty {
            get {
                return GetResourceString("UpdateTimelineLayerProperty");
            }
        }
        
        public static string RemoveTimelineLayer {
            get {
                return GetResourceString("RemoveTimelineLayer");
            }
        }
        
        public static string RemoveTimelineLayers {
            get {
                return GetResourceString("RemoveTimelineLayers");
            }
        }
        
        public static string RemoveTimelineSwimlane {
            get {
                return GetResourceString("RemoveTimelineSwimlane");
            }
        }
        
        public static string RemoveTimelineSwimlanes {
            get {
                return GetResourceString("RemoveTimelineSwimlanes");
            }
        }
        
        public static string UpdateTimelineLaneDataSourceProperties {
            get {
                return GetResourceString("UpdateTimelineLaneDataSourceProperties");
            }
        }
        
        public static string UpdateTimelineLaneDataSourceProperty {
            get {
                return GetResourceString("UpdateTimelineLaneDataSourceProperty");
            }
        }
        
        public static string AddTimelineLaneDataSources {
            get {
                return GetResourceString("AddTimelineLaneDataSources");
            }
        }
        
        public static string AddTimelineLaneDataSource {
            get {
                return GetResourceString("AddTimelineLaneDataSource");
            }
        }
        
        public static string RemoveTimelineLaneDataSource {
            get {
                return GetResourceString("RemoveTimelineLaneDataSource");
            }
        }
        
        public static string RemoveTimelineLaneDataSources {
            get {
                return GetResourceString("RemoveTimelineLaneDataSources");
            }
        }
        
        public static string AddLinkChartEntities {
            get {
                return GetResourceString("AddLinkChartEntities");
            }
        }
        
        public static string AddLinkChartEntity {
            get {
                return GetResourceString("AddLinkChartEntity");
            }
        }
        
        public static string AddLinkChartRelationship {
            get {
                return GetResourceString("AddLinkChartRelationship");
            }
        }
        
        public static string AddLinkChartRelationships {
            get {
                return GetResourceString("AddLinkChartRelationships");
            }
        }
        
        public static string AddTimelineLayer {
            get {
                return GetResourceString("AddTimelineLayer");
            }
        }
        
        public static string AddTimelineLayers {
            get {
                return GetResourceString("AddTimelineLayers");
            }
        }
        
        public static string AddTimelineSwimlane {
            get {
                return GetResourceString("AddTimelineSwimlane");
            }
        }
        
        public static string AddTimelineSwimlanes {
            get {
                return GetResourceString("AddTimelineSwimlanes");
            }
        }
        
        public static string UpdateLinkChart {
            get {
                return GetResourceString("UpdateLinkChart");
            }
        }
        
        public static string UpdateLinkChartEntities {
            get {
                return GetResourceString("UpdateLinkChartEntities");
            }
        }
        
        public static string UpdateLinkChartEntity {
            get {
                return GetResourceString("UpdateLinkChartEntity");
            }
        }
        
        public static string UpdateTimeline {
            get {
                return GetResourceString("UpdateTimeline");
            }
        }
        
        public static string UpdateTimelines {
            get {
                return GetResourceString("UpdateTimelines");
            }
        }
        
        public static string PastingLayers {
            get {
                return GetResourceString("PastingLayers");
            }
        }
        
        public static string UpdatePopupFieldFormatting {
            get {
                return GetResourceString("UpdatePopupFieldFormatting");
            }
        }
        
        public static string LabelingDuplicateLabelClassPlural {
            get {
                return GetResourceString("LabelingDuplicateLabelClassPlural");
            }
        }
        
        public static string LabelingDuplicateLabelClassSingle {
            get {
                return GetResourceString("LabelingDuplicateLabelClassSingle");
            }
        }
        
        public static string UpdateStandaloneVideoDefinition {
            get {
                return GetResourceString("UpdateStandaloneVideoDefinition");
            }
        }
        
        public static string UpdateVideoProperties {
            get {
                return GetResourceString("UpdateVideoProperties");
            }
        }
        
        public static string CollapseVideo {
            get {
                return GetResourceString("CollapseVideo");
            }
        }
        
        public static string CollapseVideos {
            get {
                return GetResourceString("CollapseVideos");
            }
        }
        
        public static string ExpandVideo {
            get {
                return GetResourceString("ExpandVideo");
            }
        }
        
        public static string ExpandVideos {
            get {
                return GetResourceString("ExpandVideos");
            }
        }
        
        public static string PasteMapItem {
            get {
                return GetResourceString("PasteMapItem");
            }
        }
        
        public static string PasteMapItems {
            get {
                return GetResourceString("PasteMapItems");
            }
        }
        
        public static string ChangeAggregationType {
            get {
                return GetResourceString("ChangeAggregationType");
            }
        }
        
        public static string EnableBinningErrorCaption {
            get {
                return GetResourceString("EnableBinningErrorCaption");
            }
        }
        
        public static string EnableBinningErrorMessage {
            get {
                return GetResourceString("EnableBinningErrorMessage");
            }
        }
        
        public static string Clustering_ChangeSymbologyWarning {
            get {
                return GetResourceString("Clustering_ChangeSymbologyWarning");
            }
        }
        
        public static string Clustering_EnableClusteringWarning {
            get {
                return GetResourceString("Clustering_EnableClusteringWarning");
            }
        }
        
        public static string CannotPasteLayerIntoCategoryError {
            get {
                return GetResourceString("CannotPasteLayerIntoCategoryError");
            }
        }
        
        public static string AddMapItem {
            get {
                return GetResourceString("AddMapItem");
            }
        }
        
        public static string AddMapItems {
            get {
                return GetResourceString("AddMapItems");
            }
        }
        
        public static string AddLinkChartFilter {
            get {
                return GetResourceString("AddLinkChartFilter");
            }
        }
        
        public static string AddLinkChartFilterGroup {
            get {
                return GetResourceString("AddLinkChartFilterGroup");
            }
        }
        
        public static string AddLinkChartFilterGroups {
            get {
                return GetResourceString("AddLinkChartFilterGroups");
            }
        }
        
        public static string AddLinkChartFilters {
            get {
                return GetResourceString("AddLinkChartFilters");
            }
        }
        
        public static string RemoveLinkChartFilter {
            get {
                return GetResourceString("RemoveLinkChartFilter");
            }
        }
        
        public static string RemoveLinkChartFilterGroup {
            get {
                return GetResourceString("RemoveLinkChartFilterGroup");
            }
        }
        
        public static string RemoveLinkChartFilterGroups {
            get {
                return GetResourceString("RemoveLinkChartFilterGroups");
            }
        }
        
        public static string RemoveLinkChartFilters {
            get {
                return GetResourceString("RemoveLinkChartFilters");
            }
        }
        
        public static string UpdateLinkChartFilterGroupProperties {
            get {
                return GetResourceString("UpdateLinkChartFilterGroupProperties");
            }
        }
        
        public static string UpdateLinkChartFilterGroupProperty {
            get {
                return GetResourceString("UpdateLinkChartFilterGroupProperty");
            }
        }
        
        public static string UpdateLinkChartFilterProperties {
            get {
                return GetResourceString("UpdateLinkChartFilterProperties");
            }
        }
        
        public static string UpdateLinkChartFilterProperty {
            get {
                return GetResourceString("UpdateLinkChartFilterProperty");
            }
        }
        
        public static string UpdateGroupType {
            get {
                return GetResourceString("UpdateGroupType");
            }
        }
        
        public static string PasteProperties {
            get {
                return GetResourceString("PasteProperties");
            }
        }
        
        public static string PasteProperties_OneLayerViolationMessage {
            get {
                return GetResourceString("PasteProperties_OneLayerViolationMessage");
            }
        }
        
        public static string PasteProperties_TypeMismatchMessage {
            get {
                return GetResourceString("PasteProperties_TypeMismatchMessage");
            }
        }
        
        public static string PasteProperties_SuccessToastMessage {
            get {
                return GetResourceString("PasteProperties_SuccessToastMessage");
            }
        }
        
        public static string PasteProperties_SuccessToastTitle {
            get {
                return GetResourceString("PasteProperties_SuccessToastTitle");
            }
        }
        
        public static string PasteProperties_LayerTooltip {
            get {
                return GetResourceString("PasteProperties_LayerTooltip");
            }
        }
        
        public static string PasteProperties_TableTooltip {
            get {
                return GetResourceString("PasteProperties_TableTooltip");
            }
        }
        
        public static string PasteProperties_GeometryMismatchMessage {
            get {
                return GetResourceString("PasteProperties_GeometryMismatchMessage");
            }
        }
        
        public static string PasteProperties_EmptyClipboardMessage {
            get {
                return GetResourceString("PasteProperties_EmptyClipboardMessage");
            }
        }
        
        public static string PasteProperties_IneligibleTargetMessage {
            get {
                return GetResourceString("PasteProperties_IneligibleTargetMessage");
            }
        }
        
        public static string DeleteMapConfirmationWithParam {
            get {
                return GetResourceString("DeleteMapConfirmationWithParam");
            }
        }
        
        public static string DeleteMapConfirmationMany {
            get {
                return GetResourceString("DeleteMapConfirmationMany");
            }
        }
        
        public static string CannotPasteKgRelatedLayer {
            get {
                return GetResourceString("CannotPasteKgRelatedLayer");
            }
        }
        
        public static string PasteProperties_LayerTooltip_Charts {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_Charts");
            }
        }
        
        public static string PasteProperties_LayerTooltip_DefQueries {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_DefQueries");
            }
        }
        
        public static string PasteProperties_LayerTooltip_DisplayExpression {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_DisplayExpression");
            }
        }
        
        public static string PasteProperties_LayerTooltip_DisplayFilters {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_DisplayFilters");
            }
        }
        
        public static string PasteProperties_LayerTooltip_Fields {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_Fields");
            }
        }
        
        public static string PasteProperties_LayerTooltip_Labeling {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_Labeling");
            }
        }
        
        public static string PasteProperties_LayerTooltip_Popups {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_Popups");
            }
        }
        
        public static string PasteProperties_LayerTooltip_Symbology {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_Symbology");
            }
        }
        
        public static string PasteProperties_LayerTooltip_VisibilityRange {
            get {
                return GetResourceString("PasteProperties_LayerTooltip_VisibilityRange");
            }
        }
        
        public static string PasteProperties_TableTooltip_Charts {
            get {
                return GetResourceString("PasteProperties_TableTooltip_Charts");
            }
        }
        
        public static string PasteProperties_TableTooltip_DefQueries {
            get {
                return GetResourceString("PasteProperties_TableTooltip_DefQueries");
            }
        }
        
        public static string PasteProperties_TableTooltip_DisplayExpression {
            get {
                return GetResourceString("PasteProperties_TableTooltip_DisplayExpression");
            }
        }
        
        public static string PasteProperties_TableTooltip_Fields {
            get {
                return GetResourceString("PasteProperties_TableTooltip_Fields");
            }
        }
        
        public static string PasteProperties_TableTooltip_Popups {
            get {
                return GetResourceString("PasteProperties_TableTooltip_Popups");
            }
        }
        
        public static string ExpandMembers {
            get {
                return GetResourceString("ExpandMembers");
            }
        }
        
        public static string ExpandTable {
            get {
                return GetResourceString("ExpandTable");
            }
        }
        
        public static string ExpandTables {
            get {
                return GetResourceString("ExpandTables");
            }
        }
        
        public static string CollapseTable {
            get {
                return GetResourceString("CollapseTable");
            }
        }
        
        public static string CollapseTables {
            get {
                return GetResourceString("CollapseTables");
            }
        }
        
        public static string CollapseMembers {
            get {
                return GetResourceString("CollapseMembers");
            }
        }
        
        public static string RemoveMixedMapMembers {
            get {
                return GetResourceString("RemoveMixedMapMembers");
            }
        }
        
        public static string UpdateStandaloneTableDefinition {
            get {
                return GetResourceString("UpdateStandaloneTableDefinition");
            }
        }
        
        public static string UpdateTimelineSwimlaneProperties {
            get {
                return GetResourceString("UpdateTimelineSwimlaneProperties");
            }
        }
        
        public static string UpdateTimelineSwimlaneProperty {
            get {
                return GetResourceString("UpdateTimelineSwimlaneProperty");
            }
        }
        
        public static string MoveTimelineLayer {
            get {
                return GetResourceString("MoveTimelineLayer");
            }
        }
        
        public static string MoveTimelineLayers {
            get {
                return GetResourceString("MoveTimelineLayers");
            }
        }
        
        public static string MoveTimelineSwimlane {
            get {
                return GetResourceString("MoveTimelineSwimlane");
            }
        }
        
        public static string MoveTimelineSwimlanes {
            get {
                return GetResourceString("MoveTimelineSwimlanes");
            }
        }
        
        public static string CannotRemoveLayerAndContainer {
            get {
                return GetResourceString("CannotRemoveLayerAndContainer");
            }
        }
        
        public static string CannotRemoveTableAndContainer {
            get {
                return GetResourceString("CannotRemoveTableAndContainer");
            }
        }
        
        public static string CannotMoveMapMembersFromDifferentContainers {
            get {
                return GetResourceString("CannotMoveMapMembersFromDifferentContainers");
            }
        }
        
        public static string CannotMoveMapMemberWithin {
            get {
                return GetResourceString("CannotMoveMapMemberWithin");
            }
        }
        
        public static string CannotMoveMapMemberOut {
            get {
                return GetResourceString("CannotMoveMapMemberOut");
            }
        }
        
        public static string CannotGroupMapMembers {
            get {
                return GetResourceString("CannotGroupMapMembers");
            }
        }
        
        public static string CannotUngroupLayersInAI {
            get {
                return GetResourceString("CannotUngroupLayersInAI");
            }
        }
        
        public static string SetSelectableClassCodes {
            get {
                return GetResourceString("SetSelectableClassCodes");
            }
        }
        
        public static string SetSelectVisiblePoints {
            get {
                return GetResourceString("SetSelectVisiblePoints");
            }
        }
    }
}
