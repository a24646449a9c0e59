namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents settings used during json serialization
  /// </summary>
  public class JsonSerializationSettings
  {
    /// <summary>
    /// Specifies whether to set json formatting. 
    /// If this property is false, json serialization will be as compact as it gets. 
    /// It will remove all whitespace.
    /// When this property is true, we would not compactify the json result.
    /// 
    /// This property has no impact on the content of the json returned.
    /// </summary>
    public bool PrettyPrint { get; set; }

    /// <summary>
    /// Specifies whether primitive default values are left out of the json.
    /// </summary>
    public bool OmitDefaults { get; set; }

    /// <summary>
    /// By default output is indented and primitive default values are left out; set both to false
    /// to get compact output that keeps every value.
    /// </summary>
    public JsonSerializationSettings()
    {
      PrettyPrint = true;
      OmitDefaults = true;
    }
  }
}
