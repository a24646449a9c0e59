using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;

// Written for this repo from its callers (the first commit lacks it): how a chart page's field lists show their
// fields (names or aliases) and in what order (as the table has them, or sorted up or down by the name shown).
namespace ArcGIS.Desktop.Charts
{
  internal class FieldSettingsViewModel : PropertyChangedBase
  {
    private bool _showAliases = true;
    private ListSortDirection? _sortDirection;

    public bool ShowAliases
    {
      get => _showAliases;
      set => SetProperty(ref _showAliases, value, () => ShowAliases);
    }

    /// <summary>Null keeps the fields in the table's order.</summary>
    public ListSortDirection? SortDirection
    {
      get => _sortDirection;
      set => SetProperty(ref _sortDirection, value, () => SortDirection);
    }

    private string SortProperty => ShowAliases ? nameof(FieldInfo.FieldAlias) : nameof(FieldInfo.FieldName);

    /// <summary>The list's view, sorted as the settings say.</summary>
    public ICollectionView GetCollectionView(CollectionViewSource source)
    {
      var view = source?.View;
      if (view == null)
        return null;
      using (view.DeferRefresh())
      {
        view.SortDescriptions.Clear();
        if (SortDirection != null)
          view.SortDescriptions.Add(new SortDescription(SortProperty, SortDirection.Value));
      }
      return view;
    }

    /// <summary>The fields in the order the settings say.</summary>
    public IEnumerable<T> SortList<T>(IEnumerable<T> fields) where T : FieldInfo
    {
      if (SortDirection == null)
        return fields.ToList();
      string Key(T field) => ShowAliases ? field.FieldAlias : field.FieldName;
      return SortDirection == ListSortDirection.Ascending ? fields.OrderBy(Key).ToList() : fields.OrderByDescending(Key).ToList();
    }
  }
}
