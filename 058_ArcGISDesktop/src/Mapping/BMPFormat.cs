namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to a Windows bitmap (.bmp).</summary>
  public class BMPFormat : ExportFormat
  {
    /// <summary>The colors the image holds.</summary>
    public BMPColorMode ColorMode { get; set; } = BMPColorMode.TwentyFourBitTrueColor;

    /// <summary>Whether a world file is written beside the image to place it on the map.</summary>
    public bool HasWorldFile { get; set; }

    /// <summary>The map frame of a layout whose map the world file places the image on.</summary>
    public string GeoReferenceMapFrameName { get; set; }

    /// <summary>The brightness (0 to 255) below which a pixel is black in a one-bit image.</summary>
    public int Threshold { get; set; } = 128;

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.BMP;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.colorMode = (int)ColorMode;
      parameters.hasWorldFile = HasWorldFile;
      parameters.geoReferenceMapFrameName = GeoReferenceMapFrameName;
      parameters.threshold = Threshold;
    }
  }
}
