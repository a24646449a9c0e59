using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>Makes the content a map control shows from layer definitions given as XML.</summary>
  public static class MapControlContentFactoryInternal
  {
    /// <summary>The layers of the XML documents (empty ones are left out), opened at the extent.</summary>
    public static MapControlContent Create(IEnumerable<string> layerXMLs, Envelope extent) =>
      new MapControlContent(layerXMLs?.Select(XmlUtil.FromXml<CIMBaseLayer>).Where(l => l != null).ToArray(), extent);

    /// <summary>A raster layer for each data connection (the fiducial editor's images), opened at the extent.</summary>
    public static MapControlContent Create(IEnumerable<CIMDataConnection> dataConnections, Envelope extent) =>
      new MapControlContent(dataConnections?.Select(dc => (CIMBaseLayer)new CIMRasterLayer { DataConnection = dc }).ToArray(), extent);

    /// <summary>A raster layer for each data connection, shown in the viewing mode from the camera (null: at the extent).</summary>
    public static MapControlContent Create(IEnumerable<CIMDataConnection> dataConnections, Envelope extent, MapViewingMode viewingMode, Camera camera) =>
      new MapControlContent(dataConnections?.Select(dc => (CIMBaseLayer)new CIMRasterLayer { DataConnection = dc }).ToArray(), extent, camera, viewingMode);
  }
}
