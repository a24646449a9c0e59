namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// Annotation Class page types
  /// </summary>
  internal enum AnnoClassPageType
  {
    // 0 Class scales
    AnnoClassScales = 0,
    // 1 Symbol
    AnnoClassSymbol                    
  }
}
