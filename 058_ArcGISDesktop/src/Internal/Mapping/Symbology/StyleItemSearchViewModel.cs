using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Searches the project's styles for items of one kind matching the search text. The style service
  /// answers through its sync (this object while it searches), keyed by the search's cookie.
  /// </summary>
  public class StyleItemSearchViewModel : PropertyChangedBase, IStyleSync
  {
    private StyleItemType _itemType;
    private readonly string _objectsFoundText;
    private readonly IStyleContentFilterInterop _contentFilter;
    private readonly object _itemsLock = new object();
    private int _searchCookie = -1;
    private string _searchText = "";
    private StyleItemInternal _selectedItem;

    public StyleItemSearchViewModel(StyleItemType itemType, string objectsFoundText, IStyleContentFilterInterop contentFilter)
    {
      _itemType = itemType;
      _objectsFoundText = objectsFoundText;
      _contentFilter = contentFilter;
      BindingOperations.EnableCollectionSynchronization(Items, _itemsLock);
    }

    public ObservableCollection<StyleItemInternal> Items { get; } = new ObservableCollection<StyleItemInternal>();

    /// <summary>The count of items found, in the caller's text (its {0}).</summary>
    public string ObjectsFoundText => string.Format(_objectsFoundText ?? "{0}", Items.Count);

    public string SearchText
    {
      get => _searchText;
      set
      {
        _searchText = value ?? "";
        NotifyPropertyChanged();
        _ = SearchAsync();
      }
    }

    /// <summary>The color settings of the search are not taken from the active map (true unless a caller says otherwise).</summary>
    public bool ForceNonMapContext { get; set; } = true;

    public StyleItemInternal SelectedItem
    {
      get => _selectedItem;
      set
      {
        _selectedItem = value;
        NotifyPropertyChanged();
        OnNewSelection(value);
      }
    }

    protected virtual void OnNewSelection(StyleItemInternal item) { }

    /// <summary>The kind of items the next search looks for.</summary>
    protected void SetItemType(StyleItemType itemType) => _itemType = itemType;

    public Task InitializeAsync() => SearchAsync();

    /// <summary>The project's styles changed: the referenced styles are read again by the next search.</summary>
    public void InvalidateStyles() => ServiceManager.Find<IStyleService>()?.ResetReferencedStyles();

    private Task SearchAsync()
    {
      var text = _searchText;
      return QueuedTask.Run(() =>
      {
        var service = ServiceManager.Find<IStyleService>();
        if (service == null)
          return;
        CloseSearch(service);
        lock (_itemsLock)
          Items.Clear();
        NotifyPropertyChanged(nameof(ObjectsFoundText));
        (service as IDesktopServiceRegisterSync)?.Advise(this);
        var settings = Utilities.GetColorManagementSettingsFromActiveView(ForceNonMapContext);
        _searchCookie = service.StartSearch(null, _itemType, _contentFilter ?? service.CreateStyleContentFilterInterop(), text, true,
          StyleGroupOption.NoGrouping, true, settings.RGBColorProfile, settings.CMYKColorProfile, 32, false, -1);
        service.GetNextSearchResults(_searchCookie, 50, -1);
      });
    }

    private void CloseSearch(IStyleService service)
    {
      if (_searchCookie < 0)
        return;
      service.CancelSearch(_searchCookie);
      service.CloseSearch(_searchCookie);
      _searchCookie = -1;
    }

    /// <summary>Ends the search; the style service's sync goes back to the mapping module unless the app is closing.</summary>
    public void Dispose(bool isAppClosing)
    {
      var service = ServiceManager.Find<IStyleService>();
      if (service == null)
        return;
      CloseSearch(service);
      if (!isAppClosing)
        (service as IDesktopServiceRegisterSync)?.Advise(MappingModule.Current);
    }

    void IStyleSync.OnSearchStart(int searchCookie) { }

    bool IStyleSync.OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem)
    {
      if (searchCookie != _searchCookie)
        return false;
      lock (_itemsLock)
      {
        foreach (var item in resultItem)
          Items.Add(new StyleItemInternal(item.GetType(), item.GetXml()) { Name = item.GetName() });
      }
      NotifyPropertyChanged(nameof(ObjectsFoundText));
      return true;
    }

    void IStyleSync.OnSearchComplete(int searchCookie) { }
  }
}
