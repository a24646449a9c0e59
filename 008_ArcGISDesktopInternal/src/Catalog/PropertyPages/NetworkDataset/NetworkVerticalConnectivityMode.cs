namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// How the sources of a network dataset connect vertically; numbered as the dataset's
  /// esriNetworkElevationModel, from which the source settings page casts it.
  /// </summary>
  internal enum NetworkVerticalConnectivityMode
  {
    None = 0,
    ElevationFields = 1,
    ZCoordinates = 2,
  }
}
