using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Replaces the map's basemap layers with the layers of a basemap map of the project (by its
  /// map path), in the engine. The engine keeps no earlier basemap to go back to.
  /// </summary>
  internal class UpdateBasemapLayersFromBasemapOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly string _basemapPath;
    private readonly Progressor _progressor;

    public UpdateBasemapLayersFromBasemapOperation(Map map, string basemapPath, Progressor progressor)
    {
      _map = map;
      _basemapPath = basemapPath;
      _progressor = progressor;
    }

    public override string Name => LocalResources.OperationsRes.UpdateBasemap;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    public override bool CanUndo => false;

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateBasemapLayersFromBasemap(Project.Current.GetID(), _map.URI, _basemapPath), _progressor);
    }
  }
}
