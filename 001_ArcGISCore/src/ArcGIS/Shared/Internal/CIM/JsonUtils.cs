/*
 * Converts CIM objects to and from Newtonsoft JSON trees and supplies the member-level read
 * helpers that each type's Deserialize calls. FromJson parses text into a JObject and hands it to
 * a new instance's Deserialize, which pulls its members through the TrySet helpers. ToJson runs
 * the reverse path through Serialize. Polymorphic members are resolved by reading the "type"
 * property and looking that name up by reflection in the executing assembly. The namespace
 * prefixes for that lookup are fixed once by the static constructor.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Shared.Internal.CIM
{
  internal static class JsonUtils
  {
    /// <summary>
    /// Prefixes that GetTypeFromTypename puts before a bare type name; the initializers run first
    /// and only the static constructor may replace them.
    /// </summary>
    private static readonly string _cimNamespacePrefix = "ArcGIS.Core.CIM.";
    private static readonly string _cimInternalNamespacePrefix = "ArcGIS.Core.Internal.CIM.";

    static JsonUtils()
    {
      // When the executing assembly carries this alternate name, types sit under a different
      // namespace and there is no internal fallback. The empty internal prefix then disables the
      // second lookup in GetTypeFromTypename.
      if (Assembly.GetExecutingAssembly().GetName().Name == "ESRI.Server.CIM")
      {
        _cimNamespacePrefix = "ESRI.ArcGIS.CIM.";
        _cimInternalNamespacePrefix = string.Empty;
      }
    }
    /// <summary>
    /// Missing settings fall back to defaults. The text must parse as a single JSON object, and T's
    /// parameterless constructor builds the target that Deserialize fills.
    /// </summary>
    public static T FromJson<T>(string json, JsonDeserializationSettings settings = null) where T : class, IJsonSerializable, new()
    {
      if (settings == null)
        settings = new JsonDeserializationSettings();
      var jobject = JObject.Parse(json);
      var result = new T();
      result.Deserialize(jobject, settings);
      return result;
    }
    public static string ToJson(IJsonSerializable serializable, JsonSerializationSettings settings = null)
    {
      if (settings == null)
        settings = new JsonSerializationSettings();
      // PrettyPrint chooses indented output; otherwise the text is written compactly on one line.
      Formatting formatting = settings.PrettyPrint ? Formatting.Indented : Formatting.None;
      JObject theObject = new JObject();
      serializable.Serialize(theObject, settings);
      return theObject.ToString(formatting, converters: []);
    }

    public const string TypePropertyName = "type";

    internal static class PropertySetConstants
    {
      public const string Type = "PropertySet";
      public const string Items = "propertySetItems";

      public const string ArrayType = "array";
      public const string ValueType = "valueType";
      public const string String = "string";
      public const string Values = "values";
      public const string Number = "number";
    }

    public static string AsJsonName(string name)
    {
      // Lowers only the first letter and leaves names that already start lowercase or begin with
      // two capitals alone. For example, "Name" becomes "name" and "X" becomes "x", while "ID" and
      // "name" come back unchanged.
      if (name.Length == 0 || char.IsLower(name[0]) || ((name.Length >= 2) && char.IsUpper(name[0]) && char.IsUpper(name[1])))
        return name;

      var sb = new System.Text.StringBuilder(name.Length);
      sb.Append(char.ToLower(name[0]));
      if (name.Length > 1)
        sb.Append(name.Substring(1));
      return sb.ToString();
    }

    public static void ValidateType(object o, string typename)
    {
      // Compares only the simple type name without its namespace, so "CIMFoo" matches a CIMFoo
      // instance from any namespace.
      if (typename != o.GetType().Name)
        throw new System.ArgumentException("Wrong type name.");
    }

    /// <summary>
    /// Maps a JSON "type" value to a runtime type, returning null for an empty name or when neither
    /// namespace holds a match.
    /// </summary>
    public static System.Type GetTypeFromTypename(string typeName)
    {
      if (string.IsNullOrEmpty(typeName))
        return null;

      // Handle delphi arrays as well
      if (typeName.Contains("ArrayOf"))
        typeName = typeName.Replace("ArrayOf", "");

      // clean up any legacy primitive type delclarations
      typeName = typeName.Replace("typens:", "");

      // For example, "ArrayOfCIMPoint" becomes "CIMPoint" above and then
      // "ArcGIS.Core.CIM.CIMPoint" here. The lookup ignores case and returns null rather than
      // throwing when nothing matches.
      typeName = _cimNamespacePrefix + typeName;
      var assembly = System.Reflection.Assembly.GetExecutingAssembly();
      var type = assembly.GetType(typeName, false, true);
      // we have some types where we've recently moved them from 
      // ESRI.ArcGIS.CIM to ESRI.ArcGIS.CIM.Internal. Check here.

      if (type == null && !string.IsNullOrEmpty(_cimInternalNamespacePrefix))
      {
        // Swaps the public prefix for the internal one, so the same example is retried as
        // "ArcGIS.Core.Internal.CIM.CIMPoint".
        typeName = typeName.Replace(_cimNamespacePrefix, _cimInternalNamespacePrefix);
        type = assembly.GetType(typeName, false, true);
      }
      return type;
    }

    public static bool TrySetSimpleMember<T>(JObject jObject, string memberName, ref T member)
    {
      // Member names match case-insensitively throughout these helpers. An absent member and an
      // explicit JSON null both return false and leave the caller's field as it was, so any
      // constructor default survives.
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);

      if (jToken == null || jToken.Type == JTokenType.Null)
        return false;
      // Value<T> converts the token to T, so one JSON number can fill an int or a double field.
      member = jToken.Value<T>();
      return true;
    }

    public static bool TrySetObjectMember(JObject jObject, string memberName, ref object member)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);

      if (jToken == null || jToken.Type == JTokenType.Null)
        return false;

      // Arrays and objects are rejected; only a primitive such as a string, number or boolean is
      // stored, as its boxed CLR value.
      if (jToken is not JValue jval)
        return false;
      
      member = jval.Value;
      return true;
    }

    public static bool TrySetEnumMember<T>(JObject jObject, string memberName, ref T enumMember) where T : System.Enum
    {
      // Absent, null and empty text all return false. Otherwise Enum.Parse reads the text
      // case-sensitively as a member name or a numeric value.
      string strValue = jObject.TryGetStringMember(memberName);

      if(string.IsNullOrEmpty(strValue))
        return false;

      enumMember = (T)System.Enum.Parse(typeof(T), strValue);

      return true;

    }

    public static bool TrySetDateMember(JObject jObject, string memberName, ref System.DateTime member)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);

      if (jToken == null || jToken.Type == JTokenType.Null)
        return false;

      // The JSON holds milliseconds since the Unix epoch, the form AddValueProperty(DateTime)
      // writes. At offset zero the resulting DateTime has Unspecified kind and a UTC clock value;
      // for example, 86400000 gives one day past the epoch.
      long milliSecondsSinceEpoch = jToken.Value<long>();
      var dateTimeOffset = System.DateTimeOffset.FromUnixTimeMilliseconds(milliSecondsSinceEpoch);
      member = dateTimeOffset.DateTime;

      return true;
    }

    public static bool TrySetCIMObjectMember<T>(JObject jObject, string memberName, ref T objectMember, JsonDeserializationSettings settings) where T : class, IJsonSerializable
    {
      var result = jObject.TryGetCIMObjectMember<T>(memberName, settings);
      if (result == null)
        return false;
      objectMember = result;
      return true;
    }

    public static bool TrySetSimpleArrayMember<T>(JObject jObject, string memberName, ref T[] arrayMember)
    {
      var result = jObject.TryGetSimpleArrayMember<T>(memberName);
      if (result == null)
        return false;
      arrayMember = result;
      return true;
    }

    public static bool TrySetCIMObjectArrayMember<T>(JObject jObject, string memberName, ref T[] arrayMember, JsonDeserializationSettings settings) where T : class, IJsonSerializable
    {
      var result = jObject.TryGetCIMObjectArrayMember<T>(memberName, settings);
      if (result == null)
        return false;
      arrayMember = result;
      return true;
    }

    public static bool TrySetObjectArrayMember(JObject jObject, string memberName, ref object[] arrayMember, JsonDeserializationSettings settings)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);
      // Anything other than a JSON array, including a missing member, returns false and leaves the
      // field unchanged.
      if (jToken is not JArray jsonArray || jToken.Type == JTokenType.Null)
        return false;

      // Every element keeps its position. Values that GetObjectForPropertySetOrArray cannot
      // convert become null entries, so the result length equals the JSON array length.
      var objList = new System.Collections.Generic.List<object>(jsonArray.Count);
      foreach (var item in jsonArray)
      {
        objList.Add(GetObjectForPropertySetOrArray(item, settings));
      }
      arrayMember = objList.ToArray();
      return true;
    }

    public static void TrySetEnumArrayMember<T>(JObject jObject, string memberName, ref T[] arrayMember)
            where T : struct, System.IConvertible
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);

      if (jToken == null || jToken.Type == JTokenType.Null)
      {
        return;
      }
      var arr = jToken as JArray;
      {
        var enumList = new System.Collections.Generic.List<T>();
        // Elements that do not parse as T are dropped, so ["A","Bogus","B"] yields two values and
        // nothing reports the loss. A missing or null member leaves the field unchanged.
        foreach (var el in arr)
        {
          if (System.Enum.TryParse<T>(el.ToString(), out var enumVal))
            enumList.Add(enumVal);
        }
        arrayMember = enumList.ToArray();
      }
    }

    public static bool TrySetDictionaryMember(JObject jObject, string memberName, ref System.Collections.Generic.Dictionary<string, object> dictionaryMember, JsonDeserializationSettings settings)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);
      if (jToken == null || jToken.Type == JTokenType.Null)
        return false;
      // Expects {"type":"PropertySet","propertySetItems":[key, value, key, value, ...]}, the form
      // AddDictionaryProperty writes.
      var propSetJObject = jToken.Value<JObject>();
      var jType = propSetJObject.TryGetStringMember(TypePropertyName);
      var jProperties = propSetJObject.GetValue(PropertySetConstants.Items).Value<JArray>();
      // An empty list, or an odd count that cannot pair every key with a value, returns false and
      // leaves the field untouched.
      if (jProperties.Count == 0)
        return false;
      if (jProperties.Count % 2 != 0)
        return false;
      dictionaryMember = new System.Collections.Generic.Dictionary<string, object>(jProperties.Count / 2);
      // Steps two items at a time. For example, ["a", 1, "b", "x"] gives a capacity of 4/2 = 2 and
      // the entries a = 1 and b = "x". A repeated key makes Dictionary.Add throw.
      for (var i = 0; i < jProperties.Count; i += 2)
      {
        var key = jProperties[i].Value<string>();
        var obj = GetObjectForPropertySetOrArray(jProperties[i + 1], settings);
        dictionaryMember.Add(key, obj);
      }
      return true;
    }

    private static IJsonSerializable DeserializeCIMObject(JObject jObject, JsonDeserializationSettings settings)
    {
      // The object's own "type" property names the concrete class to build. A member declared as a
      // base type can therefore be filled with any derived class that GetTypeFromTypename finds.
      var typename = jObject.TryGetStringMember(TypePropertyName);
      var type = GetTypeFromTypename(typename);
      var instance = Activator.CreateInstance(type) as IJsonSerializable;
      instance.Deserialize(jObject, settings);
      return instance;
    }

    private static IJsonSerializable TryDeserializeCIMObject(JObject jObject, JsonDeserializationSettings settings)
    {
      var typename = jObject.TryGetStringMember(TypePropertyName);
      var type = GetTypeFromTypename(typename);

      // Unlike DeserializeCIMObject, an unresolved type name returns null here. This lets
      // GetObjectForPropertySetOrArray try the array wrapper form next.
      if (type is null)
        return null;

      IJsonSerializable result = Activator.CreateInstance(type) as IJsonSerializable;
      // A resolved type that does not implement IJsonSerializable also yields null.
      result?.Deserialize(jObject, settings);
      return result;
    }

    public static T DeserializeCIMObject<T>(JObject jObject, JsonDeserializationSettings settings) where T : class, IJsonSerializable
    {
      // The as-cast gives null when the resolved class is not a T.
      return DeserializeCIMObject(jObject, settings) as T;
    }

    private static object TryDeserializeArrayForPropertySet(JObject jObject)
    {
      var typename = jObject.TryGetStringMember(TypePropertyName);
      // Only the {"type":"array","valueType":...,"values":[...]} wrapper is recognised. String
      // values come back as string[], number values as int[], and any other valueType as null.
      if (typename != PropertySetConstants.ArrayType)
        return null;
      var valueType = jObject.TryGetStringMember(PropertySetConstants.ValueType);
      if (valueType == PropertySetConstants.String)
        return jObject.TryGetSimpleArrayMember<string>(PropertySetConstants.Values);
      if (valueType == PropertySetConstants.Number)
        return jObject.TryGetSimpleArrayMember<int>(PropertySetConstants.Values);
      return null;
    }

    public static object GetObjectForPropertySetOrArray(JToken jToken, JsonDeserializationSettings settings)
    {
      switch (jToken.Type)
      {
        case JTokenType.Integer:
          var tempLong = jToken.Value<long>();
          // Whole numbers that fit in 32 bits are narrowed to int and larger ones stay long: 5
          // returns int 5, while 3000000000 returns a long.
          if (-2147483648L <= tempLong && tempLong <= 2147483647L)
            return (int)tempLong;
          return tempLong;
        case JTokenType.Float:
          return jToken.Value<double>();
        case JTokenType.String:
          return jToken.Value<string>();
        case JTokenType.Boolean:
          return jToken.Value<bool>();
        case JTokenType.Date:
          return jToken.Value<System.DateTime>();
        case JTokenType.Null:
          return null;
        case JTokenType.Object:
          var jObject = jToken.Value<JObject>();
          // A JSON object is first tried as a CIM object by its "type", then as an array wrapper.
          // If both fail, as with JSON arrays and other unlisted token kinds, the result is null.
          object result = TryDeserializeCIMObject(jObject, settings);
          if (result != null)
            return result;
          result = TryDeserializeArrayForPropertySet(jObject);
          if (result != null)
            return result;
          break;     
      }
      return null;
    }
  }
}
