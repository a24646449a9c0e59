using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Current step info.
  /// </summary>
  public class StepState
  {
    /// <summary>
    /// Step id.
    /// </summary>
    [JsonProperty]
    public string StepId { get; internal set; }

    /// <summary>
    /// Step name.
    /// </summary>
    [JsonProperty]
    public string StepName { get; internal set; }

    /// <summary>
    /// Name of the user or group the step is assigned to.
    /// </summary>
    [JsonProperty]
    public string AssignedTo { get; internal set; }

    /// <summary>
    /// Whether the step is assigned to a group or a user.
    /// </summary>
    [JsonProperty]
    public AssignedType AssignedType { get; internal set; }

    /// <summary>
    /// Whether the step can be skipped.
    /// </summary>
    [JsonProperty]
    public bool CanSkip { get; internal set; }

    /// <summary>
    /// The message.
    /// </summary>
    [JsonProperty]
    internal JObject Message { get; set; }

    /// <summary>
    /// The job message object.
    /// </summary>
    public JobMessage MessageDetails { get; internal set; }
  }
}
