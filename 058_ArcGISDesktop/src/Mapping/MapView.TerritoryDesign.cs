using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>
    /// Draws the shape of one feature of the layer (by object ID) with the symbol over the view; disposing
    /// the result removes it. Null when the layer is not a feature layer or holds no such feature.
    /// </summary>
    public IDisposable AddOverlay(Layer layer, long oid, CIMSymbolReference symbol)
    {
      if (layer is not BasicFeatureLayer featureLayer)
        return null;
      using (var cursor = featureLayer.Search(new QueryFilter { ObjectIDs = new[] { oid } }))
      {
        if (cursor == null || !cursor.MoveNext())
          return null;
        using (var feature = cursor.Current as Feature)
        {
          var shape = feature?.GetShape();
          return shape == null ? null : AddOverlay(shape, symbol);
        }
      }
    }
  }
}
