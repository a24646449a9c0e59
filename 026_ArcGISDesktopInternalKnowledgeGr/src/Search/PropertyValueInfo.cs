namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// A property of a search result as shown: its name, its value as text, the value as read, and
  /// whether the data model declares the property.
  /// </summary>
  public class PropertyValueInfo
  {
    public PropertyValueInfo(string propertyName, string propertyValue, bool isInDataModel, object originalValue = null)
    {
      PropertyName = propertyName;
      PropertyValue = propertyValue;
      IsInDataModel = isInDataModel;
      OriginalValue = originalValue;
    }

    public string PropertyName { get; }

    public string PropertyValue { get; }

    public bool IsInDataModel { get; }

    public object OriginalValue { get; }
  }
}
