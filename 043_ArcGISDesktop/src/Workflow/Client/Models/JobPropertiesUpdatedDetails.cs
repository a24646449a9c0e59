using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Details of the properties updated by the job message listener for the xxxxxUpdated (xxx => Job, Jobs) messages returned by the client.
  /// </summary>
  public class JobPropertiesUpdatedDetails
  {
    /// <summary>
    /// The properties associated with the job.
    /// </summary>
    [JsonProperty]
    public List<JobProperty> JobProperties { get; internal set; }

    /// <summary>
    /// The property tables associated with the job.
    /// </summary>
    [JsonProperty]
    public List<PropertyTable> ExtendedProperties { get; internal set; }
  }
}
