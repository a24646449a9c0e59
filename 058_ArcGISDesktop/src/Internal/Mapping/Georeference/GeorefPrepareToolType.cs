namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  /// <summary>
  /// Prepare tool kinds with the values Unknown 0, Move 1, Scale 2 and Rotate 4.
  /// </summary>
  public enum GeorefPrepareToolType
  {
    Unknown,
    Move,
    Scale,
    Rotate = 4,
  }
}
