using System;
using System.Reflection;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Json.Converters
{
    /// <summary>
    /// Allow deserialization of a IProjectOutput
    /// </summary>
    public class ProjectOutputArrayJsonConverter : JsonConverter
    {
        /// <summary>
        /// The serializer's current settings decide the shape of the output, including any type
        /// handling.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            //we don't necessarily know the type we are dealing with... just trust that
            // the current settings on the serializer will do the right thing
            serializer.Serialize(writer, value);
        }

        /// <summary>
        /// The engine chooses the concrete IProjectOutput type. Any exception is logged and the
        /// entry becomes null, so the load carries on.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                JObject obj = JObject.Load(reader);
                return Drone2MapModule.Instance.WorkspaceEngineInterface.ParseProjectOutputJson(obj, serializer, true);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "ReadJson", nameof(ProjectOutputArrayJsonConverter));
            }

            return null;

        }

        /// <summary>
        /// True if the type can be converted to this type
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            return typeof(IProjectOutput).IsAssignableFrom(objectType);
        }
    }
}
