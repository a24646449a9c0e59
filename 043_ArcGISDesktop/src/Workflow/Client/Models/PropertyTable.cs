using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Properties that define the attributes and values in a table or a topic related to a job
  /// </summary>
  public class PropertyTable
  {
    /// <summary>
    /// Gets the table name.
    /// </summary>
    /// <value>
    /// The table name.
    /// </value>
    [JsonProperty]
    public string TableName { get; internal set; }

    /// <summary>
    /// Gets the properties.
    /// </summary>
    /// <value>
    /// The properties.
    /// </value>
    [JsonProperty]
    public List<JobProperty> Properties { get; internal set; }
  }
}
