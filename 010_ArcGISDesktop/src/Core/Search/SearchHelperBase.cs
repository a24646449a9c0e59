using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core.Search
{
  /// <summary>
  /// The filters a catalog search offers and the query parts they make: the item type, the dates
  /// modified and created, the location (the extent of an open map) and portal tags. Each filter
  /// chosen shows as a tag; choosing one searches again unless <see cref="SkipUpdate"/> is set.
  /// The lists of types come from the filter definitions (SearchFilters.xml, in the assembly) by name.
  /// </summary>
  internal abstract class SearchHelperBase : PropertyChangedBase
  {
    protected readonly IProjectWindowInternal _window;
    protected readonly object _tagFilterItemsLock = new object();
    private FilterItem _currentTypeFilter;
    private FilterItem _currentDateModifiedFilter;
    private FilterItem _currentDateCreatedFilter;
    private FilterItem _currentLocationFilter;
    private bool _isLocationFilterVisible;
    private static XElement _definitions;

    protected SearchHelperBase(IProjectWindowInternal window)
    {
      _window = window;
      LoadFilters();
    }

    /// <summary>The chosen filters as tags: the filter and the text its tag shows.</summary>
    public ObservableCollection<Tuple<FilterItem, string>> FilterTags { get; } = new ObservableCollection<Tuple<FilterItem, string>>();

    /// <summary>The portal tags of the item shown, each one checkable as a filter.</summary>
    public ObservableCollection<FilterItem> TagFilterItems { get; } = new ObservableCollection<FilterItem>();

    public IEnumerable<FilterItem> SelectedTagFilterItems => TagFilterItems.Where(t => t.IsChecked == true).ToList();

    /// <summary>The extents of the open maps, offered as location filters.</summary>
    public ObservableCollection<FilterItem> MapExtentFilterItems { get; } = new ObservableCollection<FilterItem>();

    public ObservableCollection<FilterItem> DateFilterItems { get; } = new ObservableCollection<FilterItem>(
      Enum.GetValues(typeof(SearchDate)).Cast<SearchDate>().Where(d => d != SearchDate.Null).Select(d => new FilterItem(d.ToString(), d)));

    /// <summary>Set while filters are cleared together, so that each change does not search again.</summary>
    public bool SkipUpdate { get; set; }

    /// <summary>The query text of the type filter last used.</summary>
    public string ItemType { get; set; }

    public string RegionTagName => Resources.TagsRegion;

    public bool IsLocationFilterVisible
    {
      get => _isLocationFilterVisible;
      set => SetProperty(ref _isLocationFilterVisible, value, () => IsLocationFilterVisible);
    }

    public FilterItem CurrentTypeFilter
    {
      get => _currentTypeFilter;
      set => SetFilter(ref _currentTypeFilter, value, Resources.TagsTypes);
    }

    public FilterItem CurrentDateModifiedFilter
    {
      get => _currentDateModifiedFilter;
      set => SetFilter(ref _currentDateModifiedFilter, value, Resources.TagsModified);
    }

    public FilterItem CurrentDateCreatedFilter
    {
      get => _currentDateCreatedFilter;
      set => SetFilter(ref _currentDateCreatedFilter, value, Resources.TagsCreated);
    }

    public FilterItem CurrentLocationFilter
    {
      get => _currentLocationFilter;
      set => SetFilter(ref _currentLocationFilter, value, Resources.TagsLocation);
    }

    public virtual bool HasFilters =>
      CurrentTypeFilter != null || CurrentDateModifiedFilter != null || CurrentDateCreatedFilter != null
      || CurrentLocationFilter != null || SelectedTagFilterItems.Any();

    /// <summary>The old filter's tag goes, the new one's comes, and the search runs again.</summary>
    private void SetFilter(ref FilterItem field, FilterItem value, string tagName, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      var old = field;
      if (old != null)
        RemoveTag(FilterTags.FirstOrDefault(t => t.Item1 == old));
      field = value;
      NotifyPropertyChanged(propertyName);
      if (value == null)
        return;
      AddTag(new Tuple<FilterItem, string>(value, tagName));
      if (!SkipUpdate)
        _window?.Search();
    }

    protected void AddTag(Tuple<FilterItem, string> tag)
    {
      if (tag != null && !FilterTags.Contains(tag))
        FilterTags.Add(tag);
    }

    protected void RemoveTag(Tuple<FilterItem, string> tag)
    {
      if (tag != null)
        FilterTags.Remove(tag);
    }

    #region Filter lists

    protected virtual void LoadFilters()
    {
      foreach (var date in DateFilterItems)
        date.IsChecked = false;
    }

    protected abstract ObservableCollection<FilterItem> LoadTypes();

    public abstract string GetCurrentType();

    /// <summary>The filter list of that name from the filter definitions, children nested as written.</summary>
    protected ObservableCollection<FilterItem> LoadXML(string listName)
    {
      var list = Definitions.Elements("List").FirstOrDefault(l => (string)l.Attribute("name") == listName);
      if (list?.Attribute("sameAs") is XAttribute sameAs)
        return LoadXML(sameAs.Value);
      return new ObservableCollection<FilterItem>(list?.Elements("Filter").Select(e => ReadFilter(e, null)) ?? Enumerable.Empty<FilterItem>());
    }

    private static FilterItem ReadFilter(XElement element, FilterItem parent)
    {
      var item = new FilterItem((string)element.Attribute("name"), (string)element.Attribute("type")) { Parent = parent };
      item.FullName = parent == null ? item.Name : parent.FullName + " / " + item.Name;
      item.Children = element.Elements("Filter").Select(e => ReadFilter(e, item)).ToList();
      item.IsParent = item.Children.Count > 0;
      return item;
    }

    private static XElement Definitions
    {
      get
      {
        if (_definitions == null)
        {
          using (var stream = typeof(SearchHelperBase).Assembly.GetManifestResourceStream("ArcGIS.Desktop.Core.Search.SearchFilters.xml"))
            _definitions = stream == null ? new XElement("SearchFilters") : XElement.Load(stream);
        }
        return _definitions;
      }
    }

    public virtual void ClearFilters()
    {
      bool skip = SkipUpdate;
      SkipUpdate = true;
      CurrentTypeFilter = null;
      CurrentDateModifiedFilter = null;
      CurrentDateCreatedFilter = null;
      _dateModifiedQuery = null;
      _dateCreatedQuery = null;
      CurrentLocationFilter = null;
      foreach (var tag in TagFilterItems)
        tag.IsChecked = false;
      SkipUpdate = skip;
    }

    public virtual void ClearAllFilters()
    {
      ClearFilters();
      FilterTags.Clear();
      _window?.Search();
    }

    #endregion

    #region Dates

    protected abstract long UnixTime(DateTime time);

    protected abstract string GetFormattedModifiedDateString(long time1Unix, long time2Unix);

    private string _dateModifiedQuery;
    private string _dateCreatedQuery;

    /// <summary>
    /// The chosen date filter's query; a query set here (by the catalog's date controls, empty to drop
    /// the filter) takes its place until the filters are cleared.
    /// </summary>
    public string DateModifiedQuery
    {
      get => _dateModifiedQuery ??
        (DateBounds(CurrentDateModifiedFilter, out var from, out var to) ? GetFormattedModifiedDateString(UnixTime(from), UnixTime(to)) : string.Empty);
      set => _dateModifiedQuery = value;
    }

    public string DateCreatedQuery
    {
      get => _dateCreatedQuery ??
        (DateBounds(CurrentDateCreatedFilter, out var from, out var to) ? string.Format(" created:[{0} TO {1}]", UnixTime(from), UnixTime(to)) : string.Empty);
      set => _dateCreatedQuery = value;
    }

    /// <summary>The time span a date filter stands for; a range is written "from - to" in its DateRange.</summary>
    private static bool DateBounds(FilterItem filter, out DateTime from, out DateTime to)
    {
      to = DateTime.Now;
      from = DateTime.Today;
      switch (filter?.Type as SearchDate?)
      {
        case SearchDate.Today:
          return true;
        case SearchDate.Yesterday:
          from = DateTime.Today.AddDays(-1);
          to = DateTime.Today;
          return true;
        case SearchDate.Week:
          from = DateTime.Today.AddDays(-7);
          return true;
        case SearchDate.Month:
          from = DateTime.Today.AddMonths(-1);
          return true;
        case SearchDate.Range:
          var parts = filter.DateRange?.Split(new[] { " - " }, StringSplitOptions.None);
          return parts?.Length == 2
            && DateTime.TryParse(parts[0], CultureInfo.CurrentCulture, DateTimeStyles.None, out from)
            && DateTime.TryParse(parts[1], CultureInfo.CurrentCulture, DateTimeStyles.None, out to)
            && (to = to.Date.AddDays(1)) > from;
        default:
          return false;
      }
    }

    #endregion

    #region Location

    /// <summary>The extents of the map views open now become the location filters offered.</summary>
    public void FillMapExtents()
    {
      MapExtentFilterItems.Clear();
      foreach (var pane in FrameworkApplication.Panes.OfType<Pane>())
      {
        if (pane is ISpatialSearchHelper helper && helper.GetMapExtent() is Envelope extent && !extent.IsEmpty)
          MapExtentFilterItems.Add(new FilterItem(pane.Caption, this) { Model = extent });
      }
      IsLocationFilterVisible = MapExtentFilterItems.Count > 0;
    }

    /// <summary>
    /// The location filter's extent as "xmin,ymin,xmax,ymax": in longitude and latitude for the
    /// portal, in the map's own coordinates for the local index. Empty with no location filter.
    /// </summary>
    protected string GetBBox(bool isOnline)
    {
      if (!(CurrentLocationFilter?.Model is Envelope extent) || extent.IsEmpty)
        return string.Empty;
      if (isOnline && extent.SpatialReference != null && extent.SpatialReference.Wkid != SpatialReferences.WGS84.Wkid)
        extent = GeometryEngine.Instance.Project(extent, SpatialReferences.WGS84) as Envelope ?? extent;
      return string.Join(",", new[] { extent.XMin, extent.YMin, extent.XMax, extent.YMax }.Select(v => v.ToString(CultureInfo.InvariantCulture)));
    }

    #endregion
  }
}
