namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to an illustrator exchange file (.aix).</summary>
  public class AIXFormat : ExportFormat
  {
    /// <summary>Whether the fonts used are embedded.</summary>
    public bool DoEmbedFonts { get; set; } = true;

    /// <summary>Whether the color profile is embedded.</summary>
    public bool HasColorProfile { get; set; }

    /// <summary>How the images in the file are compressed.</summary>
    public ImageCompression ImageCompression { get; set; }

    /// <summary>How finely rasterized parts are sampled.</summary>
    public ImageQuality ImageQuality { get; set; } = ImageQuality.Best;

    /// <summary>The quality (0 to 100) of JPEG compression.</summary>
    public int ImageCompressionQuality { get; set; } = 80;

    /// <summary>Whether map layers that are not drawn are written too (hidden).</summary>
    public bool IncludeNonVisibleMapLayers { get; set; }

    /// <summary>The export pane sets this when a page's background is to be left out (transparent).</summary>
    public bool HasLayoutBackground { get; set; }

    /// <summary>Whether character marker symbols are written as polygons.</summary>
    public bool DoConvertCharacterMarkerSymbolsToPolygon { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.AIX;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.embedFonts = DoEmbedFonts;
      parameters.hasColorProfile = HasColorProfile;
      parameters.imageCompression = (int)ImageCompression;
      parameters.imageQuality = (int)ImageQuality;
      parameters.imageCompressionQuality = ImageCompressionQuality;
      parameters.includeNonVisibleMapLayers = IncludeNonVisibleMapLayers;
      // The export pane sets the flag when the page is to be transparent.
      parameters.transparentBackground = HasLayoutBackground;
      parameters.convertCharacterMarkerSymbolsToPolygon = DoConvertCharacterMarkerSymbolsToPolygon;
    }
  }
}
