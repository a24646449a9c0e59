using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Replaces the map's basemap layers with a basemap: a named one, or the online basemap item
  /// given by id or URL (with Basemap.None), in the engine. The engine keeps no earlier basemap to go back to.
  /// </summary>
  internal class UpdateBasemapOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly Basemap _basemap;
    private readonly string _basemapItemID;
    private readonly Progressor _progressor;

    public UpdateBasemapOperation(Map map, Basemap basemap, string basemapItemID, Progressor progressor)
    {
      _map = map;
      _basemap = basemap;
      _basemapItemID = basemapItemID;
      _progressor = progressor;
    }

    public override string Name => LocalResources.OperationsRes.UpdateBasemap;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    public override bool CanUndo => false;

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateBasemapLayers(Project.Current.GetID(), _map.URI, _basemap,
        string.IsNullOrEmpty(_basemapItemID) ? null : _basemapItemID), _progressor);
    }
  }
}
