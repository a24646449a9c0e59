namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Values are explicit integers and should stay stable wherever they are persisted or compared.
  /// </summary>
  public enum ExportFileOptions
  {
    /// <summary>
    /// Export maps as a single PDF.
    /// </summary>
    ExportAsSinglePDF = 0,
    /// <summary>
    /// Export maps as multiple PDFs whose individual names are built from names.
    /// </summary>
    ExportMultiplePDFNames = 1,
    /// <summary>
    /// Export maps as multiple PDFs whose individual names are built from numbers.
    /// </summary>
    ExportMultiplePDFNumbers = 2
  }
}
