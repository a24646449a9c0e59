/*
 * Undoable operation that dissolves one group layer and keeps its name and path so undo can
 * rebuild it. DoAsync records the paths of the released layers, and UndoAsync regroups exactly
 * those paths, storing the returned group path for the next redo.
 */
using System;
using System.Threading.Tasks;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal class UngroupLayerOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private Map _map;

    private string _groupLayerName;
    private string _groupLayerPath;
    private string[] _ungroupedLayerPaths;

    public UngroupLayerOperation(Map map, GroupLayer groupLayer)
    {
      _map = map;

      _groupLayerName = groupLayer.Name;
      _groupLayerPath = groupLayer.URI;
    }

    public override string Name
    {
      get
      {
        return string.Format(LocalResources.OperationsRes.UngroupLayer, _groupLayerName);
      }
    }

    public override string Category
    {
      get
      {
        return LocalResources.OperationsRes.CategoryMapping;
      }
    }

    public override bool CanRedo
    {
      get
      {
        return !string.IsNullOrEmpty(_groupLayerPath);
      }
    }

    /// <summary>
    /// Undo needs at least one released layer path, and these are set only by DoAsync.
    /// </summary>
    public override bool CanUndo
    {
      get
      {
        return _ungroupedLayerPaths.Length > 0;
      }
    }

    protected override async Task DoAsync()
    {
      // The flag is raised only while the map call runs and is cleared in finally.
      _map.AddingMemberViaOperation = true;
      try
      {
        _ungroupedLayerPaths = await _map.UngroupLayerAsync(_groupLayerPath, Progressor.None);
      }
      finally
      {
        _map.AddingMemberViaOperation = false;
      }
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override async Task UndoAsync()
    {
      _map.AddingMemberViaOperation = true;
      try
      {
        // Reuses the group's original name and path; the returned path replaces the stored one,
        // which CanRedo and the next DoAsync read.
        _groupLayerPath = await _map.GroupLayersAsync(_ungroupedLayerPaths, _groupLayerName, _groupLayerPath, Progressor.None);
      }
      finally
      {
        _map.AddingMemberViaOperation = false;
      }
    }
  }
}
