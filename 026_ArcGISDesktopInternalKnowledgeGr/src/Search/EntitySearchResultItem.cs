using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>One entity found by an entity search, as the result list shows it.</summary>
  public class EntitySearchResultItem : PropertyChangedBase
  {
    private bool _isSelected;

    public EntitySearchResultItem(string caption, QueryResultValue_Entity entity = null)
    {
      Caption = caption;
      Entity = entity;
    }

    public string Caption { get; }

    /// <summary>The entity found; none for a result that only carries a name.</summary>
    public QueryResultValue_Entity Entity { get; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }
  }
}
