using System.Configuration;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Editing.Properties
{
  /// <summary>The editing options as the user saved them (the editing module reads and writes them by name). No file
  /// gives other defaults than the types' own, but for the save counts (at least one), the fallback tool (the explore
  /// tool) and the table font; an empty symbol or color is the module's default one.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnforceAttributeValidation
    {
      get => (bool)this[nameof(EnforceAttributeValidation)];
      set => this[nameof(EnforceAttributeValidation)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoApplyAttributes
    {
      get => (bool)this[nameof(AutoApplyAttributes)];
      set => this[nameof(AutoApplyAttributes)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SelectLayerNode
    {
      get => (bool)this[nameof(SelectLayerNode)];
      set => this[nameof(SelectLayerNode)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool WarnOnSubtypeChange
    {
      get => (bool)this[nameof(WarnOnSubtypeChange)];
      set => this[nameof(WarnOnSubtypeChange)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool InitializeDefaultValuesOnSubtypeChange
    {
      get => (bool)this[nameof(InitializeDefaultValuesOnSubtypeChange)];
      set => this[nameof(InitializeDefaultValuesOnSubtypeChange)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool WarnOnDiscardAttributePrompt
    {
      get => (bool)this[nameof(WarnOnDiscardAttributePrompt)];
      set => this[nameof(WarnOnDiscardAttributePrompt)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ApplyUncommittedAttributeEdits
    {
      get => (bool)this[nameof(ApplyUncommittedAttributeEdits)];
      set => this[nameof(ApplyUncommittedAttributeEdits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DiscardUncommittedAttributeEdits
    {
      get => (bool)this[nameof(DiscardUncommittedAttributeEdits)];
      set => this[nameof(DiscardUncommittedAttributeEdits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AllowMergeToCreateNonPlanarPolygons
    {
      get => (bool)this[nameof(AllowMergeToCreateNonPlanarPolygons)];
      set => this[nameof(AllowMergeToCreateNonPlanarPolygons)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StretchGeometry
    {
      get => (bool)this[nameof(StretchGeometry)];
      set => this[nameof(StretchGeometry)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StretchTopology
    {
      get => (bool)this[nameof(StretchTopology)];
      set => this[nameof(StretchTopology)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool WarnOnDiscardGeometryPrompt
    {
      get => (bool)this[nameof(WarnOnDiscardGeometryPrompt)];
      set => this[nameof(WarnOnDiscardGeometryPrompt)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ApplyUncommittedGeometryEdits
    {
      get => (bool)this[nameof(ApplyUncommittedGeometryEdits)];
      set => this[nameof(ApplyUncommittedGeometryEdits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DiscardUncommittedGeometryEdits
    {
      get => (bool)this[nameof(DiscardUncommittedGeometryEdits)];
      set => this[nameof(DiscardUncommittedGeometryEdits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ActivateMoveAfterPaste
    {
      get => (bool)this[nameof(ActivateMoveAfterPaste)];
      set => this[nameof(ActivateMoveAfterPaste)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowFeatureSketchSymbology
    {
      get => (bool)this[nameof(ShowFeatureSketchSymbology)];
      set => this[nameof(ShowFeatureSketchSymbology)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool FinishSketchOnDoubleClick
    {
      get => (bool)this[nameof(FinishSketchOnDoubleClick)];
      set => this[nameof(FinishSketchOnDoubleClick)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AllowVertexEditingWhileSketching
    {
      get => (bool)this[nameof(AllowVertexEditingWhileSketching)];
      set => this[nameof(AllowVertexEditingWhileSketching)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowDeleteDialog
    {
      get => (bool)this[nameof(ShowDeleteDialog)];
      set => this[nameof(ShowDeleteDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableStereoEscape
    {
      get => (bool)this[nameof(EnableStereoEscape)];
      set => this[nameof(EnableStereoEscape)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DragSketch
    {
      get => (bool)this[nameof(DragSketch)];
      set => this[nameof(DragSketch)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowDynamicConstraints
    {
      get => (bool)this[nameof(ShowDynamicConstraints)];
      set => this[nameof(ShowDynamicConstraints)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsDeflectionDefaultDirectionConstraint
    {
      get => (bool)this[nameof(IsDeflectionDefaultDirectionConstraint)];
      set => this[nameof(IsDeflectionDefaultDirectionConstraint)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsDirectionDefaultInputConstraint
    {
      get => (bool)this[nameof(IsDirectionDefaultInputConstraint)];
      set => this[nameof(IsDirectionDefaultInputConstraint)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowToolbar
    {
      get => (bool)this[nameof(ShowToolbar)];
      set => this[nameof(ShowToolbar)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Left")]
    public ToolbarPosition ToolbarPosition
    {
      get => (ToolbarPosition)this[nameof(ToolbarPosition)];
      set => this[nameof(ToolbarPosition)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Small")]
    public ToolbarSize ToolbarSize
    {
      get => (ToolbarSize)this[nameof(ToolbarSize)];
      set => this[nameof(ToolbarSize)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool MagnifyToolbar
    {
      get => (bool)this[nameof(MagnifyToolbar)];
      set => this[nameof(MagnifyToolbar)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowInference
    {
      get => (bool)this[nameof(ShowInference)];
      set => this[nameof(ShowInference)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableEditingFromEditTab
    {
      get => (bool)this[nameof(EnableEditingFromEditTab)];
      set => this[nameof(EnableEditingFromEditTab)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsSingleWorkspace
    {
      get => (bool)this[nameof(IsSingleWorkspace)];
      set => this[nameof(IsSingleWorkspace)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutomaticallySaveEdits
    {
      get => (bool)this[nameof(AutomaticallySaveEdits)];
      set => this[nameof(AutomaticallySaveEdits)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoSaveByTime
    {
      get => (bool)this[nameof(AutoSaveByTime)];
      set => this[nameof(AutoSaveByTime)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("1")]
    public int SaveEditsInterval
    {
      get => (int)this[nameof(SaveEditsInterval)];
      set => this[nameof(SaveEditsInterval)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("1")]
    public int SaveEditsOperations
    {
      get => (int)this[nameof(SaveEditsOperations)];
      set => this[nameof(SaveEditsOperations)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SaveEditsOnProjectSave
    {
      get => (bool)this[nameof(SaveEditsOnProjectSave)];
      set => this[nameof(SaveEditsOnProjectSave)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowSaveEditsDialog
    {
      get => (bool)this[nameof(ShowSaveEditsDialog)];
      set => this[nameof(ShowSaveEditsDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowDiscardEditsDialog
    {
      get => (bool)this[nameof(ShowDiscardEditsDialog)];
      set => this[nameof(ShowDiscardEditsDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DeactivateToolOnSaveOrDiscard
    {
      get => (bool)this[nameof(DeactivateToolOnSaveOrDiscard)];
      set => this[nameof(DeactivateToolOnSaveOrDiscard)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool NewLayersEditable
    {
      get => (bool)this[nameof(NewLayersEditable)];
      set => this[nameof(NewLayersEditable)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("esri_mapping_exploreTool")]
    public string FallbackTool
    {
      get => (string)this[nameof(FallbackTool)];
      set => this[nameof(FallbackTool)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutomaticallyFollowLinkedLineFeatures
    {
      get => (bool)this[nameof(AutomaticallyFollowLinkedLineFeatures)];
      set => this[nameof(AutomaticallyFollowLinkedLineFeatures)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutomaticallyFollowLinkedPolygonFeatures
    {
      get => (bool)this[nameof(AutomaticallyFollowLinkedPolygonFeatures)];
      set => this[nameof(AutomaticallyFollowLinkedPolygonFeatures)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseAnnotationPlacementProperties
    {
      get => (bool)this[nameof(UseAnnotationPlacementProperties)];
      set => this[nameof(UseAnnotationPlacementProperties)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableAnnoRotate
    {
      get => (bool)this[nameof(EnableAnnoRotate)];
      set => this[nameof(EnableAnnoRotate)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableAnnoResize
    {
      get => (bool)this[nameof(EnableAnnoResize)];
      set => this[nameof(EnableAnnoResize)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Parallel")]
    public ArcGIS.Desktop.Core.AnnotationFollowMode AnnotationFollowMode
    {
      get => (ArcGIS.Desktop.Core.AnnotationFollowMode)this[nameof(AnnotationFollowMode)];
      set => this[nameof(AnnotationFollowMode)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("SideCursor")]
    public ArcGIS.Desktop.Core.AnnotationPlacementMode AnnotationPlacementMode
    {
      get => (ArcGIS.Desktop.Core.AnnotationPlacementMode)this[nameof(AnnotationPlacementMode)];
      set => this[nameof(AnnotationPlacementMode)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool EnableControlPoints
    {
      get => (bool)this[nameof(EnableControlPoints)];
      set => this[nameof(EnableControlPoints)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("ByRow")]
    public ConflictDetectionType DefineConflicts
    {
      get => (ConflictDetectionType)this[nameof(DefineConflicts)];
      set => this[nameof(DefineConflicts)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("FavorTargetVersion")]
    public ConflictResolutionType ResolveConflicts
    {
      get => (ConflictResolutionType)this[nameof(ResolveConflicts)];
      set => this[nameof(ResolveConflicts)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowReconcileDialog
    {
      get => (bool)this[nameof(ShowReconcileDialog)];
      set => this[nameof(ShowReconcileDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ShowConflictsDialog
    {
      get => (bool)this[nameof(ShowConflictsDialog)];
      set => this[nameof(ShowConflictsDialog)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsTraditional
    {
      get => (bool)this[nameof(IsTraditional)];
      set => this[nameof(IsTraditional)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HideAddNewRow
    {
      get => (bool)this[nameof(HideAddNewRow)];
      set => this[nameof(HideAddNewRow)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ActivateMapViewAfterOperations
    {
      get => (bool)this[nameof(ActivateMapViewAfterOperations)];
      set => this[nameof(ActivateMapViewAfterOperations)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoRefreshTableAfterChanges
    {
      get => (bool)this[nameof(AutoRefreshTableAfterChanges)];
      set => this[nameof(AutoRefreshTableAfterChanges)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool HonorSelectionColorOverrides
    {
      get => (bool)this[nameof(HonorSelectionColorOverrides)];
      set => this[nameof(HonorSelectionColorOverrides)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Segoe UI")]
    public string FontName
    {
      get => (string)this[nameof(FontName)];
      set => this[nameof(FontName)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("10")]
    public double FontSize
    {
      get => (double)this[nameof(FontSize)];
      set => this[nameof(FontSize)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Automatic")]
    public TableRowHeightType ColumnHeaderHeightType
    {
      get => (TableRowHeightType)this[nameof(ColumnHeaderHeightType)];
      set => this[nameof(ColumnHeaderHeightType)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("Automatic")]
    public TableRowHeightType RowHeightType
    {
      get => (TableRowHeightType)this[nameof(RowHeightType)];
      set => this[nameof(RowHeightType)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool FilterByTime
    {
      get => (bool)this[nameof(FilterByTime)];
      set => this[nameof(FilterByTime)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool FilterByRange
    {
      get => (bool)this[nameof(FilterByRange)];
      set => this[nameof(FilterByRange)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool FilterByExtent
    {
      get => (bool)this[nameof(FilterByExtent)];
      set => this[nameof(FilterByExtent)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VertexSymbolRegularUnselected
    {
      get => (string)this[nameof(VertexSymbolRegularUnselected)];
      set => this[nameof(VertexSymbolRegularUnselected)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VertexSymbolRegularSelected
    {
      get => (string)this[nameof(VertexSymbolRegularSelected)];
      set => this[nameof(VertexSymbolRegularSelected)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VertexSymbolCurrentUnselected
    {
      get => (string)this[nameof(VertexSymbolCurrentUnselected)];
      set => this[nameof(VertexSymbolCurrentUnselected)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string VertexSymbolCurrentSelected
    {
      get => (string)this[nameof(VertexSymbolCurrentSelected)];
      set => this[nameof(VertexSymbolCurrentSelected)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string SegmentPrimaryColorXml
    {
      get => (string)this[nameof(SegmentPrimaryColorXml)];
      set => this[nameof(SegmentPrimaryColorXml)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string SegmentSecondaryColorXml
    {
      get => (string)this[nameof(SegmentSecondaryColorXml)];
      set => this[nameof(SegmentSecondaryColorXml)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SegmentHasSecondaryColor
    {
      get => (bool)this[nameof(SegmentHasSecondaryColor)];
      set => this[nameof(SegmentHasSecondaryColor)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double SegmentWidth
    {
      get => (double)this[nameof(SegmentWidth)];
      set => this[nameof(SegmentWidth)] = value;
    }

    /// <summary>Whether the split (cut) feature tool cuts the features its line crosses without a selection.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool CutWithoutSelection
    {
      get => (bool)this[nameof(CutWithoutSelection)];
      set => this[nameof(CutWithoutSelection)] = value;
    }

    /// <summary>Whether the split line tool splits the line under the clicked point without a selection.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SplitWithoutSelection
    {
      get => (bool)this[nameof(SplitWithoutSelection)];
      set => this[nameof(SplitWithoutSelection)] = value;
    }

    /// <summary>The hyperlinks the security options allow: the schemes, the file types (lists separated by ';') and folders.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AreUriSchemesSupported
    {
      get => (bool)this[nameof(AreUriSchemesSupported)];
      set => this[nameof(AreUriSchemesSupported)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string UriSchemesList
    {
      get => (string)this[nameof(UriSchemesList)];
      set => this[nameof(UriSchemesList)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AreUriFilesSupported
    {
      get => (bool)this[nameof(AreUriFilesSupported)];
      set => this[nameof(AreUriFilesSupported)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string UriFilesList
    {
      get => (string)this[nameof(UriFilesList)];
      set => this[nameof(UriFilesList)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AreUriFoldersSupported
    {
      get => (bool)this[nameof(AreUriFoldersSupported)];
      set => this[nameof(AreUriFoldersSupported)] = value;
    }
  }
}
