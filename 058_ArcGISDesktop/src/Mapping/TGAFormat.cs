namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to a Targa image (.tga).</summary>
  public class TGAFormat : ExportFormat
  {
    /// <summary>The colors the image holds.</summary>
    public TGAColorMode ColorMode { get; set; } = TGAColorMode.TwentyFourBitTrueColor;

    /// <summary>Whether a page's background is left transparent.</summary>
    public bool HasTransparentBackground { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.TGA;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.colorMode = (int)ColorMode;
      parameters.transparentBackground = HasTransparentBackground;
    }
  }
}
