/*
 * Converts JSON to and from nested IDictionary<string, object> trees for Json.NET. Reading
 * dispatches on the reader's current token: objects become Dictionary<string, object>, arrays
 * become List<object>, scalars come back as the reader's value, and dates become invariant
 * strings. Writing turns each value into a JToken only to learn its shape, then recurses through
 * dictionaries and enumerables. Both directions report exceptions through
 * DataSourcesRasterUtils.ProcessException and rethrow them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  class DictionaryConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(IDictionary<string, object>).IsAssignableFrom(objectType);
    }

    public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
    {
      // objectType and existingValue are ignored. The reader must already be on the value's first
      // token, and the result is whatever ReadValue builds from that token.
      return ReadValue(reader);
    }

    public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
    {
      WriteValue(writer, value);
    }

    #region Private Helper Methods

    /// <summary>
    /// Helper method for saving json value.
    /// </summary>
    /// <param name="writer">JsonWriter.</param>
    /// <param name="value">Object to be serialized.</param>
    private void WriteValue(JsonWriter writer, Object value)
    {
      try
      {
        if (value == null)
        {
          writer.WriteNull();
          return;
        }
        // FromObject serializes the whole value once, only to learn its shape; the original value,
        // not this token, is what gets written.
        var t = JToken.FromObject(value);
        switch (t.Type)
        {
          case JTokenType.Object:
            // WriteObject walks IDictionary<string, object>; any other object shape is written
            // through its JToken form.
            WriteObject(writer, value);
            break;
          case JTokenType.Array:
            // WriteArray walks any IEnumerable, including arrays of value types such as int[].
            WriteArray(writer, value);
            break;
          default:
            writer.WriteValue(value);
            break;
        }
      }
      catch (Exception exc)
      {
        // Write failures are reported and then rethrown.
        DataSourcesRasterUtils.ProcessException(GetType().Name, "WriteValue", exc, "");
        // A bare throw keeps the stack trace. Because writing recurses, one inner failure is
        // reported again by each enclosing WriteValue.
        throw;
      }
    }

    private void WriteArray(JsonWriter writer, Object value)
    {
      if (writer == null)
        return;

      // Strings never arrive here, since FromObject gives them a String token, so a string is not
      // written as an array of characters.
      var array = value as System.Collections.IEnumerable;
      if (array != null)
      {
        writer.WriteStartArray();
        foreach (Object o in array)
          WriteValue(writer, o);
        writer.WriteEndArray();
      }
    }

    private void WriteObject(JsonWriter writer, Object value)
    {
      if (writer == null)
        return;

      var obj = value as IDictionary<string, Object>;
      if (obj != null)
      {
        writer.WriteStartObject();
        foreach (KeyValuePair<string, Object> kvp in obj)
        {
          writer.WritePropertyName(kvp.Key);
          WriteValue(writer, kvp.Value);
        }
        writer.WriteEndObject();
      }
      else
      {
        // Other object shapes, such as plain classes or Dictionary<string, int>, are written from
        // a default-serializer JToken, so their nested values skip this converter's handling.
        JToken.FromObject(value).WriteTo(writer);
      }
    }

    /// <summary>
    /// Helper method for deserializing the JSON to a <see cref = "IDictionary&lt;String,Object&gt;" />.
    /// </summary>
    /// <param name="reader">The <see cref = "JsonReader" /> to read from.</param>
    private object ReadValue(JsonReader reader)
    {
      if (reader == null)
        return null;

      try
      {
        switch (reader.TokenType)
        {
          case JsonToken.StartObject:
            return ReadObject(reader);
          case JsonToken.StartArray:
            return ReadArray(reader);
          case JsonToken.Integer:
          case JsonToken.Float:
          case JsonToken.String:
          case JsonToken.Boolean:
          case JsonToken.Undefined:
          case JsonToken.Null:
            return reader.Value;
          case JsonToken.Date:
            var dt = (DateTime)reader.Value;
            // Dates reach here only when the reader parses date strings, and they are turned back
            // into strings. They get three fractional digits when milliseconds are nonzero and the
            // sortable "s" form otherwise; either way sub-millisecond ticks are dropped and no
            // zone designator is written.
            return dt.ToString(dt.Millisecond > 0 ? "yyyy-MM-ddTHH:mm:ss.fff" : "s", System.Globalization.CultureInfo.InvariantCulture);
          default:
            // Any other token, such as Bytes, StartConstructor or a stray end token, is rejected.
            throw new JsonSerializationException(String.Format("Unexpected token when converting IDictionary<string, object>: {0}", reader.TokenType));
        }
      }
      catch (Exception exc)
      {
        DataSourcesRasterUtils.ProcessException(GetType().Name, "ReadValue", exc, "");
        // Read errors are reported and then rethrown.
        throw;
      }
    }

    private Object ReadArray(JsonReader reader)
    {
      if (reader == null) throw new NullReferenceException();

      var list = new List<Object>();
      // ReadValue on a nested StartObject or StartArray consumes everything up to its matching end
      // token, so the next Read lands on the following element.
      while (reader.Read())
      {
        switch (reader.TokenType)
        {
          case JsonToken.EndArray:
            return list;
          case JsonToken.Comment:
            break;
          default:
            var v = ReadValue(reader);
            list.Add(v);
            break;
        }
      }

      throw new JsonSerializationException("Error reading IDictionary<string, object>");
    }

    private Object ReadObject(JsonReader reader)
    {
      var obj = new Dictionary<string, Object>();
      while (reader.Read())
      {
        switch (reader.TokenType)
        {
          case JsonToken.PropertyName:
            string propertyName = reader.Value.ToString();
            // The extra Read steps from the property name onto its value token so that ReadValue
            // can dispatch on it.
            if (!reader.Read())
            {
              throw new JsonSerializationException("Error reading IDictionary<string, object>");
            }
            var v = ReadValue(reader);
            // A repeated property name overwrites the earlier value, so the last one wins.
            obj[propertyName] = v;
            break;
          case JsonToken.EndObject:
            return obj;
          case JsonToken.Comment:
            break;
        }
      }

      throw new JsonSerializationException("Error reading IDictionary<string, object>");
    }   
    #endregion
  }
}
