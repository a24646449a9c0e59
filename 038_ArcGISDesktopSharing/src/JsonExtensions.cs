using System.Text.Json;

namespace ArcGIS.Desktop.Sharing
{
  internal static class JsonExtensions
  {
    /// <summary>
    /// Returns null when the element is JSON null, undefined, or lacks the property.
    /// </summary>
    internal static JsonElement? Get(this JsonElement element, string name)
    {
      return element.ValueKind != JsonValueKind.Null
              && element.ValueKind != JsonValueKind.Undefined
              && element.TryGetProperty(name, out JsonElement value)
                   ? value
                   : null;
    }
  }
}
