/*
 * Undoable map operation that groups layers, identified by path, into a new group layer and
 * ungroups it on undo. Each step stores the paths the previous one returned, so the next step acts
 * on the map as it now is.
 */
using System;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal class GroupLayersOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private ArcGIS.Desktop.Mapping.Map _map;

    private string[] _ungroupedLayerPaths;
    private string _groupLayerPath;

    public GroupLayersOperation(ArcGIS.Desktop.Mapping.Map map, ArcGIS.Desktop.Mapping.Layer[] layers)
    {
      _map = map;
      _ungroupedLayerPaths = MapMemberUtils.GetPaths(layers);
    }

    public override string Name
    {
      get
      {
        return string.Format(LocalResources.OperationsRes.GroupLayers, _ungroupedLayerPaths.Length);
      }
    }

    public override string Category
    {
      get
      {
        return LocalResources.OperationsRes.CategoryMapping;
      }
    }

    protected override async Task DoAsync()
    {
      // The flag is raised only while the map call runs and is cleared in finally, even on
      // failure.
      _map.AddingMemberViaOperation = true;
      try
      {
        _groupLayerPath = await _map.GroupLayersAsync(_ungroupedLayerPaths, string.Empty, string.Empty, Progressor.None);
      }
      catch (ArgumentException)
      {
        // Argument errors from grouping are turned into a recoverable failure.
        throw new RecoverableException();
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
        // Stores the returned paths so a redo regroups the layers at the paths they now have.
        _ungroupedLayerPaths = await _map.UngroupLayerAsync(_groupLayerPath, Progressor.None);
      }
      finally
      {
        _map.AddingMemberViaOperation = false;
      }
    }
  }
}
