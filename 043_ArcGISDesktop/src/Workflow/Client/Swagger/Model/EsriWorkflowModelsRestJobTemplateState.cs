using System;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// Gets or sets the state
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestJobTemplateState
    {
        /// <summary>
        /// Enum Draft for value: Draft
        /// </summary>
        [EnumMember(Value = "Draft")]
        Draft = 1,

        /// <summary>
        /// Enum Active for value: Active
        /// </summary>
        [EnumMember(Value = "Active")]
        Active = 2,

        /// <summary>
        /// Enum Retired for value: Retired
        /// </summary>
        [EnumMember(Value = "Retired")]
        Retired = 3

    }

}
