namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Where in a renderer a symbol that a page updates sits: a class of a legend group (and one of
  /// its alternate symbols, or -1 for the class's own symbol), or the renderer's background,
  /// exclusion or default symbol.
  /// </summary>
  internal class LegendIndexContainer
  {
    public int LegendGroupIndex { get; set; }

    public int LegendClassIndex { get; set; }

    public int AlternateSymbolIndex { get; set; } = -1;

    public bool IsBackgroundSymbol { get; set; }

    public bool IsExclusionSymbol { get; set; }

    public bool IsDefaultSymbol { get; set; }
  }
}
