using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// Adds the data at a path or web address at the top of the active map: a 3D tile source as a layer of the 3D tile layer
    /// type, anything else with its service type and custom parameters. True when something was added.
    /// </summary>
    internal Task<bool> AddDataFromPathEx(string path, INativePropertySet customParameters, AddDataServiceType serviceType,
                                          Tiles3DLayerType? tiles3DLayerType = null)
    {
      var map = ActiveMapView?.Map;
      if (map == null || string.IsNullOrEmpty(path))
        return Task.FromResult(false);
      return QueuedTask.Run(() =>
      {
        var args = new CreateLayerArgs
        {
          repositoryID = Project.Current.GetID(),
          mapURI = map.URI,
          insertIndex = 0,
          serviceConnectionTypeToCreate = serviceType,
          customParameters = customParameters,
          autoZoomOnLayerAdded = 1
        };
        if (tiles3DLayerType.HasValue)
          return MapAuthoringService.AddTiles3DData(args, path, tiles3DLayerType.Value)?.GetMapMemberPaths()?.Length > 0;
        return map.AddURIData(new[] { path }, args).addedUrls.Length > 0;
      });
    }
  }
}
