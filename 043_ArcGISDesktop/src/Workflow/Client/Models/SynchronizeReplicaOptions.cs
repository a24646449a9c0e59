using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Options for synchronizing with the parent replica.
  /// </summary>
  public class SynchronizeReplicaOptions
  {
    /// <summary>
    /// Whether to synchronize with the parent at the start of the step.
    /// </summary>
    [JsonProperty]
    public bool Start { get; internal set; }

    /// <summary>
    /// Whether to synchronize with the parent at the end of the step.
    /// </summary>
    [JsonProperty]
    public bool Finish { get; internal set; }
  }
}
