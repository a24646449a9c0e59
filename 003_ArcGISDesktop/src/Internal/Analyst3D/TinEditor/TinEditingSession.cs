/*
 * Runs an interactive edit session on one TIN layer in one map view. Each edit, save, discard,
 * highlight, selection and Z query is passed to the Analyst3D dataset service using the project ID
 * and the layer URI. Initialize must run first: it stores the layer and view ID, adds a
 * target-layer overlay on the UI thread, and then loads the dataset interop and the
 * constrained-Delaunay flag on the queued worker thread. Edit methods send geometry as XML and set
 * the dirty flag once the service call returns, while save and discard clear it. Hover and
 * selection hit tests share one guard flag and keep the overlay graphic IDs the service hands
 * back, so later calls can remove those graphics. TinMapViewOverlayControl wraps a WPF user
 * control as an overlay that is added to, or removed from, the view found by its ID.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using Wpf = System.Windows;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
  internal class TinEditingSession
  {
    /// <summary>
    /// -1 means no view; MapView and StopEditing test for a negative ID, and StopEditing sets it
    /// back to -1.
    /// </summary>
    private int _viewId = -1;
    private TinLayer _tinLayer;
    /// <summary>
    /// Overlay graphic ID of the hover highlight, passed by ref to the service so it can be
    /// updated; RemoveHighlightOverlay resets it to -1.
    /// </summary>
    long _overlayId = -1;
    private bool _isConstrainedDelaunay;
    /// <summary>
    /// Set when an edit call returns without an exception; cleared by SaveEdits, a successful
    /// save-as, DiscardTinEdits and StopEditing.
    /// </summary>
    private bool _isDirty;
    private TinMapViewOverlayControl _targetTinLayerOverlay;
    /// <summary>
    /// Read from the user's selection settings in Initialize and passed to the service for both
    /// hover and selection graphics.
    /// </summary>
    private string _hiliteColor = String.Empty;
    /// <summary>
    /// Kept apart from _overlayId, so RemoveHighlightOverlay leaves the selection graphic in place
    /// and RemoveSelectionOverlay leaves the hover graphic.
    /// </summary>
    long _selectedOverlayId = -1;
    /// <summary>
    /// Edge index written by HighlightTinBreaklineAtMousePosition; DeleteBreakline acts only while
    /// it is 0 or more.
    /// </summary>
    long _highlightedEdgeIndex = -1;
    /// <summary>
    /// Guard shared by the hover and selection hit tests; while it is true, new requests return at
    /// once instead of queuing behind the running one.
    /// </summary>
    private bool _inHitTest = false;
    private ITinDatasetInterop _tinInterop;

    #region Properties

    internal ITinDatasetInterop TinDatasetInterop
    {
      get { return _tinInterop; }
    }
    #endregion Properties

    #region Control Properties

    internal TinLayer TinLayer
    {
      get { return _tinLayer; }
    }

    internal int ViewerID
    {
      get { return _viewId; }
    }

    internal bool IsDirty
    {
      get { return _isDirty; }
    }

    internal bool IsConstrainedDelaunay
    {
      get { return _isConstrainedDelaunay; }
    }

    #endregion Control Properties

    #region General Editing Functions

    internal Task Initialize(TinLayer tinLayer, int viewId)
    {
      _tinLayer = tinLayer;
      _viewId = viewId;

      // The layer and view ID are stored before this check, so a null layer keeps the view ID but
      // adds no overlay and loads no interop.
      if (_tinLayer == null)
        return Task.CompletedTask;

      // Only the color is read from the settings, and neither lambda uses them, so disposing them
      // at the end of the block does not affect the overlay or the queued task.
      using (var selectionSettings = SelectionSettings.CreateFromUserProfile())
      {
        _hiliteColor = selectionSettings.DefaultSelectionColor;

        Utilities.RunOnUIThread(() =>
        {
          // activate target layer overlay
          var targetLayer = new TargetTinLayerOverlay(_tinLayer);
          _targetTinLayerOverlay = new TinMapViewOverlayControl(_viewId, targetLayer, xRatio: 1);
          _targetTinLayerOverlay.AddToView();
        });

        return QueuedTask.Run(() =>
        {
          // Failures are swallowed, so _tinInterop can stay null and _isConstrainedDelaunay false
          // even though the returned task completes normally.
          try
          {
            _tinInterop = Analyst3DModule.Analyst3DDatasetService.QueryTinLayerDataset(Project.Current.GetID(), _tinLayer.URI);
            _isConstrainedDelaunay = Analyst3DModule.Analyst3DDatasetService.GetTinIsConstrainedDelaunay(Project.Current.GetID(), _tinLayer.URI);
          }
          catch { }
        }, TaskCreationOptions.None);
      }
    }

    internal MapViewInternal MapView()
    {
      // After StopEditing the ID is -1, so this returns null without searching for a view.
      if (_viewId < 0)
        return null;

      return MapViewInternal.Find(_viewId);
    }

    internal Task StopEditing(bool save)
    {
      // The old values are copied before the fields are cleared, so the queued call still gets the
      // right URI and view, while the session already reports no layer and a second call returns
      // at once.
      var viewId = _viewId;
      var tinLayer = _tinLayer;
      _isDirty = false;
      _viewId = -1;
      _tinLayer = null;

      if (viewId < 0 || tinLayer == null)
        return Task.CompletedTask;

      // RemoveTargetLayerOverlay passes false, so a TinEditorFeedback on the view stays active
      // here.
      RemoveTargetLayerOverlay();

      return QueuedTask.Run(() =>
      {
        try
        {
          // stop editing
          Analyst3DModule.Analyst3DDatasetService.TinDatasetStopEditing(Project.Current.GetID(), tinLayer.URI, viewId, save);
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    #endregion General Editing Functions

    #region Tin Edit Functions

    internal void RemoveTargetLayerOverlay()
    {
      // remove overlay
      Utilities.RunOnUIThread(() =>
      {
        // The null-conditional and the reset make a repeated removal do nothing.
        _targetTinLayerOverlay?.RemoveFromView(false);
        _targetTinLayerOverlay = null;
      });
    }

    internal Task AddNode(MapViewInternal mapView, TinPointHeightSource heightSource, MapPoint pnt, double height)
    {
      // All edit methods share this pattern: a missing layer, geometry or view returns a completed
      // task with no change. Otherwise the geometry is sent as XML with the view's ViewerID, and
      // _isDirty is set only if the service call did not throw, because exceptions are swallowed.
      if (_tinLayer == null || pnt == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetAddNode(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, pnt.ToXml(), heightSource, height);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task AddBreakline(MapViewInternal mapView, Polyline line, TinLineType linetype, TinLineHeightSource heightSource, double height)
    {
      // The line type, height source and height are passed to the service unchanged; only the
      // polyline is serialized.
      if (_tinLayer == null || line == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetAddBreakline(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, line.ToXml(), linetype, heightSource, height);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task AddPolygon(MapViewInternal mapView, Polygon polygon, TinLineType linetype, TinLineHeightSource heightSource, double height,
            TinAddPolygonMode polygonMode, double replaceOffset, bool useVertexSnapping, double snapDistance)
    {
      // The polygon mode, replace offset and snapping settings go straight to the service along
      // with the serialized polygon.
      if (_tinLayer == null || polygon == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetAddPolygon(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, polygon.ToXml(), linetype, heightSource, height,
                                polygonMode, replaceOffset, useVertexSnapping, snapDistance);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task ChangeNodeZ(MapViewInternal mapView, MapPoint pnt, double height)
    {
      if (_tinLayer == null || pnt == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetChangeNodeZ(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, pnt.ToXml(), height);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task DeleteNode(MapViewInternal mapView, MapPoint pnt)
    {
      if (_tinLayer == null || pnt == null || mapView == null)
        return Task.CompletedTask;

      // remove highlight overlay of node
      RemoveHighlightOverlay();

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetDeleteNode(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, pnt.ToXml());
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task DeleteBreakline(MapViewInternal mapView)
    {
      // No geometry is taken here; the edge comes from the last hover hit test, so a breakline
      // must be highlighted first.
      if (_tinLayer == null || mapView == null || _highlightedEdgeIndex < 0)
        return Task.CompletedTask;

      // Captured before RemoveHighlightOverlay resets _highlightedEdgeIndex to -1; reading the
      // field inside the lambda would pass -1 instead.
      var edgeIndex = _highlightedEdgeIndex;

      // remove highlight overlay of edge
      RemoveHighlightOverlay();

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetDeleteBreakline(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, edgeIndex);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task ConnectNodes(MapViewInternal mapView, Polyline line, TinLineType linetype)
    {
      if (_tinLayer == null || line == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetConnectNodes(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, line.ToXml(), linetype);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task SwapEdge(MapViewInternal mapView, MapPoint pnt)
    {
      if (_tinLayer == null || pnt == null || mapView == null)
        return Task.CompletedTask;

      // remove highlight overlay of edge
      RemoveHighlightOverlay();

      // Only a TIN that is not constrained asks first, and answering No cancels. For a constrained
      // TIN there is no prompt.
      if (_isConstrainedDelaunay == false &&
        DialogManager.ShowMessageBox(TinDatasetRes.SwapEdgeWarningMessage, TinDatasetRes.SwapEdgeWarningTitle, Wpf.MessageBoxButton.YesNo, Wpf.MessageBoxImage.Question) == Wpf.MessageBoxResult.No)
      {
        return Task.CompletedTask;
      }

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetSwapEdge(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, pnt.ToXml());
          // The flag is read again so the cached value matches the dataset after the swap.
          _isConstrainedDelaunay = Analyst3DModule.Analyst3DDatasetService.GetTinIsConstrainedDelaunay(Project.Current.GetID(), _tinLayer.URI);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    /// <summary>
    /// Takes any Geometry rather than a Polygon; the mask and selection method are passed through
    /// unchanged.
    /// </summary>
    internal Task ModifyDataArea(MapViewInternal mapView, Geometry polygon, TinDataAreaMask mask, TinDataAreaSelectionMethod selectionMethod)
    {
      if (_tinLayer == null || polygon == null || mapView == null)
        return Task.CompletedTask;

      // remove highlight overlay of node
      RemoveHighlightOverlay();

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetModifyDataArea(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID, polygon.ToXml(), mask, selectionMethod);
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task SaveEdits()
    {
      if (_tinLayer == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        // Unlike the other calls this rethrows, so a failed save faults the returned task and
        // _isDirty stays true.
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetSave(Project.Current.GetID(), _tinLayer.URI);
          _isDirty = false;
        }
        catch { throw; }
      }, TaskCreationOptions.None);
    }

    internal Task DiscardTinEdits(MapViewInternal mapView)
    {
      if (_tinLayer == null || mapView == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DModule.Analyst3DDatasetService.TinDatasetDiscardEdits(Project.Current.GetID(), _tinLayer.URI, mapView.ViewerID);
          // The constrained flag is read again so the cached value matches the dataset once edits
          // are discarded.
          _isConstrainedDelaunay = Analyst3DModule.Analyst3DDatasetService.GetTinIsConstrainedDelaunay(Project.Current.GetID(), _tinLayer.URI);
          _isDirty = false;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    internal Task SaveTinEditsAs()
    {
      if (_tinLayer == null)
        return Task.CompletedTask;

      // Opens the browse dialog in save mode with the TIN dataset filter; cancelling or closing it
      // returns a completed task.
      var env = new BrowseEnvironment(@"esri_browseDialogFilters_tinDatasets")
      {
        IsSaveMode = true,
        IsMultipleSelect = false,
        OverwritePrompt = true,
        SaveLocation = true,
        Title = TinDatasetRes.SaveTinAs
      };

      if (BrowseDialog.ShowDialog(env) != true)
        return Task.CompletedTask;

      string tinPath = env.SelectedText;

      // If the chosen path exists as a directory, the user is asked again to confirm the
      // overwrite, and No stops the save.
      if (System.IO.Directory.Exists(tinPath))
      {
        if (DialogManager.ShowMessageBox(TinDatasetRes.OverwriteConfirmation, TinDatasetRes.SaveTinAs, Wpf.MessageBoxButton.YesNo, Wpf.MessageBoxImage.Question) == Wpf.MessageBoxResult.No)
          return Task.CompletedTask;
      }

      return QueuedTask.Run(() =>
      {
        try
        {
          var succeed = Analyst3DModule.Analyst3DDatasetService.TinDatasetSaveAs(Project.Current.GetID(), _tinLayer.URI, tinPath);
          if (succeed == true)
          {
            // The name is the last path part without its extension; for a path ending in
            // terrain_v2 it is terrain_v2. The layer is then pointed at the new dataset under that
            // name.
            string name = System.IO.Path.GetFileNameWithoutExtension(tinPath);
            Analyst3DModule.Analyst3DDatasetService.UpdateTinLayerDataset(Project.Current.GetID(), _tinLayer.Map.URI, _tinLayer.URI, tinPath, name, true);
            // Cleared only when TinDatasetSaveAs returns true; a false result or a swallowed
            // exception leaves the dirty flag unchanged.
            _isDirty = false;
          }
        }
        catch { }
      }, TaskCreationOptions.None);
    }


    #endregion Tin Edit Functions

    #region Tin Constrained Functions

    /// <summary>
    /// Set the data set as constrained Delaunay
    /// </summary>
    public Task SetToConstrainedDelaunay()
    {
      // Already constrained, or no layer, returns at once; any answer other than Yes cancels.
      if (_tinLayer == null || _isConstrainedDelaunay == true)
        return Task.CompletedTask;

      if (DialogManager.ShowMessageBox(TinDatasetRes.SetToConstrainedWarningMessage, TinDatasetRes.SetToConstrainedWarningTitle, Wpf.MessageBoxButton.YesNo, Wpf.MessageBoxImage.Question) != Wpf.MessageBoxResult.Yes)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          // Set as constrained Delaunay
          Analyst3DModule.Analyst3DDatasetService.SetTinAsConstrainedDelaunay(Project.Current.GetID(), _tinLayer.URI);
          // Reset flag
          _isConstrainedDelaunay = true;
          // The conversion counts as an unsaved edit, so a later save or discard is needed to
          // clear the flag.
          _isDirty = true;
        }
        catch { }
      }, TaskCreationOptions.None);
    }

    #endregion Tin Constrained Functions

    #region Highlight Functions

    internal Task RemoveHighlightOverlay()
    {
      // If the view is not found, the stored IDs are left unchanged.
      var view = MapViewInternal.Find(_viewId);
      if (view == null)
        return Task.CompletedTask;

      // The long overlay ID is narrowed to int for the view's removal call. Clearing the edge
      // index as well means DeleteBreakline does nothing until hovering finds an edge again.
      var id = (int)_overlayId;
      _overlayId = -1;
      _highlightedEdgeIndex = -1;
      return view.RemoveOverlayGraphicAsync(id);
    }

    /// <summary>
    /// Highlight tin element when mouse moves on map
    /// </summary>
    internal async Task HighlightTinElementAtMousePosition(esriTinElementType elementType)
    {
      // this function is raised from MouseMove event of the MapView or TinEditTool.
      // if the latter arrives before the first has finished, skip it
      if (_inHitTest)
        return;

      // get view in overlay
      var view = MapViewInternal.Find(_viewId);
      if (view == null)
        return;

      // Set only after the view is found, so an early return never leaves the guard set.
      _inHitTest = true;

      try
      {
        // The cursor position is read from the view, and _overlayId goes by ref so the service can
        // update the stored hover graphic ID.
        await QueuedTask.Run(() =>
        {
          // highlight element hit test at mouse location
          Analyst3DModule.Analyst3DDatasetService.HighlightTinElement(Project.Current.GetID(), _tinLayer.URI, _viewId, elementType,
            _hiliteColor, view.CoordX, view.CoordY, ref _overlayId);
        }, TaskCreationOptions.None);
      }
      catch { }
      // Reached after success or after a swallowed exception, so a failing service call cannot
      // leave the guard stuck at true.
      _inHitTest = false;
    }

    /// <summary>
    /// Highlight tin break line when mouse moves on map
    /// </summary>
    internal async Task HighlightTinBreaklineAtMousePosition()
    {
      // this function is raised from MouseMove event of the MapView or TinEditTool.
      // if the latter arrives before the first has finished, skip it
      if (_inHitTest)
        return;

      // get view in overlay
      var view = MapViewInternal.Find(_viewId);
      if (view == null)
        return;

      // Set only after the view is found, mirroring the element hover.
      _inHitTest = true;

      try
      {
        // The out argument writes _highlightedEdgeIndex, which DeleteBreakline reads later.
        await QueuedTask.Run(() =>
        {
          // highlight break line hit test at mouse location
          Analyst3DModule.Analyst3DDatasetService.HighlightTinBreakline(Project.Current.GetID(), _tinLayer.URI, _viewId,
            _hiliteColor, view.CoordX, view.CoordY, ref _overlayId, out _highlightedEdgeIndex);
        }, TaskCreationOptions.None);
      }
      catch { }
      // Reached whether the service call succeeds or throws, so the shared guard is always
      // released.
      _inHitTest = false;
    }

    #endregion Highlight Functions

    #region Selection Functions

    /// <summary>
    /// Remove old selection overlay
    /// </summary>
    internal Task RemoveSelectionOverlay()
    {
      var view = MapViewInternal.Find(_viewId);
      if (view == null)
        return Task.CompletedTask;

      var id = (int)_selectedOverlayId;
      // With no recorded selection graphic this returns without calling the view.
      if (id < 0)
        return Task.CompletedTask;

      _selectedOverlayId = -1;
      return view.RemoveOverlayGraphicAsync(id);
    }

    /// <summary>
    /// Highlight tin element when select on map
    /// </summary>
    internal async Task SelectTinElementAtPosition(double coordX, double coordY, esriTinElementType elementType)
    {
      // skip if a hit test is still running
      if (_inHitTest)
        return;

      // get view in overlay
      var view = MapViewInternal.Find(_viewId);
      if (view == null)
        return;

      // Uses the same guard as hovering, so a selection made while a hover hit test is running is
      // dropped without notice.
      _inHitTest = true;

      try
      {
        // The given coordinates are used instead of the view cursor, and the result goes to
        // _selectedOverlayId, so the hover highlight stays separate.
        await QueuedTask.Run(() =>
        {
          // highlight element hit test at the given location
          Analyst3DModule.Analyst3DDatasetService.HighlightTinElement(Project.Current.GetID(), _tinLayer.URI, _viewId, elementType,
            _hiliteColor, coordX, coordY, ref _selectedOverlayId);
        }, TaskCreationOptions.None);
      }
      catch { }
      _inHitTest = false;
    }

    #endregion Selection Functions

    #region Interpolate Z Functions

    internal double InterpolateZ()
    {
      // get view in overlay
      var view = MapViewInternal.Find(_viewId);
      // Returns NaN when there is no view, and also when the service throws.
      if (view == null)
        return double.NaN;

      try
      {
        // Uses the view's current cursor coordinates as the query position.
        double xOut = view.CoordX;
        double yOut = view.CoordY;

        // interpolate Z
        return Analyst3DModule.Analyst3DDatasetService.InterpolateZOnTinSurface(Project.Current.GetID(), _tinLayer.URI, xOut, yOut);
      }
      catch { }

      return double.NaN;
    }

    internal void NeareastNodeHeight(ref double x, ref double y, ref double z)
    {
      // get view in overlay
      var view = MapViewInternal.Find(_viewId);
      // With no view, x, y and z keep whatever values the caller passed in.
      if (view == null)
        return;

      try
      {
        // Seeded with the cursor position and a NaN height before the service call. If the call
        // throws, the caller keeps these values unless the service had already written over them.
        x = view.CoordX;
        y = view.CoordY;
        z = double.NaN;

        // find nearest node position
        Analyst3DModule.Analyst3DDatasetService.QueryClosestTinNodePosition(Project.Current.GetID(), _tinLayer.URI, ref x, ref y, ref z);
      }
      catch { }
    }

    #endregion Interpolate Z Functions
  }

  /// <summary>
  /// Wraps a WPF user control as a map view overlay tied to a view ID; the view is looked up again
  /// on every add or remove.
  /// </summary>
  internal class TinMapViewOverlayControl
  {
    private int _viewId = -1;
    MapViewOverlayControl _mapOverlay;

    #region Public Functions

    public TinMapViewOverlayControl(int viewId, System.Windows.Controls.UserControl conrtol,
        OverlayControlRelativePosition position = default, double xRatio = 0, double yRatio = 0)
    {
      _viewId = viewId;
      // The control, position and ratios are handed to MapViewOverlayControl together with three
      // fixed flags.
      _mapOverlay = new MapViewOverlayControl(conrtol, true, false, false, position, xRatio, yRatio);
    }

    #endregion Public Functions

    #region Private Functions

    internal void RemoveFromView(bool removeFeedback = true)
    {
      // A negative ID or a missing view returns before _mapOverlay is cleared, so the overlay
      // reference is kept.
      MapViewInternal mapView = _viewId >= 0 ? MapViewInternal.Find(_viewId) : null;
      if (mapView == null)
        return;

      // The view's feedback is deactivated and detached only when asked and only when it is a
      // TinEditorFeedback; other feedback is left alone.
      if (removeFeedback && mapView.Feedback is TinEditorFeedback)
      {
        mapView.Feedback.Deactivate();
        mapView.Feedback = null;
      }

      if (_mapOverlay != null)
      {
        Utilities.RunOnUIThread(() =>
        {
          return mapView.ToMapView().RemoveOverlayControl(_mapOverlay);
        });
      }

      _mapOverlay = null;
    }

    internal void AddToView()
    {
      if (_viewId < 0)
        return;
      MapViewInternal mapView = MapViewInternal.Find(_viewId);
      if (mapView == null)
        return;

      // The MapView is resolved on the calling thread, and the overlay is added on the UI thread;
      // a null view is skipped.
      var view = mapView.ToMapView();
      Utilities.RunOnUIThread(() =>
      {
        view?.AddOverlayControl(_mapOverlay);
      });
    }

    #endregion Private Functions
  }
}
