using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>A node of the identify window's tree: a layer, a relate or a feature, with its parent and children.</summary>
  public partial class InfoWindowTreeViewItemViewModel : PropertyChangedBase
  {
    public InfoWindowTreeViewItemViewModel(InfoWindowTreeViewItemViewModel parent, string displayName)
    {
      Parent = parent;
      DisplayName = displayName;
      parent?.Children.Add(this);
    }

    public InfoWindowTreeViewItemViewModel Parent { get; }

    public virtual string DisplayName { get; }

    public ObservableCollectionFast<InfoWindowTreeViewItemViewModel> Children { get; } = new ObservableCollectionFast<InfoWindowTreeViewItemViewModel>();
  }

  /// <summary>A feature of the identify tree, with the pop-up content shown for it.</summary>
  public partial class InfoWindowItemViewModel : InfoWindowTreeViewItemViewModel
  {
    public InfoWindowItemViewModel(InfoWindowTreeViewItemViewModel parent, PopupContent popupContent)
      : base(parent, popupContent?.Title)
    {
      PopupContent = popupContent;
    }

    public PopupContent PopupContent { get; protected set; }
  }

  /// <summary>The identify window: its tree of results and the window's own settings.</summary>
  public partial class InfoWindowViewModel : PropertyChangedBase
  {
    private bool _isPrintEnabled = true;

    /// <summary>Whether the pop-up may be printed from the browser.</summary>
    public bool IsPrintEnabled
    {
      get => _isPrintEnabled;
      set => SetProperty(ref _isPrintEnabled, value, () => IsPrintEnabled);
    }
  }
}
