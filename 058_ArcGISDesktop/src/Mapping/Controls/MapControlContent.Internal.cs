using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Controls
{
  public sealed partial class MapControlContent
  {
    internal MapControlContent(CIMBaseLayer[] layerDefinitions, Envelope extent)
      : this(null, null, extent, null, MapViewingMode.Map)
    {
      LayerDefinitions = layerDefinitions;
    }

    internal MapControlContent(CIMBaseLayer[] layerDefinitions, Envelope extent, Camera camera, MapViewingMode viewingMode)
      : this(null, null, extent, camera, viewingMode)
    {
      LayerDefinitions = layerDefinitions;
    }

    /// <summary>The definitions of the layers shown, when the content was made from layer XML; else null.</summary>
    public CIMBaseLayer[] LayerDefinitions { get; }
  }
}
