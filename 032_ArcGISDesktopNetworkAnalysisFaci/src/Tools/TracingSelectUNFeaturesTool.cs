/*
 * A map tool that, while active, forces point, end and edge snapping on and limits snapping to the
 * layers of the map's utility or trace network. On a left click it stores the click location in
 * the starting-points-and-barriers pane and runs an identify restricted to the utility network's
 * feature layers, then passes any non-empty selection to that pane. Activation saves the user's
 * snap settings and subscribes to layer add and remove events so the snapping layer list is
 * rebuilt. Deactivation unsubscribes, clears the snapping layers and restores the saved settings.
 * The pane reference found during activation is shared with the mouse handler, which does nothing
 * while it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using Tasks = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class TracingSelectUNFeaturesTool : ViewerPaneToolBase
  {
    /// <summary>
    /// Reassigned on every activation or deactivation pass that reaches the dock pane lookup;
    /// OnMouseDown returns early while it is null.
    /// </summary>
    protected ModifyStartingPointsAndBarriersViewModel _startingPointsAndBarriersPane;
    /// <summary>
    /// The four _original* flags are captured only on activation; deactivation writes them back only
    /// when they were captured.
    /// </summary>
    protected bool _originalSnapOn;
    protected bool _originalPointSnapOn;
    protected bool _originalEndSnapOn;
    protected bool _originalEdgeSnapOn;
    protected bool _isToolSelection;
    /// <summary>
    /// Keeps a deactivation that had no completed activation from writing the fields' default false
    /// values over the user's snap settings.
    /// </summary>
    private bool _originalsCaptured;

    public TracingSelectUNFeaturesTool()
    {
      Cursor = GetCursor("/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/EditWhite.cur");
    }

    /// <summary>
    /// A missing resource or any exception while building the cursor yields the standard arrow
    /// cursor, so constructing the tool does not fail because of the cursor.
    /// </summary>
    private static System.Windows.Input.Cursor GetCursor(string cursorFile)
    {
      try
      {
        System.Windows.Resources.StreamResourceInfo memoryStream = System.Windows.Application.GetResourceStream(new Uri(cursorFile, UriKind.Relative));
        if (memoryStream == null)
          return System.Windows.Input.Cursors.Arrow;
        return new System.Windows.Input.Cursor(memoryStream.Stream);
      }
      catch
      {
        return System.Windows.Input.Cursors.Arrow;
      }
    }

    /// <summary>
    /// Handles both activation and deactivation. Each early return skips everything after it, so on
    /// deactivation a missing viewer pane or dock pane leaves snapping as activation set it.
    /// </summary>
    protected override async Tasks OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);

      if (!active)
      {
        // Unsubscribing comes before any early return, so layer events stop rebuilding snapping
        // layers even when the rest of the cleanup is skipped.
        LayersAddedEvent.Unsubscribe(OnLayerAddedOrDeletedEvent);
        LayersRemovedEvent.Unsubscribe(OnLayerAddedOrDeletedEvent);
      }

      var viewerPane = FrameworkApplication.Panes != null ? FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel : null;
      if (viewerPane == null)
        return;

      // Only activation needs an initialized viewer and a created view; deactivation continues
      // past these checks so it can still undo settings.
      if (active && !viewerPane.IsViewerPaneInitialized)
        return;

      View mapView = null;
      if (viewerPane != null)
      {
        mapView = viewerPane.GetActiveView();
        if (active)
        {
          if (mapView == null || !mapView.IsViewerCreated)
            return;
        }
      }

      // Both paths depend on this lookup. Activation needs it to enable clicks, and the
      // deactivation cleanup below is reached only when the pane is found.
      var pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane");
      if (pane == null)
        return;
      _startingPointsAndBarriersPane = pane as ModifyStartingPointsAndBarriersViewModel;
      if (_startingPointsAndBarriersPane == null)
        return;

      if (active)
      {
        mapView.UserInputMode = UserInputMode.CursorsEnabled | UserInputMode.TouchEnabled | UserInputMode.KeyboardEnabled | UserInputMode.MouseEnabled | UserInputMode.Connex3DDeviceEnabled;
        NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Feedback = (IViewerFeedback)new CursorFeedback(this);
        mapView.SnapEnabled = true;
        // The user's settings are read before the lines below overwrite them; reversing the order
        // would save the forced values and restore nothing useful.
        _originalSnapOn = Snapping.IsEnabled;
        _originalPointSnapOn = Snapping.GetSnapMode(SnapMode.Point);
        _originalEndSnapOn = Snapping.GetSnapMode(SnapMode.End);
        _originalEdgeSnapOn = Snapping.GetSnapMode(SnapMode.Edge);
        _originalsCaptured = true;
        Snapping.IsEnabled = true;
        Snapping.SetSnapMode(SnapMode.Point, true);
        Snapping.SetSnapMode(SnapMode.End, true);
        Snapping.SetSnapMode(SnapMode.Edge, true);
        // Awaited so the first snapping layer list is in place before the layer event
        // subscriptions can trigger further rebuilds.
        await QueuedTask.Run(() => SetSnappingLayers());
        LayersAddedEvent.Subscribe(OnLayerAddedOrDeletedEvent, false);
        LayersRemovedEvent.Subscribe(OnLayerAddedOrDeletedEvent, false);
      }
      else
      {
        // Cleanup runs only when a view exists; with no view, snap settings stay forced.
        if (mapView != null)
        {
          var mappingInternal = FrameworkApplication.State.Contains("esri_mapping") ? FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule : null;

          // An empty list clears the snapping layers set during activation, using the map of the
          // mapping module's active view.
          await ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.SetSnappingLayers(mappingInternal?.ActiveMapView?.Map, new List<Layer>());
          mapView.SnapEnabled = false;
          if (_originalsCaptured)
          {
            Snapping.IsEnabled = _originalSnapOn;
            Snapping.SetSnapMode(SnapMode.Point, _originalPointSnapOn);
            Snapping.SetSnapMode(SnapMode.End, _originalEndSnapOn);
            Snapping.SetSnapMode(SnapMode.Edge, _originalEdgeSnapOn);
            _originalsCaptured = false;
          }
          mapView.ResetUserInputMode();
          mapView.Feedback = null;
        }
      }
    }

    protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e) => _isToolSelection = true;

    protected override async void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);

      if (_startingPointsAndBarriersPane == null)
        return;

      // The location is stored before the map and button checks, so any mouse button updates it
      // even when no identify follows.
      _startingPointsAndBarriersPane.ClickedPoint = ClickLocation;

      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      var map = NAFacilityUtil.GetMap(mapView);
      if (mapView == null || map == null)
        return;

      if ((e == null) || (e.ChangedButton != System.Windows.Input.MouseButton.Left))
        return;

      string netLayerPath = NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkLayerPath(map);
      var netLayers = await QueuedTask.Run(() => NetworkAnalysisFacilityModule.Singleton.GetLayers(map, netLayerPath, skipFeatures: false, skipTables: true));
      // The IDs of the feature layers under the utility network path limit what the identify may
      // select; a null layer result passes null here.
      int[] selectableLayerIDs = netLayers?.Select(x => ((IInternalMapMember)x).ID).ToArray();
      // The callback runs after the identify and counts the entries across all selection items.
      // For example, items holding 0 and 3 entries give 3, so the pane is filled; all-empty items
      // give 0 and nothing is filled. Exceptions inside it are swallowed.
      mapView.Identify(null, false, false, async () =>
      {
        try
        {
          var selection = await _startingPointsAndBarriersPane.GetSelection(false, true);
          long cnt = 0;
          foreach (var item in selection.Where(item => item.Item2.Count() > 0))
            cnt += item.Item2.Count();
          if (cnt > 0)
            await _startingPointsAndBarriersPane.FillTracingPointsSelection(selection);
        }
        catch
        { }
      }, selectableLayerIDs, false);
    }

    protected override async void OnKeyDown(System.Windows.Input.KeyEventArgs k)
    {
      base.OnKeyDown(k);

      if (k.Key == System.Windows.Input.Key.Escape)
      {
        // Escape is marked handled and switches to the explore tool, which deactivates this tool
        // and runs the cleanup in OnActivateAsync.
        k.Handled = true;
        await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
      }
    }

    private void OnLayerAddedOrDeletedEvent(LayerEventsArgs obj)
    {
      // Started without awaiting because the event handler is synchronous.
      NAFacilityUtil.NonAwaitCall(() => SetSnappingLayers());
    }

    /// <summary>
    /// Runs on the queued worker thread. Unlike the click handler, it falls back to the trace
    /// network path when the utility network path is null or empty. It then makes that network's
    /// feature layers the snapping layers.
    /// </summary>
    private Tasks SetSnappingLayers()
    {
      return QueuedTask.Run(() =>
      {
        var mappingInternal = FrameworkApplication.State.Contains("esri_mapping") ? FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule : null;

        var geoMap = mappingInternal?.ActiveMapView?.Map;
        var netLayerPath = NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkLayerPath(geoMap);
        if (string.IsNullOrEmpty(netLayerPath))
          netLayerPath = NetworkAnalysisFacilityModule.Singleton.GetTraceNetworkLayerPath(geoMap);
        var layers = NetworkAnalysisFacilityModule.Singleton.GetLayers(geoMap, netLayerPath, skipFeatures: false, skipTables: true);

        return ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.SetSnappingLayers(geoMap, layers);
      });
    }
  }
}
