/*
 * Implements an undoable project operation that turns on symbol-level drawing for a group layer
 * and its sublayers, and also acts as the SLD callback that MappingModule receives. Do sends the
 * group layer's own definition together with every sublayer definition. Redo and Undo only toggle
 * the drawing flag, to true or false, and pass the updated or the original sublayer definitions.
 * Each entry point records which of the three is running before it calls MappingModule, so
 * OnSldUseFlagChanged can tell the symbology dock pane the new flag state. OnSldRefreshParent
 * rebuilds the SLD groups for a parent group layer's view model.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class EnableSLDGroupLayerOperation : Operation, ISldUIOperationCallback
  {
    #region Private Members

    private ArcGIS.Desktop.Mapping.GroupLayer _groupLayer = null;
    /// <summary>
    /// Paths of the sublayers; the two definition lists must match it entry for entry, which
    /// IsDoOperationStillValid enforces.
    /// </summary>
    private List<string> _subLayerPaths = null;
    private List<string> _currentSubLayerDefinitions;
    private List<string> _updatedSubLayerDefinitions;
    /// <summary>
    /// XML definition for the group layer itself; if it is null or empty, the operation is treated
    /// as invalid and does nothing.
    /// </summary>
    private string _updatedGroupLayerDefinition = string.Empty;
    /// <summary>
    /// Set at the start of DoAsync, RedoAsync or UndoAsync so that callbacks arriving later know
    /// which direction is in progress.
    /// </summary>
    private OperationType _currentOperationType;
    string _viewModelRefreshID = string.Empty;
    SldViewType _sldViewType = SldViewType.Auto;
    #endregion Private Members

    #region Constructor
    public EnableSLDGroupLayerOperation(GroupLayer layer, string updatedGroupLayerDefinitionXML,
          List<string> subLayerPaths, List<string> currentSubLayerDefinitionsXML, List<string> updatedSubLayerDefinitionsXML, SldViewType sldViewType, string viewModelRefreshID)
    {
      _groupLayer = layer;
      _updatedGroupLayerDefinition = updatedGroupLayerDefinitionXML;
      _subLayerPaths = subLayerPaths;
      _currentSubLayerDefinitions = currentSubLayerDefinitionsXML;
      _updatedSubLayerDefinitions = updatedSubLayerDefinitionsXML;
      _viewModelRefreshID = viewModelRefreshID;
      _sldViewType = sldViewType;
    }
    #endregion Constructor

    #region Overrides
    public override string Category
    {
      get
      {
        return OperationsRes.CategoryMapping;
      }
    }

    public override string Name
    {
      get
      {
        if (_groupLayer != null)
          return string.Format(SymbolizerRes.UndoRedoUpdateSLD, _groupLayer.Name);
        return string.Empty;
      }
    }

    /// <summary>
    /// Undo and Redo use the same validity check as Do, so an operation built with missing or
    /// mismatched lists can never be undone or redone.
    /// </summary>
    public override bool CanRedo
    {
      get
      {
        return IsDoOperationStillValid;
      }
    }

    public override bool CanUndo
    {
      get
      {
        return IsDoOperationStillValid;
      }
    }

    public override bool DirtiesProject
    {
      get
      {
        return true;
      }
    }

    protected override Task DoAsync()
    {
      // An invalid operation finishes as an already completed task instead of throwing.
      if (!IsDoOperationStillValid)
        return Task.FromResult(0);

      _currentOperationType = OperationType.Do;

      // The group layer goes first in both arrays and the sublayers follow in the same order; with
      // two sublayers, both arrays hold three entries and index 0 is the group.
      var oids = new List<string>() { _groupLayer.URI };
      oids.AddRange(_subLayerPaths);
      var sldXmls = new List<string>() { _updatedGroupLayerDefinition };
      sldXmls.AddRange(_updatedSubLayerDefinitions);

      return MappingModule.EnableSldGroupLayer(
        _groupLayer.ProjectID, _groupLayer.Map.URI, _groupLayer.URI,
        oids.ToArray(), sldXmls.ToArray(), _viewModelRefreshID,
                this, Progressor.None);
    }

    /// <summary>
    /// Unlike Do, Redo does not resend the group layer definition; it only sets the flag to true
    /// with the updated sublayer definitions.
    /// </summary>
    protected override Task RedoAsync()
    {
      if (!CanRedo)
        return Task.FromResult(0);

      _currentOperationType = OperationType.Redo;

      return MappingModule.UpdateUseSymbolLayerDrawingWithSublayers(
                _groupLayer.ProjectID, _groupLayer.Map.URI, _groupLayer.URI,
                true, _subLayerPaths.ToArray(), _updatedSubLayerDefinitions.ToArray(), _viewModelRefreshID,
                this, Progressor.None);
    }

    /// <summary>
    /// Undo clears the flag and restores the sublayer definitions captured before the change.
    /// </summary>
    protected override Task UndoAsync()
    {
      if (!CanUndo)
        return Task.FromResult(0);

      _currentOperationType = OperationType.Undo;

      return MappingModule.UpdateUseSymbolLayerDrawingWithSublayers(
                _groupLayer.ProjectID, _groupLayer.Map.URI, _groupLayer.URI,
                false, _subLayerPaths.ToArray(), _currentSubLayerDefinitions.ToArray(), _viewModelRefreshID,
                this, Progressor.None);
    }

    /// <summary>
    /// The operation is valid only when the layer and all three lists are present, the group
    /// definition is non-empty, and the list lengths agree. For example, three paths with two
    /// updated definitions make it invalid.
    /// </summary>
    private bool IsDoOperationStillValid
    {
      get
      {
        if (_groupLayer == null)
          return false;
        if (string.IsNullOrEmpty(_updatedGroupLayerDefinition))
          return false;
        if (_subLayerPaths == null || _updatedSubLayerDefinitions == null || _currentSubLayerDefinitions == null)
          return false;
        if (_subLayerPaths.Count() != _updatedSubLayerDefinitions.Count())
          return false;
        if (_subLayerPaths.Count() != _currentSubLayerDefinitions.Count())
          return false;
        return true;
      }
    }
    #endregion Overrides

    /// <summary>
    /// Runs on the UI thread. The flag passed on is false only while an Undo is in progress; Do and
    /// Redo both report true.
    /// </summary>
    public async void OnSldUseFlagChanged()
    {
      await Utilities.StartOnUIThread(async () =>
      {
        bool newDrawingFlag = true;
        if (_currentOperationType == OperationType.Undo)
          newDrawingFlag = false;

        var dockPane = SymbolizerUtils.FindSymbologyDockPane();
        if (dockPane == null)
          return;

        var content = dockPane.GetLayerContent(new LayerContentIdentifier(_groupLayer)) as LayerSymbologyContentProvider;
        if (content == null)
          return;
        
        // The last-but-one argument is true only for Redo, so the content provider can tell a
        // replay apart from the first Do.
        await content.OnLayerUseSLDUpdate(_groupLayer, newDrawingFlag, _viewModelRefreshID, _currentOperationType == OperationType.Redo, _sldViewType);
      });
    }

    /// <summary>
    /// This and the following callbacks have empty bodies, so these notifications are ignored for
    /// this operation.
    /// </summary>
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

    public void OnSldGroupDrawTypeChanged(ISLDGroupInfoInterop[] groupInterops)
    {
    }

    /// <summary>
    /// Looks up the parent layer by path in the group layer's map. It stops quietly if that layer
    /// is not a group layer or if no symbology pane, content provider or SLD view model is
    /// available.
    /// </summary>
    public void OnSldRefreshParent(string parentLayerPath, ISLDLayerInfoInterop layerInterop)
    {
      Utilities.RunOnUIThread(() =>
      {
        var layer = _groupLayer.Map.FindLayer(parentLayerPath, true);
        if (layer == null)
          return;

        if (!(layer is GroupLayer))
          return;

        var dockPane = SymbolizerUtils.FindSymbologyDockPane();
        if (dockPane == null)
          return;

        var content = dockPane.GetLayerContent(new LayerContentIdentifier(layer)) as LayerSymbologyContentProvider;
        if (content == null)
          return;

        var vm = content.GetSymbolLevelDrawingPageViewModel() as SymbolLevelDrawingViewModel;
        if (vm == null)
          return;

        vm.ForceGenerateSldGroups(layer, layerInterop);
      });
    }
  }
}
