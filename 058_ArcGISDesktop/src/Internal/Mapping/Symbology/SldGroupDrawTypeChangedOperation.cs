/*
 * Changes the draw type of one symbol level drawing group as an undoable operation by handing the
 * layer's project, map and layer identifiers, the group index and the draw type to the mapping
 * module. Do and redo apply the new draw type and undo the original one; each first records which
 * of the three is running. The module reports back through this object's callback members. Of
 * these, only the draw type callback acts, and only after a step has run: it hands the returned
 * groups to the layer's symbology page on the UI thread.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Undoable change of the draw type (none, join, merge) of a symbol level drawing group of the basic
  /// view, of a feature layer or a group layer; undo sets the group's former draw type.
  /// </summary>
  internal class SldGroupDrawTypeChangedOperation : Operation, ISldUIOperationCallback
  {
    private readonly Layer _layer;
    private readonly int _groupIndex;
    private readonly SldGroupDrawType _originalDrawType;
    private readonly SldGroupDrawType _newDrawType;
    private readonly SldViewType _sldViewType;
    private readonly string _viewModelRefreshID;
    /// <summary>
    /// The kind of the step last run. It stays None until Do, Redo or Undo passes its check, so a
    /// callback before then is ignored. Whether it is Redo is passed on to the page along with the
    /// refreshed groups.
    /// </summary>
    private OperationType _currentOperationType = OperationType.None;

    public SldGroupDrawTypeChangedOperation(Layer layer, int groupIndex, SldGroupDrawType originalDrawType, SldGroupDrawType newDrawType,
      SldViewType sldViewType, string viewModelRefreshID)
    {
      _layer = layer;
      _groupIndex = groupIndex;
      _originalDrawType = originalDrawType;
      _newDrawType = newDrawType;
      _sldViewType = sldViewType;
      _viewModelRefreshID = viewModelRefreshID;
    }

    public override string Category => OperationsRes.CategoryMapping;

    public override string Name => _layer != null ? string.Format(SymbolizerRes.UndoRedoUpdateSLD, _layer.Name) : string.Empty;

    /// <summary>
    /// Redo and undo share one check, so an operation that names no change of draw type (original
    /// equal to new) is never undone or redone.
    /// </summary>
    public override bool CanRedo => IsOperationValid();

    public override bool CanUndo => IsOperationValid();

    public override bool DirtiesProject => true;

    protected override Task DoAsync()
    {
      // Do uses redo's check too: an invalid operation completes without calling the module and
      // leaves the step kind at None.
      if (!CanRedo)
        return Task.FromResult(0);
      _currentOperationType = OperationType.Do;
      return UpdateDrawType(_newDrawType);
    }

    protected override Task RedoAsync()
    {
      if (!CanRedo)
        return Task.FromResult(0);
      _currentOperationType = OperationType.Redo;
      return UpdateDrawType(_newDrawType);
    }

    protected override Task UndoAsync()
    {
      if (!CanUndo)
        return Task.FromResult(0);
      _currentOperationType = OperationType.Undo;
      return UpdateDrawType(_originalDrawType);
    }

    private Task UpdateDrawType(SldGroupDrawType drawType)
    {
      // IsOperationValid admits only feature and group layers, so the second call serves group
      // layers; unlike the feature layer call, it also takes the map's type.
      if (_layer is FeatureLayer)
        return MappingModule.SldUpdateGroupDrawTypeFeatureLayer(_layer.ProjectID, _layer.Map.URI, _layer.URI, _groupIndex, drawType,
          _viewModelRefreshID, this, Progressor.None);
      return MappingModule.SldUpdateGroupDrawTypeGroupLayer(_layer.ProjectID, _layer.Map.URI, _layer.URI, _groupIndex, _layer.Map.MapType,
        drawType, _viewModelRefreshID, this, Progressor.None);
    }

    /// <summary>Valid for a feature layer or a group layer, a group index and a change of draw type.</summary>
    private bool IsOperationValid() =>
      (_layer is FeatureLayer || _layer is GroupLayer) && _groupIndex >= 0 && _originalDrawType != _newDrawType;

    public void OnSldUseFlagChanged()
    {
    }

    public void OnSldRefresh()
    {
    }

    public void OnSldGroupNameChanged()
    {
    }

    public void OnSldGroupMoved_Advanced()
    {
    }

    public void OnSldGroupMoved_Basic(ISLDGroupInfoInterop[] groupInterops)
    {
    }

    public void OnSldRowsMoved()
    {
    }

    /// <summary>The layer's page, when open, takes the groups of the basic view anew.</summary>
    public async void OnSldGroupDrawTypeChanged(ISLDGroupInfoInterop[] groupInterops)
    {
      // A draw type report that arrives before any step of this operation has run is ignored.
      if (_currentOperationType == OperationType.None)
        return;

      await Utilities.StartOnUIThread(async () =>
      {
        var layerSymContentProvider = SymbolizerUtils.FindSymbologyDockPane()?.GetLayerContent(new LayerContentIdentifier(_layer)) as LayerSymbologyContentProvider;
        // Nothing is refreshed when the symbology dock pane isn't found or the layer's content in
        // it isn't a LayerSymbologyContentProvider.
        if (layerSymContentProvider == null)
          return;

        await layerSymContentProvider.OnLayerSldGroupMoved_Basic(_layer, groupInterops, _viewModelRefreshID, _currentOperationType == OperationType.Redo);
      });
    }

    public void OnSldRefreshParent(string parentLayerPath, ISLDLayerInfoInterop layerInterop)
    {
    }
  }
}
