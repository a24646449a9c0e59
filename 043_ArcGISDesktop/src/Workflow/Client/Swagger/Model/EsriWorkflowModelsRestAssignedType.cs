using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// The type of object that a job step is assigned to.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestAssignedType
    {
        /// <summary>
        /// Not assigned to any specific object.
        /// </summary>
        [EnumMember(Value = "Unassigned")]
        Unassigned = 1,

        /// <summary>
        /// Assigned to all members of a specified group.
        /// </summary>
        [EnumMember(Value = "Group")]
        Group = 2,

        /// <summary>
        /// Assigned to a user.
        /// </summary>
        [EnumMember(Value = "User")]
        User = 3
    }
}
