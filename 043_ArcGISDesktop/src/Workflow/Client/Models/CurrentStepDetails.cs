using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Current step info.
  /// </summary>
  public class CurrentStepDetails
  {
    /// <summary>
    /// Step id.
    /// </summary>
    [JsonProperty]
    public string StepId { get; internal set; }

    /// <summary>
    /// Step name.  You do not have to name your custom steps; however, if you choose to name them they must match the name used in the ArcGIS Workflow Manager Diagram.
    /// </summary>
    [JsonProperty]
    public string StepName { get; internal set; }

    /// <summary>
    /// Name of the user the step is assigned to.
    /// </summary>
    [JsonProperty]
    public string AssignedTo { get; internal set; }

    /// <summary>
    /// Whether the step is assigned to a user, a group or is unassigned.
    /// </summary>
    [JsonProperty]
    public AssignedType AssignedType { get; internal set; }

    /// <summary>
    /// Whether the step can be skipped.
    /// </summary>
    [JsonProperty]
    public bool CanSkip { get; internal set; }

    /// <summary>
    /// Whether the step is put on hold manually.
    /// </summary>
    [JsonProperty]
    public bool ManualHold { get; internal set; }

    /// <summary>
    /// Gets the scheduled time when the job will release from hold.
    /// </summary>
    /// <value>
    /// The scheduled time when the job will release from hold.
    /// </value>
    [JsonProperty]
    public DateTime? HoldScheduledRelease { get; internal set; }

    /// <summary>
    /// Whether there are job dependencies or output integrations. The returned value is not affected by whether the dependencies or integrations are configured to hold the job or not.
    /// </summary>
    [JsonProperty]
    public bool Dependencies { get; internal set; }
  }
}
