using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// Available actions to perform on a job step.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestJobActionType
    {
        /// <summary>
        /// Start the current job step.
        /// </summary>
        [EnumMember(Value = "Run")]
        Run = 1,

        /// <summary>
        /// Finish the current job step.
        /// </summary>
        [EnumMember(Value = "Finish")]
        Finish = 2,

        /// <summary>
        /// Stop the running current job step.
        /// </summary>
        [EnumMember(Value = "Stop")]
        Stop = 3
    }
}
