using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Options for user defined assignment in a LockJob message.
  /// </summary>
  public class UserDefinedAssignmentOptions
  {
    /// <summary>
    /// Gets or sets the group id the job should be assigned to.
    /// </summary>
    /// <value>
    /// The group id.
    /// </value>
    [JsonProperty]
    public string GroupId { get; internal set; }
  }
}
