using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layout pane (esri_layouts_layoutPane): shows a layout in a layout view that it makes from
  /// the pane's view state (the layout's path). Its content id is the layout's path, by which the
  /// program finds the pane of a layout. While it is the active pane its view is the active layout view.
  /// </summary>
  internal partial class LayoutPaneViewModel : ViewerPaneViewModel, ILayoutPane
  {
    private const string LayoutPaneActiveState = "esri_layouts_layoutPaneActiveState";

    public LayoutPaneViewModel(CIMView cimView)
      : base(cimView)
    {
      ContentID = cimView?.ViewableObjectPath;
    }

    /// <summary>The view state a new pane of the layout starts from: the layout's path.</summary>
    internal static CIMView GetDefaultViewState(string layoutURI) => new CIMLayoutView { ViewableObjectPath = layoutURI };

    /// <summary>The path of the layout the pane shows.</summary>
    internal string ViewableObjectPath => _cimView?.ViewableObjectPath;

    /// <summary>The pane's layout view (null until the pane has made it).</summary>
    internal LayoutViewInternal LayoutViewInternal => View as LayoutViewInternal;

    public LayoutView LayoutView => LayoutViewInternal?.ToLayoutView();

    CIMLayoutView ILayoutPane.ViewState => ViewState as CIMLayoutView;

    /// <summary>Set while the pane hands the activated map frame's view on to it, so the frame's changes are not fed back.</summary>
    internal bool UpdatingActivatedMapFrame { get; set; }

    /// <summary>The layouts module opens the layout of the view state's path and the pane makes its view of it.</summary>
    public override async Task InitializeFromViewState()
    {
      if (_cimView is not CIMLayoutView cimLayoutView || Project.Current == null)
        return;
      var layout = await ((IInternalLayoutsModule)LayoutsModule.Current).GetLayoutAsync(cimLayoutView.ViewableObjectPath, null);
      if (layout == null)
        return;
      Caption = layout.Name;
      View = new LayoutViewInternal(Project.Current.GetID(), layout, cimLayoutView);
    }

    /// <summary>Completes when the pane's viewer is ready (at once when it is).</summary>
    internal Task WaitForViewerReady()
    {
      if (IsViewerPaneInitialized)
        return Task.CompletedTask;
      var ready = new TaskCompletionSource<bool>();
      PropertyChangedEventHandler handler = null;
      handler = (sender, e) =>
      {
        if (e.PropertyName != nameof(IsViewerPaneInitialized) || !IsViewerPaneInitialized)
          return;
        PropertyChanged -= handler;
        ready.TrySetResult(true);
      };
      PropertyChanged += handler;
      return ready.Task;
    }

    internal Task InitTimeSlider(bool reinitialize) => ShowTimeSlider(reinitialize);

    internal Task InitRangeSlider(bool reinitialize) => ShowRangeSlider(reinitialize);

    /// <summary>A hidden pane's view does not draw; shown again, it draws unless its view state pauses it.</summary>
    internal void OnVisibilityChanged(bool isVisible) =>
      View?.SetPauseDrawing(!isVisible || ((_cimView as CIMLayoutView)?.PauseDrawing ?? false));

    /// <summary>The scroll bars' positions (0 to 1 along the page's width and down its height) center the view on that point of the page.</summary>
    internal void SetScrollBarPosition(double horizontal, double vertical)
    {
      var view = LayoutViewInternal;
      var page = view?.Layout?.Page;
      var env = view?.GetExtent();
      if (env == null || page == null)
        return;
      var halfWidth = (env.XMax - env.XMin) / 2;
      var halfHeight = (env.YMax - env.YMin) / 2;
      var centerX = horizontal * page.Width;
      var centerY = (1.0 - vertical) * page.Height;
      env.XMin = centerX - halfWidth;
      env.XMax = centerX + halfWidth;
      env.YMin = centerY - halfHeight;
      env.YMax = centerY + halfHeight;
      view.ZoomTo(env);
    }

    protected override void OnActivate(bool isActive)
    {
      if (!isActive)
      {
        State.Deactivate(LayoutPaneActiveState);
        return;
      }
      State.Activate(LayoutPaneActiveState);
      if (LayoutViewInternal != null)
        LayoutsModule.ActiveLayoutView = LayoutViewInternal;
    }

    protected override void OnClosed()
    {
      if (LayoutViewInternal != null && LayoutsModule.ActiveLayoutView == LayoutViewInternal)
        LayoutsModule.ActiveLayoutView = null;
      base.OnClosed();
    }
  }
}
