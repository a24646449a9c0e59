using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class MappingHelpers
  {
    /// <summary>
    /// The elevation sources that the data connection makes for the map, with the datum transformations
    /// the map needs for them; null when the engine makes none.
    /// </summary>
    internal static Task<Tuple<List<CIMElevationSource>, List<CIMDatumTransform>>> GetElevationSourceFromDataConnection(int projectID, string mapURI, string dataConnectionXML)
    {
      return QueuedTask.Run(() =>
      {
        string[] sourceXMLs = MappingModule.Current.MapAuthoringService.GetElevationSourcesFromDataConnection(projectID, mapURI, dataConnectionXML, out string[] datumTransformXMLs);
        if (sourceXMLs == null)
          return null;
        var sources = sourceXMLs.Select(xml => XmlUtil.DeserializeCIMObject(xml) as CIMElevationSource).Where(s => s != null).ToList();
        var transforms = (datumTransformXMLs ?? Array.Empty<string>()).Select(xml => XmlUtil.DeserializeCIMObject(xml) as CIMDatumTransform).Where(t => t != null).ToList();
        return Tuple.Create(sources, transforms);
      });
    }
  }
}
