using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Project info for opening an ArcGIS Pro project.
  /// </summary>
  public class ProjectInfo
  {
    /// <summary>
    /// Project type. Currently, only FILE is supported.
    /// </summary>
    [JsonProperty]
    public ProjectType Type { get; internal set; }

    /// <summary>
    /// Project path.
    /// </summary>
    [JsonProperty]
    public string Path { get; internal set; }

    /// <summary>
    /// Gets the type of the portal.
    /// </summary>
    /// <value>
    /// The type of the portal.
    /// </value>
    [JsonProperty]
    public PortalType? PortalType { get; internal set; }

    /// <summary>
    /// Gets the URL to the portal where the project item is hosted.
    /// </summary>
    /// <value>
    /// The portal URL.
    /// </value>
    [JsonProperty]
    public string PortalUrl { get; internal set; }

    /// <summary>
    /// The item id of the project item.
    /// </summary>
    [JsonProperty]
    public string ItemId { get; internal set; }

    /// <summary>
    /// The job version item alias.
    /// </summary>
    [JsonProperty]
    public string ItemAlias { get; internal set; }
  }
}
