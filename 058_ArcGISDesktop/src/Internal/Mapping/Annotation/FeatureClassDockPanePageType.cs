namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// Annotation or dimension class page types
  /// </summary>
  internal enum FeatureClassDockPanePageType
  {
    // 0 Annotation properties
    AnnoProperties,
    // 1 Individual annotation class
    AnnoClass,
    // 2 Annotation symbol
    AnnoSymbol,                    
    // 3 Dimension properties
    DimProperties,
    // 4 Dimension style
    DimStyle
  }


}
