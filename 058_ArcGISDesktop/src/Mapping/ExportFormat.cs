namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The base of the formats a map view or layout is exported to (a file type and its settings).</summary>
  public abstract class ExportFormat
  {
  }
}
