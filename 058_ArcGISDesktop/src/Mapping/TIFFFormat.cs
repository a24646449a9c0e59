namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to a TIFF image (.tif), with GeoTIFF tags if asked.</summary>
  public class TIFFFormat : ExportFormat
  {
    /// <summary>The colors the image holds.</summary>
    public TIFFColorMode ColorMode { get; set; } = TIFFColorMode.TwentyFourBitTrueColor;

    /// <summary>How the image is compressed.</summary>
    public TIFFImageCompression ImageCompression { get; set; }

    /// <summary>The quality (0 to 100) of JPEG compression.</summary>
    public int ImageCompressionQuality { get; set; } = 80;

    /// <summary>Whether the color profile is embedded.</summary>
    public bool HasColorProfile { get; set; }

    /// <summary>The brightness (0 to 255) below which a pixel is black in a one-bit image.</summary>
    public int Threshold { get; set; } = 128;

    /// <summary>Whether GeoTIFF tags place the image on the map.</summary>
    public bool HasGeoTiffTags { get; set; }

    /// <summary>Whether a world file is written beside the image to place it on the map.</summary>
    public bool HasWorldFile { get; set; }

    /// <summary>The map frame of a layout whose map the tags or world file place the image on.</summary>
    public string GeoReferenceMapFrameName { get; set; }

    /// <summary>Whether a page's background is left transparent.</summary>
    public bool HasTransparentBackground { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.TIFF;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.colorMode = (int)ColorMode;
      parameters.imageCompression = (int)ImageCompression;
      parameters.imageCompressionQuality = ImageCompressionQuality;
      parameters.hasColorProfile = HasColorProfile;
      parameters.threshold = Threshold;
      parameters.hasGeoTiffTags = HasGeoTiffTags;
      parameters.hasWorldFile = HasWorldFile;
      parameters.geoReferenceMapFrameName = GeoReferenceMapFrameName;
      parameters.transparentBackground = HasTransparentBackground;
    }
  }
}
