namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents settings used during json deserialization
  /// </summary>
  public class JsonDeserializationSettings
  {
  }
}
