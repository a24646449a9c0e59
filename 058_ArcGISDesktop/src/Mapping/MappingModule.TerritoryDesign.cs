using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The module's telling of the map authoring service that layers' data changed (the territory design part's refresh).</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Tells the service that the layers (by URI, each with the URI of its map at the same index) of the project were updated, on the queued thread.</summary>
    internal Task LayerUpdatedAsync(int projectID, string[] mapURIs, string[] layerURIs, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService?.LayerUpdated(projectID, mapURIs, layerURIs, eLayerUpdateHint.LayerUpdateHintOther), progressor);
    }
  }
}
