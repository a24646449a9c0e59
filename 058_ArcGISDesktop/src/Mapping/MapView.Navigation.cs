using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Zooms the view to the layers' extent.</summary>
    public void ZoomTo(IEnumerable<Layer> layers) => MapViewInternal?.GotoLayer(layers?.ToArray());
  }
}
