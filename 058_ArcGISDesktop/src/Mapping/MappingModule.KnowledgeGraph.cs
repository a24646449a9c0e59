using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The open map of the path (null where the module holds none), as the knowledge graph part asks for it.</summary>
    internal Map FindMapInternal(string mapPath) => FindMap(mapPath);

    /// <summary>The map of the path, opened by the engine on the worker thread where it is not open yet.</summary>
    internal Task<Map> InternalGetMapAsync(string mapPath) => GetMapAsync(mapPath);

    /// <summary>
    /// The value's text in the number format (on the calling thread), as the knowledge graph part shows
    /// its numeric property values; a null format goes to the engine as QueryStringFromNumberFormat hands it.
    /// </summary>
    internal string InternalQueryStringFromNumberFormat(CIMNumberFormat numberFormat, double value)
      => MapAuthoringService.QueryFormattedStringFromNumberFormat(numberFormat?.ToXml(), value);

    /// <summary>
    /// Hands the engine new definitions of the maps (on the calling thread), each map's payload in the
    /// format given; the engine's default format is XML.
    /// </summary>
    internal void UpdateMapDefinitions(int repositoryID, string[] mapPaths, CIMMap[] maps, MapUpdateHint[] mapUpdateHints,
      CIMPayloadFormat format = CIMPayloadFormat.XML)
    {
      if (format == CIMPayloadFormat.kDEFAULT)
        format = CIMPayloadFormat.XML;
      MapAuthoringService.UpdateMapDefinitions(repositoryID, mapPaths,
        maps.Select(map => InternalCoreModule.CIMPayloadUtil.Serialize(map, format)).ToArray(), mapUpdateHints);
    }
  }
}
