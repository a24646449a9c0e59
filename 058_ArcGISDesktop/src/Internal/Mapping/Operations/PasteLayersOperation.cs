/*
 * Undoable operation that inserts layers from clipboard snapshots into a map, optionally under a
 * group layer. The constructor rewrites every snapshot's insertion index and group path. DoAsync
 * rebuilds live interops, inserts them and records the new layer paths; UndoAsync removes those
 * paths, and redo inserts again from the same snapshots.
 */
using System;
using System.Threading.Tasks;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;


namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal class PasteLayersOperation : Operation
  {
    private Map _map;
    private SceneLayerType _sceneLayerType = SceneLayerType.SceneLayer2D;
    private ClipboardLayerInterop[] _layerInterops;
    private string[] _newLayerPaths;
    private string _newLayerName;

    public PasteLayersOperation(Map map, ClipboardLayerInterop[] LayerInterops, string groupLayerPath, int startingIndex)
    {
      _map = map;
      _layerInterops = LayerInterops;

      // Sorts in place by original insertion index, highest first, so the caller's array and
      // _layerInterops share the new order. Example: indices 2, 5, 3 become 5, 3, 2, and then
      // every one is overwritten with startingIndex.
      Array.Sort(LayerInterops, (a, b) => -a.InsertionIndex.CompareTo(b.InsertionIndex));

      foreach (ClipboardLayerInterop layer in _layerInterops)
      {
        layer.InsertionIndex = startingIndex;
        layer.GroupLayerPath = groupLayerPath;

        Array.Sort(layer.AssociatedLayerInterops, (a, b) => -a.InsertionIndex.CompareTo(b.InsertionIndex));
        foreach (ClipboardLayerInterop alayer in layer.AssociatedLayerInterops)
        {
          // Associated layers all go to index 0 under the same group path as their owner.
          alayer.InsertionIndex = 0;
          alayer.GroupLayerPath = groupLayerPath;
        }
      }

      // Inside a group, the pasted layers take the group's scene layer type; otherwise the 2D
      // default stays.
      if (!string.IsNullOrEmpty(groupLayerPath))
      {
        Layer gLayer = _map.FindLayer(groupLayerPath, true);
        _sceneLayerType = gLayer.SceneLayerType;
      }
    }

    public override string Name
    {
      get
      {
        if (!string.IsNullOrEmpty(_newLayerName))
          return string.Format(LocalResources.OperationsRes.PasteLayer, _newLayerName);
        return LocalResources.OperationsRes.PasteLayers;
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
      _map.AddingMemberViaOperation = true;
      try
      {
        ArcGIS.Desktop.Internal.DesktopService.ILayerInterop[] LayerInterops =
          ClipboardLayerInterop.ToILayerInterops(_layerInterops);

        using (ProgressorSource ps = new ProgressorSource(Mapping.LocalResources.OperationsRes.PastingLayers, true))
        {
          _newLayerPaths = await _map.InsertLayersAsync(LayerInterops, ps.Progressor, _sceneLayerType);
        }
      }
      finally
      {
        _map.AddingMemberViaOperation = false;
      }

      // The operation name shows the layer's name only when exactly one layer was inserted.
      if (_newLayerPaths.Length == 1)
        _newLayerName = Mapping.Utilities.FindLayer(_map.InternalLayers, _newLayerPaths[0], true).Name;
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override async Task UndoAsync()
    {
      await _map.RemoveLayersAsync(_newLayerPaths, Progressor.None);
      _newLayerPaths = null;
    }
  }
}
