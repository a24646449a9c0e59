using System.Text.Json;

namespace ArcGIS.Desktop.Sharing
{
  internal static class JsonExtensions
  {
    /// <summary>
    /// Returns null when the element is not a JSON object (null, undefined, an array or a value) or
    /// lacks the property.
    /// </summary>
    internal static JsonElement? Get(this JsonElement element, string name)
    {
      return element.ValueKind == JsonValueKind.Object
              && element.ValueKind != JsonValueKind.Undefined
              && element.TryGetProperty(name, out JsonElement value)
                   ? value
                   : null;
    }
  }
}
