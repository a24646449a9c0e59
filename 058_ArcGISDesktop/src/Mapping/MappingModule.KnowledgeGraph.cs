using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The open map of the path (null where the module holds none), as the knowledge graph part asks for it.</summary>
    internal Map FindMapInternal(string mapPath) => FindMap(mapPath);

    /// <summary>The map of the path, opened by the engine on the worker thread where it is not open yet.</summary>
    internal Task<Map> InternalGetMapAsync(string mapPath) => GetMapAsync(mapPath);
  }
}
