namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// How a class breaks page shows its classes: as the list of classes (the default) or over the
  /// field's histogram.
  /// </summary>
  public enum SymbolizerMode
  {
    Classes = 0,
    HistogramView = 1
  }
}
