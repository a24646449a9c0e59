namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to scalable vector graphics (.svg), or compressed (.svgz).</summary>
  public class SVGFormat : ExportFormat
  {
    /// <summary>Whether the fonts used are embedded.</summary>
    public bool DoEmbedFonts { get; set; } = true;

    /// <summary>Whether the file is written compressed (.svgz).</summary>
    public bool DoCompressToSVGZ { get; set; }

    /// <summary>Whether the whole output is written as one image instead of vectors.</summary>
    public bool DoFullRasterization { get; set; }

    /// <summary>How finely rasterized parts are sampled.</summary>
    public ImageQuality ImageQuality { get; set; } = ImageQuality.Best;

    /// <summary>Whether map layers that are not drawn are written too (hidden).</summary>
    public bool IncludeNonVisibleMapLayers { get; set; }

    /// <summary>Whether the thin lines that appear between adjacent filled shapes are removed.</summary>
    public bool DoRemoveThinLineArtifact { get; set; }

    /// <summary>Whether character marker symbols are written as polygons.</summary>
    public bool DoConvertCharacterMarkerSymbolsToPolygon { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => DoCompressToSVGZ ? Internal.DesktopService.AdvancedExportFormat.SVGZ : Internal.DesktopService.AdvancedExportFormat.SVG;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.embedFonts = DoEmbedFonts;
      parameters.fullRasterization = DoFullRasterization;
      parameters.imageQuality = (int)ImageQuality;
      parameters.includeNonVisibleMapLayers = IncludeNonVisibleMapLayers;
      parameters.removeThinLineArtifact = DoRemoveThinLineArtifact;
      parameters.convertCharacterMarkerSymbolsToPolygon = DoConvertCharacterMarkerSymbolsToPolygon;
    }
  }
}
