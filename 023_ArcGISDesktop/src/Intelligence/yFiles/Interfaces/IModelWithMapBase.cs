using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// A model that refers to its map by URI and resolves the map on demand.
    /// </summary>
    internal interface IModelWithMapBase
    {
        string MapUri { get; }

        ArcGIS.Desktop.Mapping.Map GetMap();

        Task<ArcGIS.Desktop.Mapping.Map> GetMapAsync();
    }
}
