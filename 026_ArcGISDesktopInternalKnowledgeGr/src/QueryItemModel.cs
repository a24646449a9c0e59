/*
 * Groups the properties of one query entity and shows them through a default collection view that
 * RefreshFilter and RefreshSorting reshape. A property calls RefreshUsage when its IsUsed changes.
 * RefreshUsage keeps at most one property used and turns the entity's IsUsed off when none is.
 * Turning IsUsed off also clears ShowSelected.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryItemModel : PropertyChangedBase
  {
    #region Private Fields

    private bool _isExpanded;

    private bool _showSelected;

    private bool _isVisible = true;

    private string _name = string.Empty;

    private ObservableCollection<QueryItemPropertyModel> _properties = new ObservableCollection<QueryItemPropertyModel>();

    private bool _isUsed;

    private ICollectionView _propertiesFiltered;

    #endregion Private Fields

    #region Constructors

    public QueryItemModel()
    {
      _propertiesFiltered = CollectionViewSource.GetDefaultView(_properties);
    }

    #endregion Constructors

    #region Public Properties

    public bool IsExpanded
    {
      get
      {
        return _isExpanded;
      }

      set
      {
        _isExpanded = value;

        NotifyPropertyChanged(() => IsExpanded);
      }
    }

    public bool ShowSelected
    {
      get
      {
        return _showSelected;
      }

      set
      {
        _showSelected = value;

        NotifyPropertyChanged(() => ShowSelected);
      }
    }

    public bool IsUsed
    {
      get
      {
        return _isUsed;
      }

      set
      {
        _isUsed = value;

        NotifyPropertyChanged(() => IsUsed);

        if (!_isUsed)
        {
          ShowSelected = false;
        }
      }
    }

    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }

      set
      {
        _isVisible = value;

        NotifyPropertyChanged(() => IsVisible);
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }

      set
      {
        _name = value;

        NotifyPropertyChanged(() => Name);
      }
    }

    public ObservableCollection<QueryItemPropertyModel> Properties
    {
      get
      {
        return _properties;
      }

      set
      {
        _properties = value;

        NotifyPropertyChanged(() => Properties);
      }
    }

    public ICollectionView PropertiesFiltered
    {
      get
      {
        return _propertiesFiltered;
      }
    }

    #endregion Public Properties

    #region Public Methods

    public void RefreshFilter(string filterText)
    {
      if (!string.IsNullOrEmpty(filterText))
      {
        // Keeps properties whose Name contains the text ignoring case: "id" keeps "ObjectID". The
        // lambda captures filterText, so this filter stays until the next call.
        _propertiesFiltered.Filter = item => { return (item is QueryItemPropertyModel prop && prop.Name.IndexOf(filterText, System.StringComparison.CurrentCultureIgnoreCase) >= 0); };
      }
      else
      {
        _propertiesFiltered.Filter = null;
      }

      // The entity hides itself when no property passes, so an entity with no properties stays
      // hidden even with no filter.
      IsVisible = !_propertiesFiltered.IsEmpty;
    }

    public void RefreshSorting(bool isActive, ListSortDirection sortDirection)
    {
      // Clearing first keeps repeated calls from stacking sort keys; inactive leaves the view in
      // collection order.
      _propertiesFiltered.SortDescriptions.Clear();

      if (isActive)
      {
        SortDescription sd = new SortDescription("Name", sortDirection);

        _propertiesFiltered.SortDescriptions.Add(sd);
      }
    }

    public void RefreshUsage(QueryItemPropertyModel changedItem)
    {
      // Turn off usage for the other properties.
      if (changedItem.IsUsed)
      {
        // The matches are copied with ToList first, because each assignment re-enters RefreshUsage
        // through that property's IsUsed setter.
        foreach (QueryItemPropertyModel prop in _properties.Where(prop => prop.IsUsed && prop != changedItem).ToList())
        {
          prop.IsUsed = false;
        }
      }

      // Turn off IsUsed for entity if no properties are IsUsed.
      IsUsed = _properties.Any(prop => prop.IsUsed);
    }

    #endregion Public Methods
  }
}
