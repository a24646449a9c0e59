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
  internal static partial class RFxEditorUtils
  {
    /// <summary>
    /// Whether an argument's attribute entry is a choice list, "list( type : listId )".
    /// </summary>
    public static bool IsList(this string attribute) => IsEnclosedIn(attribute, "list");

    /// <summary>
    /// Whether an argument's attribute entry offers the fields of a table, "fields( ... )".
    /// </summary>
    public static bool IsTableFieldsList(this string attribute) => IsEnclosedIn(attribute, "fields");

    /// <summary>
    /// What stands between the parentheses of "name( ... )"; empty when the entry is not of that form.
    /// </summary>
    public static string ExtractEnclosedContent(this string attribute, string name)
    {
      if (!IsEnclosedIn(attribute, name))
        return string.Empty;
      string entry = attribute.Trim();
      int open = entry.IndexOf('(');
      return entry.Substring(open + 1, entry.Length - open - 2);
    }

    private static bool IsEnclosedIn(string attribute, string name)
    {
      if (string.IsNullOrEmpty(attribute))
        return false;
      string entry = attribute.Trim();
      return entry.StartsWith(name, StringComparison.Ordinal) && entry.EndsWith(")", StringComparison.Ordinal)
        && entry.Substring(name.Length).TrimStart().StartsWith("(", StringComparison.Ordinal);
    }

    /// <summary>The object as JSON text.</summary>
    public static string SerializeJSONObject(this object value) => JsonConvert.SerializeObject(value);

    /// <summary>
    /// Shows the save dialog with the title, the browse filter id, the start location and the default
    /// extension; the chosen path, or null when the user cancels.
    /// </summary>
    public static string ShowSaveDialog(string title, string filter, string initialLocation, string defaultExt)
    {
      var dialog = new ArcGIS.Desktop.Catalog.SaveItemDialog { Title = title, Filter = filter, InitialLocation = initialLocation, DefaultExt = defaultExt };
      return dialog.ShowDialog() == true ? dialog.FilePath : null;
    }

    /// <summary>A serializer that reads JSON objects into dictionaries and arrays into lists.</summary>
    public static System.Web.Script.Serialization.JavaScriptSerializer CreateJsSerializer() => new System.Web.Script.Serialization.JavaScriptSerializer();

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
    public static T DeserializeJSONObject<T>(this string json)
    {
      if (string.IsNullOrWhiteSpace(json))
        return default;
      var token = JToken.Parse(json);
      if (typeof(T) == typeof(object) || typeof(T) == typeof(Dictionary<string, object>) || typeof(T) == typeof(object[]))
        return (T)ToPlainObject(token);
      return token.ToObject<T>();
    }

    /// <summary>Reads JSON text handed over as an object; anything else gives the default.</summary>
    public static T DeserializeJSONObject<T>(this object value) => value is string json ? DeserializeJSONObject<T>(json) : default;

    /// <summary>Reads a JSON array into its values; empty text gives null.</summary>
    public static T[] DeserializeJSONArrayOfValues<T>(this string json)
    {
      if (string.IsNullOrWhiteSpace(json))
        return null;
      return JArray.Parse(json).Select(token => typeof(T) == typeof(object) ? (T)ToPlainObject(token) : token.ToObject<T>()).ToArray();
    }

    public static T[] DeserializeJSONArrayOfValues<T>(this object value) => value is string json ? DeserializeJSONArrayOfValues<T>(json) : null;

    /// <summary>The XML document of a CIM or schema object; null for null.</summary>
    public static string SerializeCartoXObject(this object value) => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(value);

    /// <summary>The XML documents of the objects of a list, one each; null for what is no list.</summary>
    public static string[] SerializeCartoXObjectArray(this object value)
    {
      if (value is string || value is not IEnumerable values)
        return null;
      return values.Cast<object>().Select(SerializeCartoXObject).ToArray();
    }

    /// <summary>Reads an object from its XML document (text handed over as an object); anything else gives the default.</summary>
    public static T DeserializeXMLObject<T>(this object value)
    {
      if (value is not string xml || string.IsNullOrWhiteSpace(xml))
        return default;
      return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<T>(xml, true, false);
    }

    /// <summary>Reads the objects of a list of XML documents; what is no list gives null.</summary>
    public static T[] DeserializeXMLArrayOfObjects<T>(this object value)
    {
      if (value is string || value is not IEnumerable values)
        return null;
      return values.Cast<object>().Select(DeserializeXMLObject<T>).ToArray();
    }

    /// <summary>
    /// A copy of the object that changes to it leave the original alone: made by the object where
    /// it can clone itself, else through its XML form.
    /// </summary>
    public static T CloneX<T>(this T value) where T : class
    {
      if (value == null)
        return null;
      if (value is ICloneable cloneable)
        return (T)cloneable.Clone();
      var serializer = new System.Xml.Serialization.XmlSerializer(value.GetType());
      using (var writer = new System.IO.StringWriter())
      {
        serializer.Serialize(writer, value);
        using (var reader = new System.IO.StringReader(writer.ToString()))
          return (T)serializer.Deserialize(reader);
      }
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

    /// <summary>
    /// A new editing session and, in it, a new function of that URI. Both are null when the session
    /// can't open the function; the caller closes the session when done.
    /// </summary>
    public static void CreateRasterFunctionContainer(string fxURI, out RFxEditorProxy editor, out RFxContainerProxy container)
    {
      editor = RFxEditorProxy.Create(null);
      container = editor?.OpenNewFunction(fxURI, false);
      if (container == null)
      {
        editor?.Close();
        editor = null;
      }
    }
  }
}
