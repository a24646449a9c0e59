namespace ArcGIS.Desktop.Layouts.Topographic.LocalResources
{
  /// <summary>
  /// The topographic resources under the namespace the map surround gallery names them by (they
  /// stand under ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources).
  /// </summary>
  internal static class TopographicRes
  {
    internal static string USNationalGridReferenceGuide => ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources.TopographicRes.USNationalGridReferenceGuide;
  }
}
