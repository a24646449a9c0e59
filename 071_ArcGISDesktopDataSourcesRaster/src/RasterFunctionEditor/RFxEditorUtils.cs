using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Helpers of the raster function editor and the raster pages: JSON text to and from objects,
  /// value conversion, commands and the keyboard state.
  /// </summary>
  internal static class RFxEditorUtils
  {
    /// <summary>The object as JSON text.</summary>
    public static string SerializeJSONObject(object value) => JsonConvert.SerializeObject(value);

    /// <summary>The object, dictionary or list as JSON text.</summary>
    public static string JsonToString(object value) => SerializeJSONObject(value);

    /// <summary>A JSON object of one member, for example {"itemId":"abc"}.</summary>
    public static string MakeJSONString(string key, object value) =>
      SerializeJSONObject(new Dictionary<string, object> { { key, value } });

    /// <summary>
    /// Reads JSON text. A JSON object read as object or as a dictionary of objects comes back as
    /// Dictionary&lt;string, object&gt;, with the objects inside as dictionaries too and arrays as
    /// object[]; other types are read member by member. Empty text gives the default.
    /// </summary>
    public static T DeserializeJSONObject<T>(string json)
    {
      if (string.IsNullOrWhiteSpace(json))
        return default;
      var token = JToken.Parse(json);
      if (typeof(T) == typeof(object) || typeof(T) == typeof(Dictionary<string, object>) || typeof(T) == typeof(object[]))
        return (T)ToPlainObject(token);
      return token.ToObject<T>();
    }

    private static object ToPlainObject(JToken token)
    {
      switch (token)
      {
        case JObject obj:
          var dictionary = new Dictionary<string, object>();
          foreach (var property in obj.Properties())
            dictionary[property.Name] = ToPlainObject(property.Value);
          return dictionary;
        case JArray array:
          return array.Select(ToPlainObject).ToArray();
        case JValue value:
          return value.Value;
        default:
          return null;
      }
    }

    /// <summary>
    /// The value as T: the value itself when it is one, else converted (invariant culture; enums
    /// from their name or number). Null, or a value that doesn't convert, gives the default value
    /// when it is a T, else T's default.
    /// </summary>
    public static T GetValue<T>(object value, object defaultValue)
    {
      T fallback = defaultValue is T d ? d : default;
      if (value is T t)
        return t;
      if (value == null || value is DBNull)
        return fallback;
      try
      {
        Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (value is JValue jValue)
          value = jValue.Value;
        if (type.IsEnum)
          return (T)(value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value));
        return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
      }
      catch (Exception)
      {
        return fallback;
      }
    }

    /// <summary>The values' text joined by the delimiter.</summary>
    public static string ArrayToDelimitedString(IEnumerable values, string delimiter) =>
      values == null ? string.Empty : string.Join(delimiter, values.Cast<object>());

    /// <summary>Disconnects the command and clears the reference to it.</summary>
    public static void ClearRelayCommand(ref RelayCommand command)
    {
      command?.Disconnect();
      command = null;
    }

    public static bool IsCtrlKeyPressed() => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
  }
}
