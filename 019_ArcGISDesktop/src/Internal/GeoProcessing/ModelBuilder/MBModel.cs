namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  /// <summary>
  /// The model as the model builder's diagram keeps it: the version its group nodes write with
  /// their XML (by name, as the diagram's enums are written).
  /// </summary>
  internal static class MBModel
  {
    internal enum Version
    {
      CURRENT_VERSION
    }
  }
}
