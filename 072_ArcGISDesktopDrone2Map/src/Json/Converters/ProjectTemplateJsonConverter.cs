using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Json.Converters
{
    /// <summary>
    /// Stores a template as its Id string only and looks it up again by Id when loading.
    /// </summary>
    class ProjectTemplateJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Drone2MapTemplate).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Only Id is written, so template contents are not part of the saved file. FromId must be
        /// able to resolve every Id that gets written here.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var template = value as Drone2MapTemplate;
            if (template != null)
                writer.WriteValue(template.Id);
            else
                writer.WriteNull();
        }

        public override bool CanRead => true;

        /// <summary>
        /// Reads the raw token value. A null token passes null to FromId.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Drone2MapTemplate.FromId(reader.Value?.ToString());
        }
    }

    /// <summary>
    /// Spatial reference json converts stored as a string
    /// </summary>
    class SpatialReferenceJsonConverter : JsonConverter
    {

        /// <summary>
        /// True if the type can be converted to this type
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // IsAssignableFrom also lets subclasses of SpatialReference use this converter.
            return typeof(ArcGIS.Core.Geometry.SpatialReference).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Writes the value to a Json value
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ArcGIS.Core.Geometry.SpatialReference item = value as ArcGIS.Core.Geometry.SpatialReference;
            if (item != null)
            {
                // The spatial reference is embedded as its JSON text inside a JSON string, not as
                // a nested object.
                var json = item.ToJson();
                try
                {
                    // A failed write is logged and rethrown so the save does not continue.
                    writer.WriteValue(json);
                }
                catch(Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(SpatialReferenceJsonConverter), nameof(WriteJson));
                    throw;
                }

            }
            else
                writer.WriteNull();
        }

        /// <summary>
        /// Indicates whether this converter should be used
        /// </summary>
        public override bool CanRead => true;

        /// <summary>
        /// Convert from json for the value
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            ArcGIS.Core.Geometry.SpatialReference result = null;
            try
            {
                // Only string tokens are parsed. Null, empty or whitespace strings, and tokens of
                // any other kind, give a null spatial reference.
                if ((reader != null) && (reader.TokenType == JsonToken.String))
                {
                    string json = reader.Value?.ToString();
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        result = ArcGIS.Core.Geometry.SpatialReferenceBuilder.FromJson(json);
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error($"Could not convert JSON spatial reference with value {reader}", nameof(SpatialReferenceJsonConverter), nameof(ReadJson));
                Drone2MapLogger.Error(ex, nameof(SpatialReferenceJsonConverter), nameof(ReadJson));
            }

            return result;

        }
    }
}
