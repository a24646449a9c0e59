using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// The contents of a layout view: the tree of the order chosen for it (drawing order, by type,
  /// by map frame, the map series' pages), its selection following the layout's, and the map
  /// series' page actions that its page items ask for.
  /// </summary>
  internal class TOCControlViewModel : PropertyChangedBase, IMultiSelectTreeViewModel
  {
    private TOCLayoutViewModelBase _layoutItemVM;
    private LayoutViewType _selectedViewType = LayoutViewType.DrawingOrder;
    private bool _readOnly;

    public TOCControlViewModel(LayoutViewInternal layoutView)
    {
      LayoutViewInternal = layoutView;
    }

    /// <summary>The layout view whose contents these are.</summary>
    internal LayoutViewInternal LayoutViewInternal { get; }

    /// <summary>The category under which the contents' view settings are kept.</summary>
    protected virtual string TOCViewsCategory => "esri_layouts_tocViews";

    /// <summary>The top of the tree of the chosen order.</summary>
    public TOCLayoutViewModelBase LayoutItemVM
    {
      get => _layoutItemVM;
      private set
      {
        var old = _layoutItemVM;
        if (SetProperty(ref _layoutItemVM, value, nameof(LayoutItemVM)))
        {
          old?.Dispose();
          NotifyPropertyChanged(nameof(ItemSelection));
        }
      }
    }

    /// <summary>The selection of the tree (the root's).</summary>
    public TreeViewSelection ItemSelection => LayoutItemVM?.ItemSelection;

    /// <summary>The order the tree shows; a new order makes the tree anew.</summary>
    public LayoutViewType SelectedViewType
    {
      get => _selectedViewType;
      set
      {
        if (SetProperty(ref _selectedViewType, value, nameof(SelectedViewType)))
          Create();
      }
    }

    /// <summary>Whether the contents only show the layout (no editing of its elements through them).</summary>
    public bool ReadOnly
    {
      get => _readOnly;
      set => SetProperty(ref _readOnly, value, nameof(ReadOnly));
    }

    /// <summary>Counts the item containers being made, while which expander changes are not the user's.</summary>
    internal int IgnoreExpanderCount { get; set; }

    /// <summary>Makes the tree of the chosen order.</summary>
    internal void Create() => LayoutItemVM = CreateView(LayoutViewInternal, SelectedViewType);

    /// <summary>Makes the tree of the order for the view, its items loaded.</summary>
    protected virtual TOCLayoutViewModelBase CreateView(LayoutViewInternal layoutView, LayoutViewType viewType)
    {
      TOCLayoutViewModelBase view;
      switch (viewType)
      {
        case LayoutViewType.TypeOrder:
          view = new TOCLayoutOrderTypeViewModel(layoutView);
          break;
        case LayoutViewType.MapFrameOrder:
          view = new TOCLayoutOrderMapFrameViewModel(layoutView);
          break;
        case LayoutViewType.MapSeries:
          view = new TOCMapSeriesViewModel(layoutView);
          break;
        default:
          view = new TOCLayoutOrderDrawingViewModel(layoutView);
          break;
      }
      view.LoadChildren();
      return view;
    }

    /// <summary>Selects the items of the layout's selected elements, without handing the selection back to the layout.</summary>
    internal void SyncSelection()
    {
      var root = LayoutItemVM;
      var layout = LayoutViewInternal?.Layout;
      if (root == null || layout == null)
        return;
      var selected = layout.GetSelectedElements().OfType<Element>().ToList();
      root.IgnoreSelection = true;
      try
      {
        foreach (var item in root.Find(i => i is TOCElementViewModel).OfType<TOCElementViewModel>())
          root.ItemSelection.SelectItem(item, selected.Contains(item.Element));
      }
      finally
      {
        root.IgnoreSelection = false;
      }
    }

    /// <summary>The item of the element in the active layout view's contents; null without one.</summary>
    internal static TOCElementViewModel FindTOCViewModel(Element element) =>
      element == null ? null : LayoutsModule.ActiveLayoutView?.ContentsRoot?.Find(i => (i as TOCElementViewModel)?.Element == element).OfType<TOCElementViewModel>().FirstOrDefault();

    #region Map series

    /// <summary>The id of the map series page that the "id" action goes to.</summary>
    internal long MapSeriesPageID { get; set; }

    /// <summary>Goes to a page of the layout's map series: "id" (the page of <see cref="MapSeriesPageID"/>), "first", "previous", "next" or "last".</summary>
    internal Task MapSeriesActionAsync(string action)
    {
      var mapSeries = LayoutViewInternal?.Layout?.MapSeries;
      if (mapSeries == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        string pageNumber;
        switch (action)
        {
          case "id":
            pageNumber = mapSeries.PageIDToNumber(MapSeriesPageID);
            break;
          case "first":
            pageNumber = mapSeries.FirstPageNumber;
            break;
          case "previous":
            pageNumber = mapSeries.PreviousPageNumber;
            break;
          case "next":
            pageNumber = mapSeries.NextPageNumber;
            break;
          case "last":
            pageNumber = mapSeries.LastPageNumber;
            break;
          default:
            return;
        }
        if (!string.IsNullOrEmpty(pageNumber))
          mapSeries.SetCurrentPageNumber(pageNumber);
      });
    }

    #endregion
  }
}
