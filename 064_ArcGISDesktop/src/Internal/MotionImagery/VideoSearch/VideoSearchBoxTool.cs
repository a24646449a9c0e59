/*
 * A map tool that lets the user drag a rectangle to bound a video search. On activation it takes
 * the map view from the active map pane, or from a video pane's associated map view, and sets its
 * input mode. It then installs a feedback object that puts the view into rectangle selection and
 * tells the video search dock pane about the tool. A press records one corner in view coordinates,
 * and a release records the other and raises VideoSearchBoxSelected with both corners.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoSearch
{
  /// <summary>
  /// Only Activate and Deactivate act: they start and end the view's rectangle selection state,
  /// while mouse and key input are ignored.
  /// </summary>
  public class VideoSearchBoxFeedback : IViewerFeedback
  {
    private readonly MapViewInternal _viewer;

    public VideoSearchBoxFeedback(MapViewInternal viewer, Cursor c)
    {
      Cursor = c;
      _viewer = viewer;
    }

    public void OnMouseDown(ViewerMouseButtonEventArgs e) { }

    public void OnKeyDown(char key, IntPtr lParam) { }

    public Cursor Cursor { get; set; }

    public void Deactivate() => _viewer.EndSelectionState();

    public void Activate() => _viewer.StartSelectionState(SelectionType.Rectangle, SketchGeometryType.Rectangle, "");
  }

  public class VideoSearchBoxTool : ViewerPaneToolBase
  {
    public const string ToolID = "esri_motionimagery_videoSearchBoxTool";
    public VideoSearchBoxTool()
    {
      _cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
    }

    public event EventHandler<Tuple<WKSPoint, WKSPoint>> VideoSearchBoxSelected;

    protected override Task OnActivateAsync(bool active)
    {
      if (active)
      {
        try
        {
          // If the cursor resource can't be loaded, the arrow cursor is used instead of failing
          // activation.
          Cursor = new Cursor(Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
        }
        catch
        {
          Cursor = Cursors.Arrow;
        }

        // An initialized map viewer pane takes priority; otherwise a video pane supplies its
        // associated map view.
        var vm = FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel;
        if (vm is not null && vm.IsViewerPaneInitialized)
          _view = vm.View as MapViewInternal;

        else if (FrameworkApplication.Panes?.ActivePane is IVideoPane video)
          _view = video.GetAssociatedMapView() as MapViewInternal;

        // Without a map view the tool deactivates itself and skips the base activation.
        if (_view is null)
          return DeactivateTool();

        _view.UserInputMode = UserInputMode.CanSketch | UserInputMode.CanSelectFeatures |
                              UserInputMode.CanUseViewerFeedback | UserInputMode.CanChangeCurrentTool;
        _view.Feedback = new VideoSearchBoxFeedback(_view, Cursor as Cursor);

        FrameworkApplication.DockPaneManager.DockPanes.OfType<VideoSearchDockPaneViewModel>().FirstOrDefault()?.OnSearchBoxToolActivate(this);
      }
      else if (_view is not null)
      {
        _view.Feedback = null;
        _view = null;
      }
      return base.OnActivateAsync(active);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      if (_view is not null)
      {
        _coordinate1.X = _view.CoordX;
        _coordinate1.Y = _view.CoordY;
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      if (_view is not null && !double.IsNaN(_coordinate1.X))
      {
        _coordinate2.X = _view.CoordX;
        _coordinate2.Y = _view.CoordY;
        VideoSearchBoxSelected?.Invoke(this, new Tuple<WKSPoint, WKSPoint>(_coordinate1, _coordinate2));
      }
    }

    MapViewInternal _view;
    /// <summary>
    /// NaN marks that no press has been recorded, so OnMouseUp ignores a release that had no press
    /// on this tool.
    /// </summary>
    WKSPoint _coordinate1 = new WKSPoint { X = double.NaN };
    WKSPoint _coordinate2;
  }
}
