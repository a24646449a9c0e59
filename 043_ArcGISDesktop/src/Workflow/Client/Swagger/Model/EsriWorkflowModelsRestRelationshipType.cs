using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// Relationship type between the source and the target feature layers or tables.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestRelationshipType
    {
        /// <summary>
        /// Source supports a single primary key reference (optional) by a target.
        /// </summary>
        [EnumMember(Value = "OneToOne")]
        OneToOne = 1,

        /// <summary>
        /// Source supports multiple target records having a relationship with it.
        /// </summary>
        [EnumMember(Value = "OneToMany")]
        OneToMany = 2
    }
}
