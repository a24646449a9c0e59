namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The sort order of the interactive analysis slice layer list.
  /// </summary>
  internal enum SortingOrder
  {
  }
}
