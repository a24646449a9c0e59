using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Property details for a property associated with a job.
  /// </summary>
  public class UpdateJobPropertyDetails : PropertyDetails
  {
    /// <summary>
    /// Gets the domain type for the property.
    /// </summary>
    /// <value>
    /// The domain type
    /// </value>
    [JsonProperty]
    public DomainType? DomainType { get; internal set; }
  }
}
