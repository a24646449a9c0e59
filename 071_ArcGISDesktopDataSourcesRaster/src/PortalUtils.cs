using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The JSON the portal, the remote tasks and the engine's commands answer with, as plain
  /// dictionaries: objects become dictionaries of their members, arrays object arrays, and the
  /// members are read with a type.
  /// </summary>
  internal static partial class PortalUtils
  {
    /// <summary>The JSON object in the text as a dictionary; null when the text holds none.</summary>
    public static IDictionary<string, object> ToJSONObject(this string json)
    {
      if (string.IsNullOrWhiteSpace(json))
        return null;
      try
      {
        return ToPlain(JToken.Parse(json)) as IDictionary<string, object>;
      }
      catch (JsonException)
      {
        return null;
      }
    }

    public static string ToJSONString(object value) => JsonConvert.SerializeObject(value);

    private static object ToPlain(JToken token)
    {
      switch (token)
      {
        case JObject obj:
          var dict = new Dictionary<string, object>();
          foreach (var property in obj.Properties())
            dict[property.Name] = ToPlain(property.Value);
          return dict;
        case JArray array:
          return array.Select(ToPlain).ToList();
        case JValue value:
          return value.Value;
        default:
          return null;
      }
    }

    /// <summary>
    /// The member's value as T: numbers and text are converted, enums are read from their name or
    /// number. False, with value left at default, when the member is missing, null or of another kind.
    /// </summary>
    public static bool TryGetMemberValue<T>(this IDictionary<string, object> obj, string name, out T value)
    {
      value = default(T);
      if (obj == null || name == null || !obj.TryGetValue(name, out var raw) || raw == null)
        return false;
      return TryConvert(raw, out value);
    }

    public static bool TryGetMemberObject(this IDictionary<string, object> obj, string name, out IDictionary<string, object> value)
    {
      value = null;
      if (obj == null || name == null || !obj.TryGetValue(name, out var raw))
        return false;
      value = raw as IDictionary<string, object>;
      return value != null;
    }

    /// <summary>The member's array with each element as T; false when any element is not a T.</summary>
    public static bool TryGetMemberArray<T>(this IDictionary<string, object> obj, string name, out T[] value)
    {
      value = null;
      if (obj == null || name == null || !obj.TryGetValue(name, out var raw) || !(raw is IEnumerable items) || raw is string)
        return false;
      var list = new List<T>();
      foreach (var item in items)
      {
        if (!TryConvert(item, out T element))
          return false;
        list.Add(element);
      }
      value = list.ToArray();
      return true;
    }

    /// <summary>An absolute http or https address.</summary>
    public static bool IsHttpURL(string path) =>
      Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

    /// <summary>
    /// Whether the address is the active portal's: the same scheme, server and path, whatever the
    /// case or a closing slash.
    /// </summary>
    public static bool IsActivePortal(string portalURL)
    {
      var active = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri;
      if (active == null || !Uri.TryCreate(portalURL, UriKind.Absolute, out var uri))
        return false;
      return string.Equals(active.GetLeftPart(UriPartial.Path).TrimEnd('/'), uri.GetLeftPart(UriPartial.Path).TrimEnd('/'),
        StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The token of the signed-in user on the active portal; null when there is none.</summary>
    public static string GetActivePortalToken() => ArcGISPortalManager.Current.GetActivePortal()?.GetToken();

    private static bool TryConvert<T>(object raw, out T value)
    {
      value = default(T);
      if (raw is T typed)
      {
        value = typed;
        return true;
      }
      var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
      try
      {
        if (type.IsEnum)
        {
          if (raw is string text)
          {
            if (!Enum.TryParse(type, text, true, out var parsed))
              return false;
            value = (T)parsed;
          }
          else
            value = (T)Enum.ToObject(type, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
          return true;
        }
        if (raw is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
        {
          value = (T)Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
          return true;
        }
      }
      catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
      {
      }
      return false;
    }
  }
}
