using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class WMSSubLayer
  {
    /// <summary>
    /// The style the sublayer draws with, as the WMS layer's definition names it for this sublayer (by
    /// name); null where it names none (the service's default style draws). Read on the engine's thread.
    /// </summary>
    internal WMSLayerStyle CurrentLayerStyle
    {
      get
      {
        var serviceLayer = Ancestors().Select(layer => layer.GetDefinition()).OfType<CIMServiceLayer>().FirstOrDefault();
        string styleName = Flatten(serviceLayer?.SubLayers).OfType<CIMWMSSubLayer>().FirstOrDefault(s => s.Name == Name)?.StyleName;
        return string.IsNullOrEmpty(styleName) ? null : new WMSLayerStyle(this, styleName);
      }
    }

    private IEnumerable<Layer> Ancestors()
    {
      for (var layer = Parent as Layer; layer != null; layer = layer.Parent as Layer)
        yield return layer;
    }

    private static IEnumerable<CIMSubLayerBase> Flatten(IEnumerable<CIMSubLayerBase> subLayers)
    {
      foreach (var subLayer in subLayers ?? Enumerable.Empty<CIMSubLayerBase>())
      {
        yield return subLayer;
        var children = (subLayer as CIMServiceCompositeSubLayer)?.SubLayers ?? (subLayer as CIMDynamicServiceCompositeSubLayer)?.SubLayers;
        foreach (var child in Flatten(children))
          yield return child;
      }
    }
  }
}
