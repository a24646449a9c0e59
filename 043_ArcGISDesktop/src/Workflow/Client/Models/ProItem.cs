using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// ArcGIS Pro item name to open.
  /// </summary>
  public class ProItem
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
    public ProItemType ItemType { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether version needs to be repointed to the correct branch version for the job.
    /// </summary>
    /// <value>
    /// <c>true</c> if [repoint version]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty]
    public bool RepointVersion { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether version needs to be reset on the main stream to remove the change tracking.
    /// </summary>
    /// <value>
    /// <c>true</c> if [reset version]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty]
    public bool ResetVersion { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether the map should be exported to the connected portal as part of the map sync.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [export to portal]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty]
    internal bool ExportToPortal { get; set; }

    /// <summary>
    /// Gets or sets the default map path.
    /// </summary>
    /// <value>
    /// The default map path. E.g., C:\Projects\MyProject\Data\BasemapsTopographic.mapx:Basemaps - Topographic
    /// </value>
    [JsonProperty]
    public string DefaultMapPath { get; internal set; }

    /// <summary>
    /// Gets or sets whether to close items. Items to open in the same project are closed prior to opening. The default is true.
    /// </summary>
    /// <value>
    /// The close item.
    /// </value>
    [JsonProperty]
    public bool? CloseItem { get; internal set; } = true; 
  }
}
