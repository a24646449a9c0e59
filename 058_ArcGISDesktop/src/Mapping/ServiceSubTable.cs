namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of a service layer (a table of a map service), read through its service.</summary>
  public sealed class ServiceSubTable : StandaloneTable
  {
    internal ServiceSubTable() { }
  }
}
