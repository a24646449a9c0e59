using System.Text.Json;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>Helpers for the chart data (System.Text.Json) that the profile pages read.</summary>
  internal static class JsonUtils
  {
    /// <summary>Whether the element holds no value: JSON null, or nothing at all.</summary>
    public static bool IsNull(JsonElement element) =>
      element.ValueKind == JsonValueKind.Null || element.ValueKind == JsonValueKind.Undefined;
  }
}
