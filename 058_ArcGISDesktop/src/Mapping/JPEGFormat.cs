namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to a JPEG image (.jpg).</summary>
  public class JPEGFormat : ExportFormat
  {
    /// <summary>The colors the image holds.</summary>
    public JPEGColorMode ColorMode { get; set; } = JPEGColorMode.TwentyFourBitTrueColor;

    /// <summary>The JPEG quality, 0 to 100 (higher keeps more detail in a larger file).</summary>
    public int ImageCompressionQuality { get; set; } = 80;

    /// <summary>Whether a world file is written beside the image to place it on the map.</summary>
    public bool HasWorldFile { get; set; }

    /// <summary>The map frame of a layout whose map the world file places the image on.</summary>
    public string GeoReferenceMapFrameName { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.JPEG;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.colorMode = (int)ColorMode;
      parameters.imageCompressionQuality = ImageCompressionQuality;
      parameters.hasWorldFile = HasWorldFile;
      parameters.geoReferenceMapFrameName = GeoReferenceMapFrameName;
    }
  }
}
