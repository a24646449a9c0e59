using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
  /// <summary>A geometry's JSON as the job location is sent: the geometry itself, or wrapped as a geometry field ({"geometry": ...}).</summary>
  internal static class GeometryJsonExtensions
  {
    internal static string ToJson(this Geometry geometry, bool geomFieldWrapper)
    {
      string json = geometry.ToJson();
      return geomFieldWrapper ? "{\"geometry\":" + json + "}" : json;
    }
  }
}
