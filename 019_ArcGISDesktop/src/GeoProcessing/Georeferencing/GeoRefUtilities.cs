using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.Georeferencing
{
  /// <summary>
  /// A layer's georeferencing session key: its URI, the same key SessionBase.GetSessionKey gives.
  /// </summary>
  internal static class GeoRefUtilities
  {
    internal static string GetSessionKey(Layer lyr) => lyr?.URI;
  }
}
