/*
 * Extension methods on JObject that read and write individual CIM members, with the write side
 * matching the forms JsonUtils reads back. Readers look members up case-insensitively and return
 * null for a missing or JSON-null member, while many writers skip a null or empty value instead of
 * writing JSON null. Each nested CIM object is written by giving it a fresh JObject to Serialize
 * into. Whole-number doubles are written as integers through CreateTokenForDouble. These shared
 * rules keep property sets, array wrappers and epoch-millisecond dates consistent between writing
 * and reading.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Shared.Internal.CIM
{
  internal static class SharedJObjectExtensions
  {

    public static T TryGetCIMObjectMember<T>(this JObject jObject, string memberName, JsonDeserializationSettings settings) where T : class, IJsonSerializable
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);
      if (jToken == null || jToken.Type == JTokenType.Null)
        return null;
      // The member must hold a JSON object, and its "type" property decides which class
      // JsonUtils.DeserializeCIMObject builds.
      var subJObject = jToken.Value<JObject>();
      return JsonUtils.DeserializeCIMObject<T>(subJObject, settings);
    }

    public static T[] TryGetCIMObjectArrayMember<T>(this JObject jObject, string memberName, JsonDeserializationSettings settings) where T : class, IJsonSerializable
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);
      if (jToken == null || jToken.Type == JTokenType.Null)
        return null;

      var jArray = jToken as JArray;
      var result = new System.Collections.Generic.List<T>(jArray.Count);
      foreach (var subJToken in jArray)
      {
        // Each element is built independently from its own "type", so one array can mix derived
        // classes.
        var subJObject = subJToken.Value<JObject>();
        result.Add(JsonUtils.DeserializeCIMObject<T>(subJObject, settings));
      }
      return result.ToArray();
    }

    public static string TryGetStringMember(this JObject jObject, string memberName)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);
      if (jToken == null || jToken.Type == JTokenType.Null)
        return null;
      return jToken.Value<string>();
    }

    public static T[] TryGetSimpleArrayMember<T>(this JObject jObject, string memberName)
    {
      jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out var jToken);

      if (jToken == null || jToken.Type == JTokenType.Null)
        return null;
      var jArray = jToken as JArray;
      // Values<T> converts every element to T. An empty JSON array gives an empty array rather
      // than null, so callers can tell empty from missing.
      return jArray.Values<T>().ToArray();
    }
    public static void AddValueProperty(this JObject jObject, string memberName, string value, bool skipNullOrEmptyValue = true)
    {
      // With skipping on, null and "" write nothing. With skipping off, null is written as "" so
      // the member is always present.
      if (skipNullOrEmptyValue && string.IsNullOrEmpty(value))
        return;
      jObject[memberName] = value ?? string.Empty;
    }


    public static void AddValueProperty(this JObject jObject, string memberName, int value, int? defaultValue = null, JsonSerializationSettings settings = null)
    {
      // A value is dropped only when settings are absent or OmitDefaults is set, the value is 0
      // and the declared default is 0. With a null default the value is always written.
      if ((settings == null) || settings.OmitDefaults)
      {
        if (value == 0 && defaultValue != null && defaultValue == 0)
          return;
      }
      jObject[memberName] = value;
    }

    public static void AddValueProperty(this JObject jObject, string memberName, short value, short? defaultValue = null, JsonSerializationSettings settings = null)
    {
      if ((settings == null) || settings.OmitDefaults)
      {
        if (value == 0 && defaultValue != null && defaultValue == 0)
          return;
      }
      jObject[memberName] = value;
    }

    public static void AddValueProperty(this JObject jObject, string memberName, double value, double? defaultValue = null, JsonSerializationSettings settings = null)
    {
      if ((settings == null) || settings.OmitDefaults)
      {
        if (value == 0.0 && defaultValue != null && defaultValue == 0.0)
          return;
      }
      // Goes through CreateTokenForDouble, so 4.0 is written as the integer 4 while 4.25 stays
      // fractional.
      jObject[memberName] = CreateTokenForDouble(value);
    }

    public static void AddValueProperty(this JObject jObject, string memberName, bool value, bool? defaultValue = null, JsonSerializationSettings settings = null)
    {
      if ((settings == null) || settings.OmitDefaults)
      {
        // Only false against a false default is left out. True is always written, and a null
        // default means false is written too.
        if (defaultValue != null && (defaultValue.Value == false) && (value == false))
          return;
      }
      jObject[memberName] = value;
    }

    public static void AddValueProperty(this JObject jObject, string memberName, System.DateTime value)
    {
      // Unspecified values are taken to be UTC already, while Local and Utc values are converted
      // to UTC. The milliseconds since the Unix epoch are what TrySetDateMember reads back.
      var dateTime = new System.DateTimeOffset(
                             value.Kind == DateTimeKind.Unspecified ?
                                         value : value.ToUniversalTime(), TimeSpan.Zero);

      long dateMilliseconds = dateTime.ToUnixTimeMilliseconds();
      jObject[memberName] = dateMilliseconds;
    }


    public static void AddObjectProperty(this JObject jObject, string memberName, object value)
    {
      if (value == null)
        return;
      // JToken.FromObject serializes with Newtonsoft's default rules. Add, unlike the indexer used
      // elsewhere in this class, throws if the member already exists.
      jObject.Add(memberName, JToken.FromObject(value));
    }

    public static void AddEnumArrayProperty<T>(this JObject jObject, string memberName, T[] theArray)
    {
      if ((theArray == null) || (theArray.Length == 0))
        return;

      JArray jsonArray = null;
      var enumType = typeof(T);
      // A non-enum T writes nothing at all. Each defined value is written in its EnumText form and
      // each value outside the enum as JSON null, which keeps positions aligned.
      if (enumType.IsEnum)
      {
        jsonArray = new JArray();
        foreach (var el in theArray)
        {
          jsonArray.Add(System.Enum.IsDefined(enumType, el) ? ArcGIS.Core.CIM.XmlWriterExtensions.EnumText((System.Enum)(object)el) : null);
        }
        jObject[memberName] = jsonArray;
      }
    }

    public static void AddSimpleArrayProperty<T>(this JObject jObject, string memberName, T[] theArray)
    {
      // A null or empty array writes nothing, so on reading the member is missing and the field
      // keeps its constructed value.
      if ((theArray == null) || (theArray.Length == 0))
        return;
      var jArray = new JArray(theArray);
      jObject[memberName] = jArray;
    }

    // If the input array is a double array then we handle it specially
    // making sure that values are stored as integers wherever possible
    // most of the CIM schema uses double (Float) when it has no business doing so.
    public static void AddSimpleArrayProperty(this JObject jObject, string memberName, double[] theArray)
    {
      if ((theArray == null) || (theArray.Length == 0))
        return;
      var jArray = new JArray();
      // A double[] argument binds to this non-generic overload. For example, [1.0, 2.5, 3.0] is
      // written as [1, 2.5, 3].
      foreach (var element in theArray)
        jArray.Add(CreateTokenForDouble(element)); 

      jObject[memberName] = jArray;
    }

    public static void AddCIMObjectProperty(this JObject jObject, string memberName, IJsonSerializable theObject, JsonSerializationSettings settings)
    {
      if (theObject == null)
        return;
      // The child serializes into its own empty JObject, which then replaces any existing value
      // under memberName.
      JObject addThis = new JObject();
      theObject.Serialize(addThis, settings);
      jObject[memberName] = addThis;
    }

    public static void AddCIMObjectArrayProperty(this JObject jObject, string memberName, System.Collections.Generic.ICollection<IJsonSerializable> cimObjects, JsonSerializationSettings settings)
    {
      if (cimObjects == null || cimObjects.Count == 0)
        return;
      var jArray = new JArray();
      foreach (IJsonSerializable cimObject in cimObjects)
      {
        var addThis = new JObject();
        // Elements are serialized in collection order, each into a fresh JObject.
        cimObject.Serialize(addThis, settings);
        jArray.Add(addThis);
      }
      jObject[memberName] = jArray;
    }

    public static void AddValueProperty(this JObject jObject, string memberName, bool value, JsonSerializationSettings settings)
    {
      // Passes no default, so the value is always written whatever OmitDefaults says.
      AddValueProperty(jObject, memberName, value, null, settings);
    }

    public static void AddCIMObjectProperty<T>(this JObject jObject, string memberName, T theObject, JsonSerializationSettings settings) where T : IJsonSerializable
    {
      AddCIMObjectProperty(jObject, memberName, (IJsonSerializable)theObject, settings);
    }

    public static void AddCIMObjectArrayProperty<T>(this JObject jObject, string memberName, T[] cimObjects, JsonSerializationSettings settings) where T : IJsonSerializable
    {
      // Copies the typed array into an IJsonSerializable[] so the non-generic overload can take it
      // as an ICollection. A null array passes through the ?. as null and writes nothing.
      AddCIMObjectArrayProperty(jObject, memberName, (System.Collections.Generic.ICollection<IJsonSerializable>)cimObjects?.Cast<IJsonSerializable>().ToArray(), settings);
    }

    /// <summary>
    /// Writes a geometry, spatial reference, unit or datum transformation in its own JSON form,
    /// the form that JsonUtils.DeserializeExternalObject reads back. A null value writes nothing.
    /// </summary>
    public static void AddExternalObjectProperty(this JObject jObject, string memberName, object value, JsonSerializationSettings settings)
    {
      JToken token = CreateTokenForExternalObject(value, settings);
      if (token != null)
        jObject[memberName] = token;
    }

    public static void AddExternalObjectArrayProperty(this JObject jObject, string memberName, System.Collections.IEnumerable values, JsonSerializationSettings settings)
    {
      if (values == null)
        return;
      var jArray = new JArray();
      foreach (var value in values)
        jArray.Add(CreateTokenForExternalObject(value, settings) ?? JValue.CreateNull());
      if (jArray.Count > 0)
        jObject[memberName] = jArray;
    }

    private static JToken CreateTokenForExternalObject(object value, JsonSerializationSettings settings)
    {
      // Each supported kind supplies its own JSON text, which is parsed back into a token; only
      // CIM objects receive the settings. Unsupported types and empty text give null.
      string json = value switch
      {
        ArcGIS.Core.Geometry.Geometry geometry => geometry.ToJson(),
        ArcGIS.Core.Geometry.SpatialReference spatialReference => spatialReference.ToJson(),
        ArcGIS.Core.Geometry.Unit unit => unit.ToJson(),
        ArcGIS.Core.Geometry.DatumTransformation datumTransformation => datumTransformation.ToJson(),
        CIMObject cimObject => cimObject.ToJson(settings),
        _ => null
      };
      return string.IsNullOrEmpty(json) ? null : JToken.Parse(json);
    }

    /// <summary>
    /// Writes a property set as {"type":"PropertySet","propertySetItems":[key1, value1, ...]}, the
    /// form TrySetDictionaryMember reads: CIM objects as their JSON objects, string and integer
    /// arrays as {"type":"array","valueType":...,"values":[...]}, other values as plain tokens.
    /// </summary>
    public static void AddDictionaryProperty(this JObject jObject, string memberName, System.Collections.Generic.Dictionary<string, object> dictionary, JsonSerializationSettings settings)
    {
      if (dictionary == null || dictionary.Count == 0)
        return;
      var items = new JArray();
      foreach (var pair in dictionary)
      {
        // Key and value are appended as consecutive items, so n entries produce 2n items, which
        // TrySetDictionaryMember reads back in pairs.
        items.Add(pair.Key);
        items.Add(CreateTokenForPropertySetValue(pair.Value, settings));
      }
      jObject[memberName] = new JObject
      {
        [JsonUtils.TypePropertyName] = JsonUtils.PropertySetConstants.Type,
        [JsonUtils.PropertySetConstants.Items] = items
      };
    }

    private static JToken CreateTokenForPropertySetValue(object value, JsonSerializationSettings settings)
    {
      switch (value)
      {
        case null:
          // Null becomes an explicit JSON null so the key keeps its partner and the item count
          // stays even.
          return JValue.CreateNull();
        case IJsonSerializable serializable:
          var jObject = new JObject();
          serializable.Serialize(jObject, settings);
          return jObject;
        case string[] strings:
          return CreateArrayToken(JsonUtils.PropertySetConstants.String, new JArray(strings));
        case int[] numbers:
          return CreateArrayToken(JsonUtils.PropertySetConstants.Number, new JArray(numbers));
        case double d:
          // Whole doubles become integers here, so a stored 2.0 is read back by
          // GetObjectForPropertySetOrArray as int 2, not as a double.
          return CreateTokenForDouble(d);
        default:
          // All other values go through CreateToken, which returns null for types it does not
          // handle.
          return CreateToken(value, settings);
      }
    }

    private static JObject CreateArrayToken(string valueType, JArray values)
    {
      // This is the wrapper that TryDeserializeArrayForPropertySet recognises, for example
      // {"type":"array","valueType":"number","values":[1,2]}.
      return new JObject
      {
        [JsonUtils.TypePropertyName] = JsonUtils.PropertySetConstants.ArrayType,
        [JsonUtils.PropertySetConstants.ValueType] = valueType,
        [JsonUtils.PropertySetConstants.Values] = values
      };
    }

    private static JToken CreateTokenForDouble(double value)
    {
      // This function exists to allow us to serialize doubles as simple integers
      // wherever possible. The CIM schema in many places incorrectly defines
      // its types as doubles when they would be better suited as as integers.
      // This is corrected in the C# model where ever we find that the types are
      // integers. So when sending our doubles that are actually integers,
      // they are unnecessarily serialized as " double" while the de-serializers
      // in our components are sometimes only checking for Json as serialized
      // from an integer.

      // we'll try to skip some work here and only see if value can be
      // truncated to an Int64.  In the unlikely case the value is
      // of magnitude that cannot be converted to a long we will
      // catch the OverFlowException.

      try
      {
        var truncatedValue = System.Math.Truncate(value);

        // Any nonzero fractional part keeps the double: 7.0 becomes the integer 7, while 7.5 stays
        // 7.5.
        if (System.Math.Abs(value - truncatedValue) > double.Epsilon)
          return new JValue(value);
        // NaN and the infinities pass the test above because their difference is NaN. ToInt64 then
        // throws OverflowException for them, as it does for magnitudes beyond the Int64 range such
        // as 1e20, and the catch writes all of these as doubles.
        return new JValue(System.Convert.ToInt64(truncatedValue));

      }
      catch (OverflowException)
      {
        return new JValue(value);
      }
    }


    public static JToken CreateToken(object theObject, JsonSerializationSettings settings)
    {
      if (theObject == null)
        return null;
      System.Type theType = theObject.GetType();
      try
      {
        // Int and short are widened to Int64 before wrapping, so every integer becomes a 64-bit
        // JSON integer. Doubles here are written as they are, without the whole-number conversion
        // that CreateTokenForDouble applies.
        if (theType == typeof(int))
          return new JValue((Int64)(int)theObject);
        else if (theType == typeof(short))
          return new JValue((Int64)(short)theObject);
        else if (theType == typeof(Int64))
          return new JValue((Int64)theObject);
        else if (theType == typeof(float))
          return new JValue((float)theObject);
        else if (theType == typeof(double))
          return new JValue((double)theObject);
        else if (theType == typeof(bool))
          return new JValue((bool)theObject);
        else if (theType == typeof(System.DateTime))
        {
          // The Kind is replaced with Unspecified, so the clock value is written as UTC without
          // conversion before it becomes epoch milliseconds.
          var dateTimeOffset = new System.DateTimeOffset(System.DateTime.SpecifyKind((System.DateTime)theObject, DateTimeKind.Unspecified), System.TimeSpan.Zero);
          return new JValue(dateTimeOffset.ToUnixTimeMilliseconds());
        }
        else if (theType == typeof(string))
          return new JValue((string)theObject);
        else if (theObject is IJsonSerializable serializable)
        {
          var jObject = new JObject();
          serializable.Serialize(jObject, settings);
          return jObject;
        }
        else if (theObject is string[] stringArr)
        {
          // String and int arrays use the same wrapper as CreateArrayToken. An empty array gets no
          // "values" member because AddSimpleArrayProperty skips it.
          var jObject = new JObject();
          jObject["type"] = "array";
          jObject["valueType"] = "string";
          jObject.AddSimpleArrayProperty("values", stringArr);
          return jObject;
        }
        else if (theObject is int[] intArr)
        {
          var jObject = new JObject();
          jObject["type"] = "array";
          jObject["valueType"] = "number";
          jObject.AddSimpleArrayProperty("values", intArr);
          return jObject;
        }
      }
      catch (System.Exception)
      {
      }
      // Unlisted types, and any exception raised while converting, end here with null.
      return null;

    }
  }
}
