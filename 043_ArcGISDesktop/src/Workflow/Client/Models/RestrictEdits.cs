using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Restricting editing options.
  /// </summary>
  public class RestrictEdits
  {
    /// <summary>
    /// Gets the operator.
    /// </summary>
    /// <value>
    /// The operator.
    /// </value>
    [JsonProperty]
    public RestrictEditsOperator Operator { get; internal set; }

    /// <summary>
    /// Gets the buffer distance.
    /// </summary>
    /// <value>
    /// The buffer distance.
    /// </value>
    [JsonProperty]
    public double BufferDistance { get; internal set; }
  }
}
