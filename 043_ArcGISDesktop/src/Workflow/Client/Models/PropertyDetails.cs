using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Name and value pair for a codedValue domain
  /// </summary>
  public class NameValuePair
  {
    /// <summary>
    /// Gets the name used for display.
    /// </summary>
    /// <value>
    /// The name used for display.
    /// </value>
    [JsonProperty]
    public string Name { get; internal set; }

    /// <summary>
    /// Gets the actual value. The type of the value is delegated by dataType.
    /// </summary>
    /// <value>
    /// The actual value.
    /// </value>
    [JsonProperty]
    public string Value { get; internal set; }
  }

  /// <summary>
  /// Property details for a property associated with a job.
  /// </summary>
  public class PropertyDetails
  {
    /// <summary>
    /// Property identifier.
    /// </summary>
    [JsonProperty]
    public string Identifier { get; internal set; }

    /// <summary>
    /// Property alias.
    /// </summary>
    [JsonProperty]
    public string Alias { get; internal set; }

    /// <summary>
    /// Whether the property is required. 
    /// </summary>
    [JsonProperty]
    public bool Required { get; internal set; }

    /// <summary>
    /// Property value. The default value will be used if no value is set.
    /// </summary>
    [JsonProperty]
    public string Value { get; internal set; }

    /// <summary>
    /// Data type of the property value.
    /// </summary>
    [JsonProperty]
    public DataType DataType { get; internal set; }

    /// <summary>
    /// Gets the order of the property.
    /// </summary>
    /// <value>
    /// The order.
    /// </value>
    [JsonProperty]
    public int Order { get; internal set; }

    /// <summary>
    /// Gets the unique identifier for the property.
    /// </summary>
    /// <value>
    /// The unique identifier.
    /// </value>
    [JsonProperty]
    public string UniqueId { get; internal set; }
  }
}
