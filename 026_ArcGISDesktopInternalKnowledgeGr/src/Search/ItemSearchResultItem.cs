using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// One entity or relationship found by an item search: its caption and its properties, each with the
  /// value as shown and as the graph gave it.
  /// </summary>
  public class ItemSearchResultItem : PropertyChangedBase
  {
    private bool _isSelected;

    public ItemSearchResultItem(string caption, QueryResultValue_NamedObject item, IEnumerable<PropertyValueInfo> properties)
    {
      Caption = caption;
      Item = item;
      Properties = properties.ToList();
    }

    public string Caption { get; }

    public QueryResultValue_NamedObject Item { get; }

    public List<PropertyValueInfo> Properties { get; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    /// <summary>The properties of a graph row's entity or relationship, named as the graph names them.</summary>
    internal static IEnumerable<PropertyValueInfo> ReadProperties(IGraphNamedObjectValue namedObject)
    {
      if (namedObject == null)
        yield break;
      namedObject.GetAllWithDataType(out var names, out var values, out var dataTypes);
      for (int i = 0; i < names.Length; i++)
      {
        var value = values.GetValue(i);
        var dataType = (esriGraphDataValueType)dataTypes.GetValue(i);
        yield return new PropertyValueInfo((string)names.GetValue(i), QueryResultRow.GetValue_NoNamedObjects(value, dataType).ToString("D"), true, value);
      }
    }
  }
}
