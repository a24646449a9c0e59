using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A named style of a WMS sublayer; its legend is the one the service gives for that style.</summary>
  internal class WMSLayerStyle
  {
    private readonly WMSSubLayer _subLayer;

    internal WMSLayerStyle(WMSSubLayer subLayer, string name)
    {
      _subLayer = subLayer;
      Name = name;
    }

    internal string Name { get; }

    internal Task QueryLegend() =>
      MappingModule.QueryWMSSubLayerLegend(_subLayer.ProjectID, _subLayer.Map.URI, _subLayer.URI, Name, Progressor.None);
  }
}
