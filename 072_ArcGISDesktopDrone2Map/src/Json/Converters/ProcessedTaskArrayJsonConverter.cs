using System;

using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Json.Converters
{
  public class ProcessedTaskArrayJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value == null)
      {
        // Explicitly write null
        writer.WriteNull();
        return;
      }

      // Just serialize it - the default would do this.
      serializer.Serialize(writer, value);
    }

    private ProcessedTask ParseProcessedTask(JObject obj, JsonSerializer serializer)
    {
      // Check for "id" first
      if (obj == null || !obj.TryGetValue("id", out JToken idToken) || idToken == null)
      {
        return null;
      }

      // A JSON null id becomes an empty string, which does not resolve and so falls through to the
      // placeholder.
      string idValue = idToken.Value<string>() ?? string.Empty;
      OMProcessingTaskId? taskId = OMTaskUtils.Instance.ToProcessingStateEnum(idValue);

      // If the id is a known task id, create the proper ProcessedTask derived class.
      if (taskId.HasValue)
      {
        bool createdSandarizedProcessedTaskObject = false;
        // Special case - handle "Unknown" seperately.
        if (idValue.Equals("Unknown"))
        {
          // Inside Unknown, there should be an "id" with an actual process task kind (e.g. "Processed01")
          // Try to cast as UnknownProcessedTask
          try
          {
            // The nested object's own "UnknownTaskId" names the step that was unknown when saved;
            // if this build now recognises it, a typed task replaces the placeholder.
            var unknownProcessedTask = obj.ToObject<UnknownProcessedTask>(serializer);

            // Check for a non-empty string, e.g. "Processed01"
            if (!string.IsNullOrWhiteSpace(unknownProcessedTask?.UnknownTaskId))
            {
              // Get the task id if there is one
              OMProcessingTaskId? unknownTaskId = OMTaskUtils.Instance.ToProcessingStateEnum(unknownProcessedTask.UnknownTaskId);

              // If we have the id, we can create the task from it.
              if (unknownTaskId != null)
              {
                //Check if the new id is a known task. (e.g. Unknown: GeoRef instead of ClipCameraModel)
                var knownProcessedTask = ProcessedTask.Create(unknownTaskId.Value);
                createdSandarizedProcessedTaskObject = true;
                return knownProcessedTask;
              }

              // Otherwise, return UnknownProcessedTask
              return new UnknownProcessedTask() { UnknownTaskId = unknownProcessedTask.UnknownTaskId };
            }
          }
          catch (Exception ex)
          {
            Drone2MapLogger.Error(ex, nameof(ProcessedTaskArrayJsonConverter), nameof(ParseProcessedTask), ServiceContracts.ApplicationLoggerType.Main);
          }
        }

        if (!createdSandarizedProcessedTaskObject)
        {
          // Reached for known ids, and for "Unknown" entries whose inner id is blank or whose
          // nested parse threw; the serializer picks the concrete type.
          var typedStatus = obj.ToObject<ProcessedTask>(serializer);
          return typedStatus;
        }
      }

      // Ids this build cannot resolve become a placeholder that keeps the raw id, so newer
      // projects still load rather than fail.
      return new UnknownProcessedTask() { UnknownTaskId = idValue };
    }

    public override object ReadJson(JsonReader reader, Type objectType,
        object existingValue, JsonSerializer serializer)
    {
      try
      {

        // load JObject from stream
        JObject jObject = JObject.Load(reader);

        // Does the object have the "id" property?
        if (jObject != null && jObject.ContainsKey("id"))
        {
          return ParseProcessedTask(jObject, serializer);
        }
      }
      catch (Exception e)
      {
        // Any read failure is logged and yields null for this entry instead of aborting the whole
        // project load.
        Drone2MapLogger.Error(e, nameof(ReadJson), nameof(ProcessedTaskArrayJsonConverter), ServiceContracts.ApplicationLoggerType.Main);
      }


      // Objects without an "id" property also come back as null.
      return null;
    }

    public override bool CanConvert(Type objectType)
    {
      // Matches ProcessedTask and every derived type, so this converter handles each element of
      // the array.
      return typeof(ProcessedTask).IsAssignableFrom(objectType);
    }
  }
}
