/*
 * Runs on the queued task thread and points the modification layer of each layer whose definition
 * is a CIMSceneServiceLayer at the matching path, switching it on. It keeps the URI and on/off
 * state each such layer had, so undo can write them back.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets the mask (or modification) layer of scene layers: layers[i] gets the layer at paths[i]
  /// in its definition. Undo gives each layer back the one it had.
  /// </summary>
  internal class ApplyMaskOrModificationOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly Layer[] _layers;
    private readonly string[] _paths;
    /// <summary>
    /// Filled by DoAsync, one slot per layer, and read by UndoAsync, so UndoAsync needs DoAsync to
    /// have run first; slots for layers that are not scene service layers stay null or false, and
    /// undo skips those layers as well.
    /// </summary>
    private string[] _oldPaths;
    private bool[] _oldEnabled;

    public ApplyMaskOrModificationOperation(Map map, Layer[] layers, string[] paths)
    {
      _map = map;
      _layers = layers;
      _paths = paths;
    }

    public override string Name => LocalResources.SceneServiceLayerRes.ApplyMaskAndModification;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() =>
      {
        _oldPaths = new string[_layers.Length];
        _oldEnabled = new bool[_layers.Length];
        for (int i = 0; i < _layers.Length; i++)
        {
          // Layers are matched to paths by index, so _paths needs at least as many entries as
          // _layers.
          if (!(_layers[i].GetDefinition() is CIMSceneServiceLayer definition))
            continue;
          _oldPaths[i] = definition.ModificationLayerURI;
          _oldEnabled[i] = definition.ModificationLayerEnabled;
          definition.ModificationLayerURI = _paths[i];
          definition.ModificationLayerEnabled = true;
          _layers[i].SetDefinition(definition);
        }
      });
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() =>
      {
        for (int i = 0; i < _layers.Length; i++)
        {
          if (!(_layers[i].GetDefinition() is CIMSceneServiceLayer definition))
            continue;
          definition.ModificationLayerURI = _oldPaths[i];
          definition.ModificationLayerEnabled = _oldEnabled[i];
          _layers[i].SetDefinition(definition);
        }
      });
    }
  }
}
