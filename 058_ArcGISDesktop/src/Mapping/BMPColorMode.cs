namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The colors a BMP image holds; numbered as PNGColorMode, whose choices it shares but the alpha one.</summary>
  public enum BMPColorMode
  {
    EightBitAdaptivePalette = 0,
    EightBitGrayScale = 1,
    TwentyFourBitTrueColor = 2,
    OneBitMonochromeThreshold = 6
  }
}
