namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Texts that the material classes of multipatch geometries share.
  /// </summary>
  internal static class MaterialApi
  {
    /// <summary>The message of the obsolete material classes.</summary>
    internal const string DeprecateMessage = "The material classes of multipatch patches are obsolete.";
  }
}
