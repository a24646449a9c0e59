using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A processing task that has run on a project, as the project's processing state keeps it
    /// (read through ProcessedTaskArrayJsonConverter, which keeps the ids it doesn't know).
    /// </summary>
    internal class ProcessedTask
    {
        [JsonProperty("id")]
        public OMProcessingTaskId ProcessedTaskId { get; set; }

        [JsonProperty("time")]
        public DateTime? CompletedTime { get; set; }

        public static ProcessedTask Create(OMProcessingTaskId taskId)
        {
            return new ProcessedTask() { ProcessedTaskId = taskId, CompletedTime = DateTime.Now };
        }
    }

    /// <summary>
    /// A processed task whose id this version doesn't know; its stored id is kept so that a later
    /// version reads it again.
    /// </summary>
    internal class UnknownProcessedTask : ProcessedTask
    {
        public UnknownProcessedTask()
        {
            ProcessedTaskId = OMProcessingTaskId.Unknown;
        }

        [JsonProperty("unk")]
        public string UnknownTaskId { get; set; }
    }
}
