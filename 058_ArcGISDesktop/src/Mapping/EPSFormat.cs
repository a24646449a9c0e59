namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to encapsulated PostScript (.eps).</summary>
  public class EPSFormat : ExportFormat
  {
    /// <summary>Whether the fonts used are embedded.</summary>
    public bool DoEmbedFonts { get; set; } = true;

    /// <summary>How finely rasterized parts are sampled.</summary>
    public ImageQuality ImageQuality { get; set; } = ImageQuality.Best;

    /// <summary>Whether the whole output is written as one image instead of vectors.</summary>
    public bool DoFullRasterization { get; set; }

    /// <summary>How the images in the file are compressed.</summary>
    public ImageCompression ImageCompression { get; set; }

    /// <summary>Whether character marker symbols are written as polygons.</summary>
    public bool DoConvertCharacterMarkerSymbolsToPolygon { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.EPS;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.embedFonts = DoEmbedFonts;
      parameters.imageQuality = (int)ImageQuality;
      parameters.fullRasterization = DoFullRasterization;
      parameters.imageCompression = (int)ImageCompression;
      parameters.convertCharacterMarkerSymbolsToPolygon = DoConvertCharacterMarkerSymbolsToPolygon;
    }
  }
}
