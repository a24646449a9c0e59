namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The filter of the interactive analysis slice layer list.
  /// </summary>
  internal enum LayerFilterType
  {
  }
}
