namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  public static class TextSymbolCalloutUtils
  {
    /// <summary>
    /// How a balloon callout draws its dart: 0 is the dart attached to the balloon (the callout's
    /// UseDartSymbol off), SeparateDart the dart drawn with its own symbol.
    /// </summary>
    public enum BalloonDartStyle
    {
      SeparateDart = 1
    }
  }
}
