using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Identify;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The pop-up window of a presentation's map page: the identify window's tree holding the features
  /// identified on the page's map view. The presenting windows and the page view tell it when the user
  /// takes a feature out, so that they close the pop-up once none is left.
  /// </summary>
  internal class PresentationInfoWindowVM : InfoWindowViewModel, IDisposable
  {
    private readonly Action _onItemRemoved;
    private List<InfoWindowItemViewModel> _popupItems;
    private bool _isExpanded = true;

    public PresentationInfoWindowVM(MapViewInternal mapView, IEnumerable<InfoWindowItemViewModel> popupItems, Action onItemRemoved)
    {
      MapView = mapView;
      _popupItems = popupItems?.ToList() ?? new List<InfoWindowItemViewModel>();
      _onItemRemoved = onItemRemoved;
    }

    /// <summary>The page's map view the features were identified on.</summary>
    public MapViewInternal MapView { get; private set; }

    /// <summary>Whether the pop-up's window is expanded (the presenting windows keep theirs in step).</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value, () => IsExpanded);
    }

    /// <summary>Fills the tree with the features handed over at the start; the first one is shown.</summary>
    public void Initialize(bool selectFirst = true)
    {
      SetPopups(_popupItems, null, selectFirst);
    }

    /// <summary>
    /// The tree holds the features given now (under their layers); the active one is the one given,
    /// else the first when asked for.
    /// </summary>
    public void SetPopups(IEnumerable<InfoWindowItemViewModel> popupItems, InfoWindowItemViewModel activeItem, bool selectFirst = true)
    {
      _popupItems = popupItems?.ToList() ?? new List<InfoWindowItemViewModel>();
      foreach (var node in SelectedNodes.ToList())
        node.IsSelected = false;
      Items.Clear();
      foreach (var item in _popupItems)
      {
        InfoWindowTreeViewItemViewModel root = item;
        while (root.Parent != null)
          root = root.Parent;
        if (!Items.Contains(root))
          AddItem(root);
      }
      var active = activeItem ?? (selectFirst ? _popupItems.FirstOrDefault() : null);
      ActiveItem = active;
      if (active != null)
        active.IsSelected = true;
    }

    protected override void OnItemRemoved(InfoWindowTreeViewItemViewModel item)
    {
      base.OnItemRemoved(item);
      if (item is InfoWindowItemViewModel feature)
        _popupItems.Remove(feature);
      _onItemRemoved?.Invoke();
    }

    public void Dispose()
    {
      Items.Clear();
      _popupItems.Clear();
      ActiveItem = null;
      MapView = null;
    }
  }
}
