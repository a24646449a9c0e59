using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// Available result statuses.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum EsriWorkflowModelsRestJobActionStepStatus
    {
        /// <summary>
        /// Action performed successfully.
        /// </summary>
        [EnumMember(Value = "Success")]
        Success = 1,

        /// <summary>
        /// There is no active step.
        /// </summary>
        [EnumMember(Value = "NoActiveStep")]
        NoActiveStep = 2,

        /// <summary>
        /// The active step is already executing.
        /// </summary>
        [EnumMember(Value = "AlreadyExecuting")]
        AlreadyExecuting = 3,

        /// <summary>
        /// The active step is assigned to a different user.
        /// </summary>
        [EnumMember(Value = "AssignedToDifferentUser")]
        AssignedToDifferentUser = 4,

        /// <summary>
        /// The job is closed.
        /// </summary>
        [EnumMember(Value = "JobClosed")]
        JobClosed = 5,

        /// <summary>
        /// The specified step is not the current step.
        /// </summary>
        [EnumMember(Value = "StepNotCurrent")]
        StepNotCurrent = 6,

        /// <summary>
        /// There is no started step to be finished.
        /// </summary>
        [EnumMember(Value = "NoStartedStep")]
        NoStartedStep = 7,

        /// <summary>
        /// No paths to step matched the specified path name.
        /// </summary>
        [EnumMember(Value = "NoMatchingPaths")]
        NoMatchingPaths = 8,

        /// <summary>
        /// The active step is not executing.
        /// </summary>
        [EnumMember(Value = "NotRunning")]
        NotRunning = 9
    }
}
