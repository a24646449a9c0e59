using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// A feature layer of the active map that missing features can be flagged on, as the flag missing
  /// features error inspector lists it.
  /// </summary>
  internal class FlagMissingSourceLayer
  {
    public string Name { get; set; }

    public string URI { get; set; }

    public BasicFeatureLayer Source { get; set; }
  }
}
