using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Lets a JSON serializer write and read a CIM object member in the CIM's own JSON form (with
  /// its "type" member), as the object's ToJson writes it.
  /// </summary>
  internal class CIMObjectConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(CIMObject).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value is CIMObject cimObject)
        writer.WriteRawValue(cimObject.ToJson());
      else
        writer.WriteNull();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      JToken token = JToken.Load(reader);
      return token is JObject jObject ? JsonUtils.DeserializeCIMObject<CIMObject>(jObject, null) : null;
    }
  }

  /// <summary>
  /// The same for arrays of CIM definitions (the layer, map and table definitions of a document).
  /// </summary>
  internal class CIMDefinitionConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(CIMDefinition[]).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (!(value is CIMDefinition[] definitions))
      {
        writer.WriteNull();
        return;
      }
      writer.WriteStartArray();
      foreach (CIMDefinition definition in definitions)
      {
        if (definition == null)
          writer.WriteNull();
        else
          writer.WriteRawValue(definition.ToJson());
      }
      writer.WriteEndArray();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      JToken token = JToken.Load(reader);
      if (!(token is JArray array))
        return null;
      var definitions = new List<CIMDefinition>(array.Count);
      foreach (JToken item in array)
        definitions.Add(item is JObject jObject ? JsonUtils.DeserializeCIMObject<CIMObject>(jObject, null) as CIMDefinition : null);
      return definitions.ToArray();
    }
  }
}
