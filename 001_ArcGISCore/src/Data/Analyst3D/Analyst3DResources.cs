namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// The messages of the exceptions that the surface editing classes raise.
  /// </summary>
  internal static class Analyst3DResources
  {
    internal static string TinDatasetIsNull => "The TIN dataset cannot be null.";

    internal static string FeatureClassIsNull => "The feature class cannot be null.";

    internal static string IndexLessThan1 => "The index cannot be less than 1.";
  }
}
