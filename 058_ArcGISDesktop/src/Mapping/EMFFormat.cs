namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to an enhanced metafile (.emf).</summary>
  public class EMFFormat : ExportFormat
  {
    /// <summary>How finely rasterized parts are sampled.</summary>
    public ImageQuality ImageQuality { get; set; } = ImageQuality.Best;

    /// <summary>Whether the whole output is written as one image instead of vectors.</summary>
    public bool DoFullRasterization { get; set; }

    /// <summary>Whether character marker symbols are written as polygons.</summary>
    public bool DoConvertCharacterMarkerSymbolsToPolygon { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.EMF;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.imageQuality = (int)ImageQuality;
      parameters.fullRasterization = DoFullRasterization;
      parameters.convertCharacterMarkerSymbolsToPolygon = DoConvertCharacterMarkerSymbolsToPolygon;
    }
  }
}
