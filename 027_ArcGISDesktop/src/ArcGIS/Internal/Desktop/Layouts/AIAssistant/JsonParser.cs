using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>
  /// Reads the JSON that the assistant's model writes: its property asks (nested objects flattened to dotted keys such as
  /// "Graphic.Symbol.Color", the model's spellings mapped onto the keys read), its values and its colors ("RGBA(r,g,b,a)", r, g, b from
  /// 0 to 255, a from 0 to 1).
  /// </summary>
  internal static class JsonParser
  {
    private static readonly Regex _rgba = new Regex(@"^\s*RGBA?\s*\(\s*([-\d.]+)\s*,\s*([-\d.]+)\s*,\s*([-\d.]+)\s*(?:,\s*([-\d.]+)\s*)?\)\s*$", RegexOptions.IgnoreCase);

    /// <summary>Whether the JSON holds nothing: no text, null, or an empty object or array.</summary>
    internal static bool IsEmpty(string json)
    {
      var text = json?.Trim();
      return string.IsNullOrEmpty(text) || text == "{}" || text == "[]" || text == "null";
    }

    /// <summary>The objects of a JSON array (or the one object of the text); an empty list for text that is neither.</summary>
    internal static List<Dictionary<string, object>> Parse(string json)
    {
      if (IsEmpty(json))
        return new List<Dictionary<string, object>>();
      try
      {
        var token = JToken.Parse(json);
        var objects = token is JArray array ? array.OfType<JObject>() : token is JObject obj ? new[] { obj } : Enumerable.Empty<JObject>();
        return objects.Select(o => (Dictionary<string, object>)ToPlain(o)).ToList();
      }
      catch (JsonException)
      {
        return new List<Dictionary<string, object>>();
      }
    }

    /// <summary>The objects of each text (a JSON object or array of them), in order.</summary>
    internal static List<Dictionary<string, object>> Parse(string[] jsons) =>
      (jsons ?? new string[0]).SelectMany(Parse).ToList();

    /// <summary>
    /// The properties an ask names, each under the key it is read by: nested objects become dotted keys (except under the preserved
    /// keys, whose objects stay whole), the synonyms map the model's spellings, and in a query (or with placeholders normalized) the
    /// values are dropped, as only the names count. A query may also be an array of names.
    /// </summary>
    internal static Dictionary<string, object> NormalizePropertyAsk(string propertyAsk, bool normalizePlaceholderStrings = false,
      HashSet<string> preserveKeys = null, Dictionary<string, string> keySynonyms = null, bool wantsQuery = false)
    {
      var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      if (IsEmpty(propertyAsk))
        return result;
      JToken token;
      try
      {
        token = JToken.Parse(propertyAsk);
      }
      catch (JsonException)
      {
        return result;
      }
      bool dropValues = wantsQuery || normalizePlaceholderStrings;
      if (token is JArray names)
      {
        foreach (var name in names.OfType<JValue>().Select(v => v.ToString()))
          result[Synonym(name, keySynonyms)] = null;
        return result;
      }
      if (token is JObject obj)
        Flatten(obj, null, preserveKeys, keySynonyms, dropValues, result);
      return result;
    }

    private static void Flatten(JObject obj, string prefix, HashSet<string> preserveKeys, Dictionary<string, string> keySynonyms,
      bool dropValues, Dictionary<string, object> result)
    {
      foreach (var property in obj.Properties())
      {
        string key = Synonym(prefix == null ? property.Name : prefix + "." + property.Name, keySynonyms);
        if (property.Value is JObject inner && inner.HasValues && !(preserveKeys?.Contains(key) ?? false))
        {
          Flatten(inner, key, preserveKeys, keySynonyms, dropValues, result);
          continue;
        }
        result[key] = dropValues && property.Value is JValue ? null : ToPlain(property.Value);
      }
    }

    private static string Synonym(string key, Dictionary<string, string> keySynonyms) =>
      keySynonyms != null && keySynonyms.TryGetValue(key, out string mapped) ? mapped : key;

    /// <summary>A JSON value as plain objects: objects as dictionaries, arrays as lists, the rest as their values.</summary>
    private static object ToPlain(JToken token) => token switch
    {
      JObject obj => obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value), StringComparer.OrdinalIgnoreCase),
      JArray array => array.Select(ToPlain).ToList(),
      JValue value => value.Value,
      _ => null
    };

    /// <summary>Whether the dictionary holds the key with a value of the type (numbers converted), and the value.</summary>
    internal static (bool, T) GetValue<T>(Dictionary<string, object> dictionary, string key)
    {
      if (dictionary == null || key == null || !dictionary.TryGetValue(key, out object value) || value == null)
        return (false, default);
      if (value is T typed)
        return (true, typed);
      try
      {
        if (typeof(T) == typeof(double))
          return (true, (T)(object)ToDouble(value));
        if (typeof(T) == typeof(string))
          return (true, (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture));
      }
      catch (FormatException)
      {
      }
      return (false, default);
    }

    /// <summary>A number of the JSON (or of its text).</summary>
    internal static double ToDouble(object value) => value is string text
      ? double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture)
      : Convert.ToDouble(value, CultureInfo.InvariantCulture);

    /// <summary>The objects (JSON objects read as dictionaries) as CIM objects of the type.</summary>
    internal static List<T> DictionariesTo<T>(List<object> dictionaries) =>
      (dictionaries ?? new List<object>()).OfType<Dictionary<string, object>>()
        .Select(d => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(d))).Where(t => t != null).ToList();

    /// <summary>The color as the model writes it; null for no color or one that is not RGB.</summary>
    internal static string ColorToJson(CIMColor color) => color is CIMRGBColor rgb
      ? string.Format(CultureInfo.InvariantCulture, "RGBA({0},{1},{2},{3})", Math.Round(rgb.R), Math.Round(rgb.G), Math.Round(rgb.B), rgb.Alpha / 100.0)
      : null;

    /// <summary>The color the model wrote ("RGBA(255,0,0,0.5)" or "RGB(255,0,0)"); null for text of another form.</summary>
    internal static CIMColor JsonToColor(string text)
    {
      var match = _rgba.Match(text ?? "");
      if (!match.Success)
        return null;
      float Part(int i) => float.Parse(match.Groups[i].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      float alpha = match.Groups[4].Success ? Part(4) * 100f : 100f;
      return new CIMRGBColor { R = Part(1), G = Part(2), B = Part(3), Alpha = alpha };
    }
  }
}
