using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// A flood simulation in the identify tree: its pop-up definition and element properties, the map view it was
  /// identified in; its elements stand below it in relates.
  /// </summary>
  public class InfoWindowFloodSimulationItemViewModel : InfoWindowItemViewModel
  {
    protected readonly InfoWindowTreeViewItemViewModel _parent;
    protected readonly MapViewInternal _mapView;
    protected readonly bool _isRelatedItem;
    protected readonly ObservableCollectionFast<InfoWindowTreeViewItemViewModel> _children;
    protected bool _disposed;

    public InfoWindowFloodSimulationItemViewModel(InfoWindowTreeViewItemViewModel parent, bool isRelatedItem, PopupContent popupContent, MapViewInternal mapView = null)
      : base(parent, popupContent)
    {
      _parent = parent;
      _isRelatedItem = isRelatedItem;
      _mapView = mapView;
      _children = Children;
    }

    protected MapViewInternal MapView => _mapView;

    protected static IPopupService PopupService => ServiceManager.Find<IPopupService>();

    /// <summary>The pop-up definition of the simulation's layer.</summary>
    public CIMPopupInfo PopupDefinition { get; protected set; }

    /// <summary>The element properties of the simulation (XML), which its elements' pop-ups are made from.</summary>
    public string ElementPropertiesXML { get; set; }

    /// <summary>The attribute results the pop-ups show.</summary>
    public string[] AttributeResults { get; set; }

    public virtual bool CanLoadAll => false;

    public virtual bool CanExpand => Children.Count > 0;

    /// <summary>The pop-up content of the item, loaded for showing it.</summary>
    protected virtual PopupContent DoLoadPopup() => PopupContent;

    public virtual Task LoadChildren() => Task.CompletedTask;

    /// <summary>A new item of the same simulation under the same parent.</summary>
    public virtual InfoWindowFloodSimulationItemViewModel Copy() =>
      new InfoWindowFloodSimulationItemViewModel(_parent, _isRelatedItem, PopupContent, _mapView)
      {
        PopupDefinition = PopupDefinition,
        ElementPropertiesXML = ElementPropertiesXML,
        AttributeResults = AttributeResults
      };
  }

  /// <summary>A relate of a flood simulation: a group of its elements, with the attribute results their pop-ups show.</summary>
  public class InfoWindowFloodSimulationRelateViewModel : InfoWindowRelateViewModelBase
  {
    public InfoWindowFloodSimulationRelateViewModel(InfoWindowTreeViewItemViewModel parent, string relateName)
      : base(parent, relateName)
    {
    }

    public string[] AttributeResults { get; set; }
  }
}
