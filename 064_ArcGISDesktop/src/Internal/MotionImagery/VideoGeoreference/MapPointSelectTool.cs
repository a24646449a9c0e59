/*
 * Lets the user pick a point on a map view and reports its coordinates. On activation the tool
 * finds a map view from the active pane, either an initialized viewer pane or a video pane's
 * associated map. It then puts that view into a point-pick input mode, installs a feedback object
 * and passes itself to a registered dock pane. Mouse presses then raise MapPointSelected.
 * Deactivation removes the feedback and releases the view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference {
  /// <summary>
  /// Activate and Deactivate open and close a point pick selection state on the view; the mouse and
  /// key hooks do nothing.
  /// </summary>
  internal class MapPointSelectFeedback : IViewerFeedback {
    private readonly MapViewInternal view;
    public MapPointSelectFeedback(MapViewInternal viewer, Cursor c) {
      this.Cursor = c;
      this.view = viewer;
    }

    public Cursor Cursor { get; set; }

    public void Deactivate() {
      this.view.EndSelectionState();
    }

    public void Activate() {
      this.view.StartSelectionState(SelectionType.Pick, SketchGeometryType.Point, "");
    }

    public void OnMouseDown(ViewerMouseButtonEventArgs e) { }

    public void OnKeyDown(char key, IntPtr lParam) { }
  }

  public class MapPointSelectTool : ViewerPaneToolBase {
    public const string ToolID = "esri_motionimagery_mapPointSelectTool";
    MapViewInternal _view;
    /// <summary>
    /// Starts empty; when it names a dock pane that implements IMapPointReceiver, that pane is
    /// given this tool on each activation.
    /// </summary>
    internal static string IMapPointReceiverDockPaneID = string.Empty; //Dockpane ID to invoke method to handle point selection

    public event System.EventHandler<WKSPoint> MapPointSelected;

    protected override System.Threading.Tasks.Task OnActivateAsync(bool active) {
      if (active) {
        this.Cursor = Cursors.Cross;
        if (FrameworkApplication.Panes?.ActivePane is ViewerPaneViewModel pane && pane.IsViewerPaneInitialized) {
          _view = pane.View as MapViewInternal;
        } else if (FrameworkApplication.Panes?.ActivePane is IVideoPane video) {
          _view = video.GetAssociatedMapView() as MapViewInternal;
        }

        // With no view to work on, the tool deactivates itself instead of setting up input.
        if (_view == null)
          return DeactivateTool();

        _view.UserInputMode = UserInputMode.MapViewMapFOVMouseSelectPoint;
        _view.Feedback = new MapPointSelectFeedback(_view, this.Cursor as Cursor);

        if (FrameworkApplication.DockPaneManager.Find(IMapPointReceiverDockPaneID) is IMapPointReceiver receiver)
          receiver.OnMapPointSelectToolActivate(this);
      } else {
        // The null check is needed because activation may have returned early without a view.
        if (_view != null) {
          _view.Feedback = null;
          _view = null;
        }
      }
      return base.OnActivateAsync(active);
    }

    protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e) {
      if (_view != null) {
        // The point comes from the view's current CoordX and CoordY, not from the mouse event
        // arguments.
        MapPointSelected?.Invoke(this, new WKSPoint() { X = _view.CoordX, Y = _view.CoordY });
      }
    }
  }
}
