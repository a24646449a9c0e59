namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>Names of a point cloud layer's point fields, as its filters and renderers name them.</summary>
  internal static class PointCloudLayerUtils
  {
    internal static class PointCloudRendererFields
    {
      public const string ClassCode = "CLASS_CODE";
      public const string Returns = "RETURNS";
      public const string Flags = "FLAGS";
    }
  }
}
