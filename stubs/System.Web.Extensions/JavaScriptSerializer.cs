// Stand-in for System.Web.Script.Serialization.JavaScriptSerializer (System.Web.Extensions): the members
// the program calls, on System.Text.Json. As the original does, a JSON object read into an object-typed
// place becomes a Dictionary<string, object>, an array an ArrayList, a number an int, long or decimal.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System.Web.Script.Serialization
{
  public class JavaScriptSerializer
  {
    /// <summary>
    /// Public fields are left out in this stub, as System.Text.Json skips fields by default, unlike
    /// JavaScriptSerializer, which reads and writes public fields as well as properties.
    /// </summary>
    private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
    {
      Converters = { new ObjectConverter() },
      PropertyNameCaseInsensitive = true,
    };

    /// <summary>The longest JSON text read or written; a longer one is refused.</summary>
    public int MaxJsonLength { get; set; } = 2097152;

    public T Deserialize<T>(string input)
    {
      if (input != null && input.Length > MaxJsonLength)
        throw new ArgumentException("The JSON text is longer than MaxJsonLength.", nameof(input));
      return JsonSerializer.Deserialize<T>(input, _options);
    }

    public string Serialize(object obj)
    {
      // DateTime values come out as ISO 8601 text in this stub, unlike JavaScriptSerializer, which
      // writes them in its \/Date(milliseconds)\/ form.
      string json = JsonSerializer.Serialize(obj, obj?.GetType() ?? typeof(object), _options);
      if (json.Length > MaxJsonLength)
        throw new InvalidOperationException("The JSON text is longer than MaxJsonLength.");
      return json;
    }

    private sealed class ObjectConverter : JsonConverter<object>
    {
      public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
      {
        switch (reader.TokenType)
        {
          case JsonTokenType.StartObject:
            var dictionary = new Dictionary<string, object>();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
              string name = reader.GetString();
              reader.Read();
              dictionary[name] = Read(ref reader, typeof(object), options);
            }
            return dictionary;
          case JsonTokenType.StartArray:
            var list = new ArrayList();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
              list.Add(Read(ref reader, typeof(object), options));
            return list;
          case JsonTokenType.String:
            return reader.GetString();
          case JsonTokenType.Number:
            if (reader.TryGetInt32(out int i))
              return i;
            if (reader.TryGetInt64(out long l))
              return l;
            return reader.TryGetDecimal(out decimal d) ? d : reader.GetDouble();
          case JsonTokenType.True:
            return true;
          case JsonTokenType.False:
            return false;
          default:
            return null;
        }
      }

      public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
      {
        if (value == null)
        {
          writer.WriteNullValue();
          return;
        }
        if (value.GetType() == typeof(object))
        {
          writer.WriteStartObject();
          writer.WriteEndObject();
          return;
        }
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
      }
    }
  }
}
