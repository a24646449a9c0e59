/*
 * Switches a set of scene layers between the 2D and 3D scene layer types through the map authoring
 * service, placing them at a target position. The constructor records the layer paths, their
 * shared original container and their original indexes, so undo can put them back. Do and redo
 * send the new type. Undo sends the opposite type with the original positions.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal class ChangeSceneLayerTypeOperation : Framework.Contracts.Operation
  {
    private Map _map;
    private string[] _layerPaths;
    private SceneLayerType _newValue;
    private string _targetGroupLayerPath;
    private int _insertionIndex;
    private string _originalGroupLayerPath;
    private int[] _originalIndices;

    public ChangeSceneLayerTypeOperation(Map map, SceneLayerCategory targetCategory, Layer[] layers,
      SceneLayerType newValue, CompositeLayer targetGroupLayer, int insertionIndex)
    {
      _map = map;
      _layerPaths = Internal.Mapping.MapMemberUtils.GetPaths(layers);
      _newValue = newValue;

      // With a target group layer, the insertion index is used as given. Otherwise the target
      // category converts it to a map-level index.
      if (targetGroupLayer != null)
      {
        _targetGroupLayerPath = targetGroupLayer.URI;
        _insertionIndex = insertionIndex;
      }
      else
        _insertionIndex = targetCategory.GetLayerIndex(insertionIndex, _map);

      int numberLayersBeforeInsertion = 0;
      ILayerContainer container = null;

      _originalIndices = new int[layers.Length];
      // Every layer must sit in the same container as the first one, otherwise an
      // ArgumentException is thrown.
      for (int i = 0; i < layers.Length; i++)
      {
        var index = layers[i].GetContainerIndex(); // assumes target category for current layers is the same as new
        if (i == 0)
        {
          container = layers[i].Container;
          if (layers[i].Container is GroupLayer)
            _originalGroupLayerPath = (layers[i].Container as GroupLayer).URI;
        }
        else
          if (layers[i].Container != container)
            throw new ArgumentException("Layers with different containers cannot be moved in unison.");

        // When the layers stay in the same container, each one above the insertion point shifts it
        // down. For example, layers at 1 and 2 with insertion index 5 give 3. Two null group paths
        // count as the same container.
        if ((_targetGroupLayerPath == _originalGroupLayerPath) && (index < _insertionIndex))
          ++numberLayersBeforeInsertion;

        _originalIndices[i] = index;
      }

      _insertionIndex -= numberLayersBeforeInsertion;
    }

    public override string Name
    {
      get { return "For internal use only."; }
    }

    public override string Category
    {
      get { return OperationsRes.CategoryMapping; }
    }

    protected override Task DoAsync()
    {
      // All layers get the same insertion index.
      var insertionIndices = new int[_layerPaths.Length];
      for (int i = 0; i < _layerPaths.Length; i++)
        insertionIndices[i] = _insertionIndex;

      return Internal.Mapping.Utilities.MakeBasicServiceCallAsync(() =>
        MappingModule.Current.MapAuthoringService.ChangeSceneLayerType(Project.Current.GetID(), _map.URI,
        _layerPaths, _newValue, _targetGroupLayerPath, insertionIndices), Progressor.None);
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return Internal.Mapping.Utilities.MakeBasicServiceCallAsync(() =>
      {
        // Undo assumes the opposite type: 2D goes back to 3D, and anything else goes to 2D. It
        // restores the original group layer and indexes.
        var newValue = _newValue == SceneLayerType.SceneLayer2D ? SceneLayerType.SceneLayer3D :
        SceneLayerType.SceneLayer2D;
        MappingModule.Current.MapAuthoringService.ChangeSceneLayerType(Project.Current.GetID(), _map.URI, _layerPaths,
          newValue, _originalGroupLayerPath, _originalIndices);
      }, Progressor.None);
    }
  }
}
