namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Positional values; eNoRange is 0.
  /// </summary>
  public enum AttrRangeType
  {
    eNoRange,
    eNumericRange,
    eDomain,
  }
}
