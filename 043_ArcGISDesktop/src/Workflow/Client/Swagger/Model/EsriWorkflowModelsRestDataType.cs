using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// The data type of a job parameter.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestDataType
    {
        /// <summary>
        /// An element containing text or a combination of text and numbers.
        /// </summary>
        [EnumMember(Value = "String")]
        String = 1,

        /// <summary>
        /// An element containing integers.
        /// </summary>
        [EnumMember(Value = "Integer")]
        Integer = 2,

        /// <summary>
        /// An element containing a date value.
        /// </summary>
        [EnumMember(Value = "DateTime")]
        DateTime = 3,

        /// <summary>
        /// An element containing a date-only value.
        /// </summary>
        [EnumMember(Value = "DateOnly")]
        DateOnly = 4,

        /// <summary>
        /// An element containing a time-only value.
        /// </summary>
        [EnumMember(Value = "TimeOnly")]
        TimeOnly = 5,

        /// <summary>
        /// An element containing a timestamp offset value.
        /// </summary>
        [EnumMember(Value = "TimestampOffset")]
        TimestampOffset = 6,

        /// <summary>
        /// An element containing Boolean values (false or true).
        /// </summary>
        [EnumMember(Value = "Boolean")]
        Boolean = 7,

        /// <summary>
        /// An element containing floating point numbers.
        /// </summary>
        [EnumMember(Value = "Double")]
        Double = 8,

        /// <summary>
        /// Unknown or unsupported data type.
        /// </summary>
        [EnumMember(Value = "Unknown")]
        Unknown = 9
    }
}
