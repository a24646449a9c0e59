using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public partial class InfoWindowTreeViewItemViewModel
  {
    private bool _isExpanded;
    private bool _isSelected;
    private InfoWindowViewModel _infoWindowVM;

    /// <summary>Whether the node shows its children (bound to the tree item).</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value, () => IsExpanded);
    }

    /// <summary>Whether the node is in the window's selection (bound to the tree item).</summary>
    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    /// <summary>The identify window the node stands in: the one set on its root, read by its descendants.</summary>
    public InfoWindowViewModel InfoWindowVM
    {
      get => _infoWindowVM ?? Parent?.InfoWindowVM;
      internal set => _infoWindowVM = value;
    }

    public override string ToString() => DisplayName;
  }

  /// <summary>A layer or table of the identify tree: its identified features are its children.</summary>
  public class InfoWindowLayerViewModel : InfoWindowTreeViewItemViewModel, IInfoWindowLayer
  {
    public InfoWindowLayerViewModel(InfoWindowTreeViewItemViewModel parent, MapMember mapMember)
      : base(parent, mapMember?.Name)
    {
      MapMember = mapMember;
    }

    public MapMember MapMember { get; }
  }

  /// <summary>A relate (relationship class or relate) under a feature: the related records are its children.</summary>
  public class InfoWindowRelateViewModelBase : InfoWindowTreeViewItemViewModel
  {
    public InfoWindowRelateViewModelBase(InfoWindowTreeViewItemViewModel parent, string relateName)
      : base(parent, relateName)
    {
    }
  }

  /// <summary>A relate of a feature's layer, its related features below it.</summary>
  public class InfoWindowRelateViewModel : InfoWindowRelateViewModelBase
  {
    public InfoWindowRelateViewModel(InfoWindowTreeViewItemViewModel parent, string relateName)
      : base(parent, relateName)
    {
    }
  }

  /// <summary>An entity or relationship of a link chart in the identify tree (it has the link chart's menu).</summary>
  public class InfoWindowLinkChartItemViewModel : InfoWindowItemViewModel
  {
    public InfoWindowLinkChartItemViewModel(InfoWindowTreeViewItemViewModel parent, PopupContent popupContent)
      : base(parent, popupContent)
    {
    }
  }

  /// <summary>
  /// The last child of a node whose records are not all loaded: its command loads the rest through the
  /// given action, and the button leaves the tree.
  /// </summary>
  public class LoadAllButtonViewModel : InfoWindowTreeViewItemViewModel
  {
    private readonly Action _loadAll;
    private ICommand _loadAllRecordsCmd;

    public LoadAllButtonViewModel(InfoWindowTreeViewItemViewModel parent, string caption, Action loadAll)
      : base(parent, caption)
    {
      _loadAll = loadAll;
    }

    public ICommand LoadAllRecordsCmd => _loadAllRecordsCmd ?? (_loadAllRecordsCmd = new RelayCommand(() =>
    {
      Parent?.Children.Remove(this);
      _loadAll?.Invoke();
    }, () => _loadAll != null));
  }
}
