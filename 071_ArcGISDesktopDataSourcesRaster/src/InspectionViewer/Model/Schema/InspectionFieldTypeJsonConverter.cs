using System;
using ArcGIS.Core.Data;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// Stores an inspection field type by its geodatabase field type's name and reads it back as
    /// InspectionSchemaUtil's instance of that type (null for a name no inspection field takes).
    /// </summary>
    internal sealed class InspectionFieldTypeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(InspectionFieldAttributeType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is InspectionFieldAttributeType fieldType)
                writer.WriteValue(fieldType.FieldType.ToString());
            else
                writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value is string name && Enum.TryParse(name, out FieldType fieldType))
                return InspectionSchemaUtil.FromFieldType(fieldType);
            return null;
        }
    }
}
