using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Portal item to be imported into ArcGIS Pro.
  /// </summary>
  public partial class PortalItem
  {
    /// <summary>
    /// Item name
    /// </summary>
    [JsonProperty]
    public string Name { get; internal set; }

    /// <summary>
    /// Item type.
    /// </summary>
    [JsonProperty]
    public PortalItemType ItemType { get; internal set; }

    /// <summary>
    /// Item url.
    /// </summary>
    [JsonProperty]
    public string Url { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether version needs to be repointed to the correct branch version for the job.
    /// </summary>
    /// <value>
    /// <c>true</c> if [repoint version]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty]
    public bool RepointVersion { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether the item should be exported to the connected portal.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [export to portal]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty]
    internal bool ExportToPortal { get; set; }
  }
}
