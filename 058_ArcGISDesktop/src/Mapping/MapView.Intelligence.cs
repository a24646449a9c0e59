using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The synchronous forms of going to and flashing a layer's features that the intelligence alerts call.</summary>
  public sealed partial class MapView
  {
    public bool ZoomTo(BasicFeatureLayer layer, IEnumerable<long> oids, TimeSpan? duration = null, bool selectedOnly = false) =>
      GoToFeatures(layer, oids, true);

    public bool PanTo(BasicFeatureLayer layer, IEnumerable<long> oids, TimeSpan? duration = null) =>
      GoToFeatures(layer, oids, false);

    /// <summary>Flashes the features given by object id for each layer.</summary>
    public void FlashFeature(IReadOnlyDictionary<BasicFeatureLayer, List<long>> features)
    {
      if (features == null)
        return;
      foreach (var pair in features)
        foreach (long oid in pair.Value)
          FlashFeature(pair.Key, oid);
    }
  }
}
