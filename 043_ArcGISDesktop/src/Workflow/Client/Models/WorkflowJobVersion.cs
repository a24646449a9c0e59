namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Version for a job in a WorkflowJob object.
  /// </summary>
  public class WorkflowJobVersion
  {
    /// <summary>
    /// Friendly name of the version.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// URL of the version.
    /// </summary>
    public string Url { get; set; }
    
    /// <summary>
    /// Version ID.
    /// </summary>
    public string VersionId { get; set; }
    
    /// <summary>
    /// Layer item id of the version.
    /// </summary>
    public string LayerItemId { get; set; }

    /// <summary>
    /// Private URL of the version.
    /// </summary>
    public string PrivateUrl { get; set; }

    /// <summary>
    /// Name of the Replica
    /// </summary>
    public string ReplicaName { get; set; }

    /// <summary>
    /// Id of the Replica
    /// </summary>
    public string ReplicaId { get; set; }

    /// <summary>
    /// URL of the replicated version on ArcGIS Server
    /// </summary>
    public string ReplicaLocation { get; set; }

    /// <summary>
    /// URL of replicated version available to Pro
    /// </summary>
    public string ProReplicaLocation { get; set; }
  }
}
