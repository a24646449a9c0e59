using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Zooms the view to features of a layer given by 32 bit object ids.</summary>
    public void ZoomToFeature(Layer layer, int[] oids) => ZoomToFeature(layer, oids?.Select(oid => (long)oid).ToArray());
  }
}
