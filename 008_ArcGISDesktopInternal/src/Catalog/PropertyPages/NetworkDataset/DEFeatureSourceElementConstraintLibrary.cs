namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// The fields of a turn feature class that tie each turn to the edges it passes along: the edge's
  /// feature class ID, feature ID and the from and to positions on it. The member names are the
  /// field names (the source field view model takes them with nameof).
  /// </summary>
  internal static class DEFeatureSourceElementConstraintLibrary
  {
    internal const string EdgeFCID = nameof(EdgeFCID);
    internal const string EdgeFID = nameof(EdgeFID);
    internal const string EdgeFrmPos = nameof(EdgeFrmPos);
    internal const string EdgeToPos = nameof(EdgeToPos);
  }
}
