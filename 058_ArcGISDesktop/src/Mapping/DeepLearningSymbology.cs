namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// How the object detection tool draws the objects it finds.
  /// </summary>
  internal enum DeepLearningSymbology
  {
    Point,
  }
}
