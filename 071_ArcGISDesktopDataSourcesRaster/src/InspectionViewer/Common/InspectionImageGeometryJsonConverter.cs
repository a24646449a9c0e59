using System;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common
{
    /// <summary>
    /// Stores an entry's geometry as the geometry's own JSON object (with its spatial reference) and
    /// reads it back through the geometry engine.
    /// </summary>
    internal sealed class InspectionImageGeometryJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(Geometry).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is Geometry geometry)
                writer.WriteRawValue(geometry.ToJson());
            else
                writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var json = JToken.Load(reader).ToString(Formatting.None);
            return GeometryEngine.Instance.ImportFromJson(JsonImportFlags.JsonImportDefaults, json);
        }
    }
}
