/*
 * Converts CIM objects to and from JSON through Newtonsoft's JObject tree. FromJson parses text
 * and lets a new T fill itself through IJsonSerializable.Deserialize, while ToJson lets an object
 * write itself into an empty JObject. The JObject extension methods are what those Deserialize
 * implementations call to read one member at a time. The TrySet methods write their ref argument
 * only when a usable value is found, so a field keeps its current value when the JSON omits it or
 * holds null. Untyped values are resolved from the "type" key as a CIM class, as the property-set
 * array encoding, or as a primitive.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.Text;
using System.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// The extension methods target string, CIMObject and JObject, so Deserialize implementations
    /// can call them as jObject.TrySet...(name, ref field).
    /// </summary>
    static internal class JsonUtils
    {
        /// <summary>
        /// JSON key whose string value names the concrete class of a nested object; the value
        /// "array" marks the property-set array encoding instead.
        /// </summary>
        public const string TypePropertyName = "type";

        #region T FromJson<T>(string)

        /// <summary>
        /// Returns a CIM object constructed using the supplied JSON string.
        /// </summary>
        /// <param name="json">The object represented in JSON.</param>
        /// <returns>The corresponding ArcGIS.Core.CIM object.</returns>
        /// <param name="settings">The settings to use for deserialization.</param>
        public static T FromJson<T>(this string json, JsonDeserializationSettings settings = null)
            where T : class, ArcGIS.Core.Internal.CIM.IJsonSerializable, new()
        {
            // A null settings argument is replaced by defaults, so Deserialize here always
            // receives a settings object.
            settings = settings ?? new JsonDeserializationSettings();
            // JObject.Parse throws on malformed text, and also when the root is not a JSON object,
            // such as an array.
            var jObject = JObject.Parse(json);

            // The concrete type is fixed by T, and this method does not read the root's type key,
            // unlike nested members resolved through DeserializeCIMObject.
            T objToDeserialize = new T();
            objToDeserialize.Deserialize(jObject, settings);
            return objToDeserialize;
        }

        #endregion T FromJson<T>(string)

        #region ToJson

        /// <summary>
        /// Returns a json string constructed from the current CIM object.
        /// </summary>
        /// <param name="serializable">The object to serialize as JSON.</param>
        /// <param name="settings">The settings to use for serialization.</param>
        /// <returns>A string containing the CIM object represented in JSON.</returns>
        public static string ToJson(ArcGIS.Core.Internal.CIM.IJsonSerializable serializable, JsonSerializationSettings settings = null)
        {
            settings = settings ?? new JsonSerializationSettings();
            // PrettyPrint selects indented output; otherwise the string is compact with no
            // whitespace.
            Newtonsoft.Json.Formatting formatting = settings.PrettyPrint ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None;
            var jObject = new JObject();
            // The object writes its own members into the empty JObject, which is then rendered in
            // the chosen format.
            serializable.Serialize(jObject, settings);
            return jObject.ToString(formatting);
        }

        #endregion ToJson

        #region Clone<T>

        /// <summary>
        /// Deep-copies by serializing the object with XmlUtil.SerializeCartoXObject and
        /// deserializing that result as T; a null object yields null.
        /// </summary>
        public static T Clone<T>(this CIMObject objectToClone) where T : class
        {
            if (objectToClone == null)
                return default(T);

            return XmlUtil.DeserializeXML<T>(XmlUtil.SerializeCartoXObject(objectToClone), false);
        }

        /// <summary>
        /// Deep-copies the object as its own type (the form the CIM classes call: Clone(this)).
        /// </summary>
        public static T Clone<T>(this T objectToClone) where T : CIMObject
        {
            // The cast to CIMObject is required: with an argument of type T, overload resolution
            // would pick this same method and recurse forever, while a CIMObject argument only
            // fits the other overload.
            return Clone<T>((CIMObject)objectToClone);
        }

        #endregion

        #region Name utils

        /// <summary>
        /// Lower-cases the first character to form a JSON member name. A name that is empty,
        /// already starts lower case, or starts with two capitals (treated as an acronym) is
        /// returned unchanged: "Name" gives "name", "A" gives "a", and "ID" and "RGBColor" stay as
        /// they are.
        /// </summary>
        public static String AsJsonName(this String name)
        {
            if (name.Length == 0 || Char.IsLower(name[0]) ||
                 ((name.Length >= 2) && Char.IsUpper(name[0]) && Char.IsUpper(name[1])))
                return name;

            StringBuilder b = new StringBuilder(name.Length);
            b.Append(Char.ToLower(name[0]));
            if (name.Length > 1)
                b.Append(name.Substring(1));

            return b.ToString();
        }

        /// <summary>
        /// Compares against the runtime type's simple name, without namespace and case-sensitively;
        /// any mismatch throws ArgumentException.
        /// </summary>
        public static void ValidateType(Object o, String typename)
        {
            if (typename != o.GetType().Name)
            {
                throw new ArgumentException("Wrong type name.");
            }
        }

        #endregion

        #region Property value extractors

        #region Simple

        // Simple property
        public static bool TrySetSimpleMember<T>(this JObject jObject, string memberName, ref T member)
        {
            JToken memberVal;
            // The lookup ignores case, so "Color" and "color" both match; a missing key and an
            // explicit JSON null both leave member unchanged.
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            if (memberVal == null || memberVal.Type == JTokenType.Null)
                return false;

            // Value<T> converts the token to T and throws if it cannot, for example text that is
            // not a number when T is int.
            member = memberVal.Value<T>();
            return true;
        }

        // Object Properties. Used for Properties where the type of the Property 
        // cannot be defined at compile-time (ex: PropertiySet.Properties["value"])
        // The information needed to determine the type is stored in the json
        public static bool TrySetObjectMember(this JObject jObject, string memberName, ref object member)
        {
            JToken memberVal;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            if (memberVal == null || memberVal.Type == JTokenType.Null)
                return false;

            // Only primitive tokens are accepted; a JSON array or object returns false and leaves
            // member untouched.
            JValue jValue = memberVal as JValue;
            if (jValue == null)
                return false;

            // member receives the CLR value Newtonsoft stored, so a JSON integer arrives as long,
            // not narrowed to int as in GetObjectForPropertySetOrArray.
            member = jValue.Value;
            return true;
        }

        public static bool TrySetEnumMember<T>(this JObject jObject, string memberName, ref T enumMember) where T : Enum
        {
            string memberString = jObject.TryGetStringMember(memberName);
            // An absent or empty string leaves enumMember at its current value.
            if (String.IsNullOrEmpty(memberString))
                return false;

            // Enum.Parse matches names case-sensitively, also accepts a numeric string, and throws
            // ArgumentException for a name T does not define.
            enumMember = (T)Enum.Parse(typeof(T), memberString);
            return true;
        }

        public static bool TrySetDateMember(this JObject jObject, string memberName, ref DateTime member)
        {
            JToken memberVal;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            if (memberVal == null || memberVal.Type == JTokenType.Null)
                return false;

            // The value is read as milliseconds since the Unix epoch; 1000 gives one second past
            // it.
            var msSince1970 = memberVal.Value<long>();
            var dto = DateTimeOffset.FromUnixTimeMilliseconds(msSince1970);
            // DateTimeOffset.DateTime gives the UTC clock time with DateTimeKind.Unspecified, not
            // a local time.
            member = dto.DateTime;
            return true;
        }

        #endregion Simple

        #region Object 

        public static bool TrySetCIMObjectMember<T>(this JObject jObject, string memberName, ref T objectMember, JsonDeserializationSettings settings)
            where T : CIMObject, ArcGIS.Core.Internal.CIM.IJsonSerializable
        {
            var member = jObject.TryGetCIMObjectMember<T>(memberName, settings);
            // A null result leaves objectMember unchanged and returns false.
            if (member == null)
                return false;

            objectMember = member;
            return true;
        }

        public static bool TrySetExternalObjectMember<T>(this JObject jObject, string memberName, ref T objectMember) where T : class
        {
            // TryGetExternalObjectMember yields null when the key is missing, when it is not a
            // JSON object, or when deserialization fails, so all three cases leave objectMember
            // unchanged.
            var member = jObject.TryGetExternalObjectMember<T>(memberName);
            if (member == null)
                return false;

            objectMember = member;
            return true;
        }

        #endregion Object

        #region Array

        // Simple arrays
        public static bool TrySetSimpleArrayMember<T>(this JObject jObject, string memberName, ref T[] arrayMember)
        {
            T[] val = jObject.TryGetSimpleArrayMember<T>(memberName);
            // A null result keeps the existing array; otherwise the field is replaced, not merged.
            if (val == null)
                return false;

            arrayMember = val;
            return true;
        }

        // Object array
        public static bool TrySetCIMObjectArrayMember<T>(this JObject jObject, string memberName, ref T[] arrayMember, JsonDeserializationSettings settings)
            where T : CIMObject, ArcGIS.Core.Internal.CIM.IJsonSerializable
        {
            T[] val = jObject.TryGetCIMObjectArrayMember<T>(memberName, settings);
            if (val == null)
                return false;

            arrayMember = val;
            return true;
        }

        // Object array
        public static bool TrySetExternalObjectArrayMember<T>(this JObject jObject, string memberName, ref T[] arrayMember) where T : class
        {
            // Elements that are not JSON objects or fail to deserialize become null entries, so
            // the array keeps the JSON length.
            var val = jObject.TryGetExternalObjectArrayMember<T>(memberName);
            if (val == null)
                return false;

            arrayMember = val;
            return true;
        }

        // For the rare but existent cases (ex: LineUnit.BasePairs) where the type is an
        // array of objects but without a single type. We return an array of objects and 
        // rely on the json info to know the concrete type of the object in the property value.
        // Users are on the hook for doing the casting.
        public static bool TrySetObjectArrayMember(this JObject jObject, string memberName, ref object[] arrayMember, JsonDeserializationSettings settings)
        {
            JToken memberVal = null;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);

            // A missing key or any value that is not an array returns false without touching
            // arrayMember.
            JArray memberArr = memberVal as JArray;
            if (memberArr == null || memberVal.Type == JTokenType.Null)
                return false;

            List<object> objectsList = new List<object>(memberArr.Count);
            foreach (JToken memberToken in memberArr)
            {
                // Each element is converted independently; unsupported elements such as nested
                // arrays or nulls become null entries but keep their position.
                objectsList.Add(GetObjectForPropertySetOrArray(memberToken, settings));
            }
            arrayMember = objectsList.ToArray();
            return true;
        }

        // Enum arrays
        public static void TrySetEnumArrayMember<T>(this JObject jObject, string memberName, ref T[] arrayMember) where T : struct, IConvertible
        {
            JToken memberVal = null;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);

            // Missing or null leaves arrayMember unchanged, and this method returns nothing to
            // tell the caller.
            if (memberVal == null || memberVal.Type == JTokenType.Null)
                return;

            JArray memberArr = memberVal as JArray;
            var val = new List<T>();
            foreach (var jtok in memberArr)
            {
                T t = new T();
                // Entries that do not parse are skipped, so the result can be shorter than the
                // JSON array; Enum.TryParse also accepts numeric strings.
                if (Enum.TryParse(jtok.ToString(), out t))
                {
                    val.Add(t);
                }
            }

            // An array with no parsable entries still replaces arrayMember with an empty array.
            arrayMember = val.ToArray();
        }

        #endregion Array

        #region Dictionary

        public static bool TrySetDictionaryMember(this JObject jObject, string memberName, ref Dictionary<string, object> dictionaryMember, JsonDeserializationSettings settings)
        {
            JToken memberVal;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            if (memberVal == null || memberVal.Type == JTokenType.Null)
                return false;

            // The member must be a JSON object holding a propertySetItems array of alternating
            // keys and values.
            var psetObj = memberVal.Value<JObject>();
            var typeVal = psetObj.TryGetStringMember(TypePropertyName);
            var psetItemsArray = psetObj.GetValue(PropertySetConstants.Items).Value<JArray>();
            // An empty list returns false, leaving dictionaryMember unchanged rather than setting
            // it to an empty dictionary.
            if (psetItemsArray.Count == 0)
                return false;

            // There have to be an even number of items, even-indexed ones are keys and odd ones are values
            if (psetItemsArray.Count % 2 != 0)
                return false;

            dictionaryMember = new Dictionary<string, object>(psetItemsArray.Count / 2);
            // Pairs are read two at a time: ["a", 1, "b", "x"] yields a mapped to int 1 and b
            // mapped to "x". A repeated key makes Dictionary.Add throw ArgumentException.
            for (int j = 0; j < psetItemsArray.Count; j += 2)
            {
                var key = psetItemsArray[j].Value<string>();
                var value = GetObjectForPropertySetOrArray(psetItemsArray[j + 1], settings);
                dictionaryMember.Add(key, value);
            }
            return true;
        }

        #endregion Dictionary

        #region Low-level retrievers. Used by the property value extractors above

        #region Object

        private static IJsonSerializable DeserializeCIMObject(JObject jObject, JsonDeserializationSettings settings)
        {
            // The type key selects the concrete class, which is built with its parameterless
            // constructor and then fills itself; unlike TryDeserializeCIMObject, this method does
            // not check for an unknown name.
            var typeName = jObject.TryGetStringMember(TypePropertyName);
            var type = SerializationUtils.GetTypeFromTypename(typeName);

            var serializable = Activator.CreateInstance(type) as IJsonSerializable;
            serializable.Deserialize(jObject, settings);
            return serializable;
        }

        private static IJsonSerializable TryDeserializeCIMObject(JObject jObject, JsonDeserializationSettings settings)
        {
            var typeName = jObject.TryGetStringMember(TypePropertyName);
            var type = SerializationUtils.GetTypeFromTypename(typeName);
            // we are using this method to bubble up, so we check and return here as opposed to 
            // allowing the constructor to throw an exception because we dont have the type
            if (type == null)
                return null;

            var serializable = Activator.CreateInstance(type) as IJsonSerializable;
            // The null-conditional call covers a created type that does not implement
            // IJsonSerializable, which then yields null.
            serializable?.Deserialize(jObject, settings);
            return serializable;
        }

        public static T DeserializeCIMObject<T>(JObject jObject, JsonDeserializationSettings settings)
            where T : CIMObject, ArcGIS.Core.Internal.CIM.IJsonSerializable
        {
            // The as T cast gives null, not an exception, when the JSON names a class that is not
            // a T.
            return DeserializeCIMObject(jObject, settings) as T;
        }

        public static CIMColor TryGetCIMColorMember(this JObject jObject, string memberName, JsonDeserializationSettings settings)
        {
            return jObject.TryGetCIMObjectMember<CIMColor>(memberName, settings);
        }

        // External objects (geometries, spatial references, units, transformations) are stored in
        // their own JSON form and read back through DeserializeExternalObject.
        public static T TryGetExternalObjectMember<T>(this JObject jObject, string memberName) where T : class
        {
            JToken memberVal;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            // Any token other than a JSON object, including a missing key, gives null.
            var memberObject = memberVal as JObject;
            return memberObject == null ? null : DeserializeExternalObject<T>(memberObject);
        }

        public static T[] TryGetExternalObjectArrayMember<T>(this JObject jObject, string memberName) where T : class
        {
            JToken memberVal;
            jObject.TryGetValue(memberName, StringComparison.OrdinalIgnoreCase, out memberVal);
            var memberArray = memberVal as JArray;
            if (memberArray == null)
                return null;
            return memberArray.Select(item => item is JObject itemObject ? DeserializeExternalObject<T>(itemObject) : null).ToArray();
        }

        public static T DeserializeExternalObject<T>(JObject jObject) where T : class
        {
            // The subtree is re-serialized compactly because each builder below parses from a JSON
            // string.
            string json_str = jObject.ToString(Newtonsoft.Json.Formatting.None);
            Type type = typeof(T);

            // Any exception from parsing or conversion is caught and turned into null, so callers
            // cannot tell malformed JSON from an unsupported type.
            try
            {
                T obj = default(T);

                // The branch is chosen by the requested type T, not by the JSON content. Every
                // branch but the last compares types exactly, the last accepts any CIMObject
                // subclass, and a type matching none returns null.
                if (type == typeof(ArcGIS.Core.Geometry.SpatialReference))
                {
                    obj = ArcGIS.Core.Geometry.SpatialReferenceBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Internal.CIM.ProjectedCoordinateSystem) ||
                  type == typeof(ArcGIS.Core.Internal.CIM.GeographicCoordinateSystem))
                {
                    // Coordinate systems are parsed as a SpatialReference and then converted with
                    // ToCIMSpatialReference; if the result is not the requested one of the two
                    // types, the as T cast gives null.
                    obj = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCIMSpatialReference
                                  (ArcGIS.Core.Geometry.SpatialReferenceBuilder.FromJson(json_str)) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Envelope))
                {
                    obj = ArcGIS.Core.Geometry.EnvelopeBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.MapPoint))
                {
                    obj = ArcGIS.Core.Geometry.MapPointBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Polygon))
                {
                    obj = ArcGIS.Core.Geometry.PolygonBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Polyline))
                {
                    obj = ArcGIS.Core.Geometry.PolylineBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Multipoint))
                {
                    obj = ArcGIS.Core.Geometry.MultipointBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.GeometryBag))
                {
                    obj = ArcGIS.Core.Geometry.GeometryBagBuilder.FromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Geometry))
                {
                    obj = ArcGIS.Core.Geometry.GeometryBuilder<ArcGIS.Core.Geometry.Geometry>.FromJsonInternal(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.Unit) || 
                    type == typeof(ArcGIS.Core.Geometry.LinearUnit) || 
                    type == typeof(ArcGIS.Core.Geometry.AreaUnit) || 
                    type == typeof(ArcGIS.Core.Geometry.AngularUnit))
                {
                    // All four unit types share one parser, and the as T cast gives null when the
                    // parsed unit is not an instance of the requested type.
                    obj = ArcGIS.Core.Geometry.Unit.ConstructFromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Geometry.CompositeGeographicTransformation) || type == typeof(ArcGIS.Core.Geometry.GeographicTransformation) ||
                        type == typeof(ArcGIS.Core.Geometry.CompositeHVDatumTransformation) || type == typeof(ArcGIS.Core.Geometry.DatumTransformation))
                {
                    obj = ArcGIS.Core.Geometry.DatumTransformation.CreateFromJson(json_str) as T;
                }
                else if (type == typeof(ArcGIS.Core.Internal.CIM.Field))
                {
                    // The native field handle is wrapped and converted into a managed Field first,
                    // and its reference is dropped only afterwards.
                    IntPtr fieldHandle = ArcGIS.Core.Internal.Interop.CIMSerialization.JSONToField(json_str);
                    obj = ArcGIS.Core.Internal.CIM.Field.FromField(ArcGIS.Core.Data.Field.GetFieldFromHandle(fieldHandle)) as T;
                    ArcGIS.Core.Internal.Interop.Unknown.DecrementReference(fieldHandle);
                }
                else if (type.IsSubclassOf(typeof(CIMObject)))
                {
                    obj = CIMObject.FromJson(json_str) as T;
                }
                return obj;
            }
            catch (Exception)
            {
                // The object could not be deserialized
                return null;
            }
        }

        #endregion Object

        #region PropertySetItem

        // Object Properties
        static internal class PropertySetConstants
        {
            /// <summary>
            /// Literal key and value strings of the property-set JSON encoding.
            /// </summary>
            public const string Type = "PropertySet";
            public const string Items = "propertySetItems";
            public const string ArrayType = "array";
            public const string ValueType = "valueType";
            public const string String = "string";
            public const string Values = "values";
            public const string Number = "number";
        }

        private static object TryDeserializeArrayForPropertySet(JObject jObject)
        {
            var type = jObject.TryGetStringMember(TypePropertyName);
            // Recognises only objects shaped {"type":"array","valueType":"string" or
            // "number","values":[...]}. The string comparisons are exact and case-sensitive, and
            // any other shape returns null.
            if (type != PropertySetConstants.ArrayType)
                return null;

            var valueType = jObject.TryGetStringMember(PropertySetConstants.ValueType);
            if (valueType == PropertySetConstants.String)
            {
                return jObject.TryGetSimpleArrayMember<string>(PropertySetConstants.Values);
            }
            else if (valueType == PropertySetConstants.Number)
            {
                // Number values are read as an int array.
                return jObject.TryGetSimpleArrayMember<int>(PropertySetConstants.Values);
            }
            return null;
        }

        public static object GetObjectForPropertySetOrArray(JToken jToken, JsonDeserializationSettings settings)
        {
            switch (jToken.Type)
            {
                case JTokenType.Integer:
                    var longval = jToken.Value<long>();
                    // Integers that fit in 32 bits come back as int and larger ones as long: 42
                    // gives int 42, while 3000000000 gives a long.
                    if (Int32.MinValue <= longval && longval <= Int32.MaxValue)
                        return (int)longval;

                    return longval;
                case JTokenType.Float:
                    return jToken.Value<double>();
                case JTokenType.String:
                    return jToken.Value<string>();
                case JTokenType.Boolean:
                    return jToken.Value<bool>();
                // Date tokens appear when Newtonsoft recognised a date string while parsing.
                case JTokenType.Date:
                    return jToken.Value<DateTime>();
                case JTokenType.Object:
                    var jObject = jToken.Value<JObject>();
                    // A typed CIM object is tried first, so an object whose type key names a known
                    // class wins over the array encoding.
                    var cimObj = TryDeserializeCIMObject(jObject, settings);
                    if (cimObj != null)
                        return cimObj;

                    var arrayObj = TryDeserializeArrayForPropertySet(jObject);
                    if (arrayObj != null)
                        return arrayObj;

                    return null;
                default:
                    // JSON null, arrays and any other token kind become null, as do objects that
                    // match neither shape above.
                    return null;
            }
        }
        #endregion PropertySetItem

        #endregion Low-level retrievers. Used by the property value extractors above

        #endregion Property value extractors


    }
}
