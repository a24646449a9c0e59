namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class ExportFormat
  {
    /// <summary>The heading the format is listed under as an export preset (the preset file's name where it has none).</summary>
    public string Heading { get; set; }
  }
}
