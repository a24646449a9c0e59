using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths
{
  public partial class PropertyFilterInfoModel
  {
    /// <summary>How many distinct values of the property are offered for the filter's value.</summary>
    internal const int PropertyValuesLimit = 1000;

    /// <summary>The distinct values of the filtered property in the graph, sorted, that the value list offers.</summary>
    public ObservableCollection<object> AvailablePropertyValues { get; } = new ObservableCollection<object>();

    /// <summary>
    /// Reads again the distinct values of the chosen property of the type (an entity type, or a
    /// relationship type when isEntityType is false); with no type or property the list is empty.
    /// </summary>
    public async Task RefreshPropertyValuesAsync(CIMWorkspaceConnection workspaceConnection, string typeName, bool isEntityType = true)
    {
      var values = string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(PropertyName) || workspaceConnection == null
        ? new List<object>()
        : await new PropertyValuesQuery(workspaceConnection).RunAsync(typeName, PropertyName, isEntityType);
      AvailablePropertyValues.Clear();
      foreach (var value in values)
        AvailablePropertyValues.Add(value);
      NotifyPropertyChanged(nameof(AvailablePropertyValues));
    }

    /// <summary>The value editor's format: date and time types get theirs, every other type none.</summary>
    public string DisplayFormatString => DataType switch
    {
      esriFieldType.esriFieldTypeDateOnly => Utilities.GetFormatStringForDateOnly(),
      esriFieldType.esriFieldTypeDate => Utilities.GetFormatStringForDateTime(),
      esriFieldType.esriFieldTypeTimeOnly => Utilities.GetFormatStringForTimeOnly(),
      esriFieldType.esriFieldTypeTimestampOffset => Utilities.GetFormatStringForDateTimeOffset(),
      _ => string.Empty,
    };

    /// <summary>
    /// Reads the saved openCypher filter text back into rows (the module's reading of what it wrote),
    /// put before the list's placeholder row; false, leaving the list as it was, when the text can't be read.
    /// </summary>
    public static bool TryRestorePropertyFilters(List<System.Tuple<string, esriFieldType>> properties, string propertyFiltersText,
      ObservableCollection<PropertyFilterInfoModel> propertyFilters)
    {
      List<PropertyFilterInfoModel> restored;
      try
      {
        restored = KnowledgeGraphModule.DeserializePropertyFilters(propertyFiltersText, properties).ToList();
      }
      catch (System.Exception)
      {
        return false;
      }
      int index = propertyFilters.Count > 0 && propertyFilters[propertyFilters.Count - 1].IsPlaceholder ? propertyFilters.Count - 1 : propertyFilters.Count;
      foreach (var propertyFilter in restored)
        propertyFilters.Insert(index++, propertyFilter);
      ValidatePropertyFilters(propertyFilters);
      return true;
    }

    /// <summary>One query of a property's distinct values: its rows' first column, collected until it is done.</summary>
    private sealed class PropertyValuesQuery : IKnowledgeGraphQueryCallback
    {
      private readonly QueryHelper _queryHelper;
      private readonly List<object> _values = new List<object>();
      private readonly TaskCompletionSource<List<object>> _done = new TaskCompletionSource<List<object>>();

      internal PropertyValuesQuery(CIMWorkspaceConnection workspaceConnection) => _queryHelper = new QueryHelper(this, workspaceConnection);

      internal async Task<List<object>> RunAsync(string typeName, string propertyName, bool isEntityType)
      {
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          _queryHelper.GetEntityOrRelationshipPropertyValuesByType(typeName, propertyName, PropertyValuesLimit, isEntityType, null));
        return await _done.Task;
      }

      void IKnowledgeGraphQueryCallback.OnQueryCallback(int queryID, IGraphRow graphRow)
      {
        if (graphRow == null)
          return;
        object value = graphRow[0];
        if (value != null)
          lock (_values)
            _values.Add(value);
      }

      void IKnowledgeGraphQueryCallback.OnQueryDone(int queryID, bool wasCancelled)
      {
        lock (_values)
          _done.TrySetResult(new List<object>(_values));
      }

      void IKnowledgeGraphQueryCallback.OnQueryResultsColumns(int queryID, string[] colNames)
      {
      }

      void IKnowledgeGraphQueryCallback.OnQueryError(int queryID, long errorCode, string errorMessage) => _done.TrySetResult(new List<object>());
    }
  }
}
