using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class TimelineLayer
  {
    /// <summary>
    /// The URIs of the layers and tables the layer's events come from: its map member data sources' and, with
    /// includeLayerURI, its own LayerURI first; blank ones left out, each once.
    /// </summary>
    internal IEnumerable<string> InternalDataSourceMapMembers(bool includeLayerURI)
    {
      var uris = _dataSources.OfType<TimelineLaneMapMemberDataSource>().Select(ds => ds.MapMemberURI);
      if (includeLayerURI)
        uris = uris.Prepend(LayerURI);
      return uris.Where(uri => !string.IsNullOrEmpty(uri)).Distinct();
    }
  }
}
