/*
 * Provides the shared behaviour of the LAS point selection tools used in a viewer pane. Activation
 * checks the active pane and view, subscribes to selection, sketch, project-save and layer-removal
 * events, shows the subclass's overlay control and installs a LasSelectionFeedback that sketches
 * the SelectionSketchType shape. When a sketch finishes, the Shift/Ctrl state picks a combination
 * method and the subclass's ExecuteSelection runs the selection. The active LAS layer, taken from
 * the TOC's most recently selected layer, is enabled while the tool runs, swapped when the TOC
 * picks another LAS layer, disabled during project saves and disabled again on reset.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal abstract class AdvancedLasSelectionToolBase : ViewerPaneToolBase
  {
    /// <summary>
    /// Each token is null while its event is not subscribed; OnDeactivateImpl sets them back to
    /// null so the next activation subscribes again.
    /// </summary>
    private SubscriptionToken _sketchFinishedToken = null;
    private SubscriptionToken _selectionChangedToken = null;
    private SubscriptionToken _selectionChangedExToken = null;
    private SubscriptionToken _projectSavingToken = null;
    private SubscriptionToken _projectSavedToken = null;
    private SubscriptionToken _layersRemovedToken = null;
    /// <summary>
    /// Layer currently enabled for LAS selection, or null; ResetTool and OnLayersRemoved clear it
    /// before or after disabling it.
    /// </summary>
    private ArcGIS.Desktop.Mapping.Layer _activeLayer = null;
    /// <summary>
    /// View captured on a successful activation; ResetTool does not clear it, so the next
    /// OnActivateAsync can still reach the old feedback through it.
    /// </summary>
    private MapViewInternal _mapView = null;
    /// <summary>
    /// The one overlay currently shown; SetActiveOverlay swaps it.
    /// </summary>
    private LasSelectionMapViewOverlayControl _currentOverlayMapControl = null;

    protected AdvancedLasSelectionToolBase()
    {

    }

    /// <summary>
    /// Called once per successful activation; the returned element is wrapped in a
    /// LasSelectionMapViewOverlayControl for the active viewer.
    /// </summary>
    protected abstract FrameworkElement CreateOverlayControl();

    protected override Task OnActivateAsync(bool isActive)
    {
      if (_cursor == null)
        _cursor = Cursors.Arrow;

      // Any feedback left from an earlier activation is deactivated first, on both activation and
      // deactivation, so its sketch is cleared before anything new is installed.
      var viewerLasSelection = _mapView?.Feedback as LasSelectionFeedback;
      if (viewerLasSelection != null)
      {
        viewerLasSelection.Cursor = Cursors.Arrow;
        viewerLasSelection.Deactivate();
      }

      var viewerPaneVM = FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel;
      if (isActive)
      {
        if (viewerPaneVM == null)
        {
          // With a map pane active rather than a viewer pane, the tool stays current but sets
          // nothing up; any other pane type deactivates the tool.
          if (FrameworkApplication.Panes?.ActivePane is IMapPane)
            return Task.CompletedTask;

          return DeactivateTool();
        }
        // While the viewer is still initializing, the tool is only recorded as the last selection
        // tool, and no events, overlay or feedback are set up.
        if (!viewerPaneVM.IsViewerPaneInitialized)
        {
          MappingModule.SetLastSelectionTool(ID);
          return Task.CompletedTask;
        }
        _mapView = viewerPaneVM.GetActiveView() as MapViewInternal;
        // Comparing with true treats a null view and a viewer that is not yet created the same
        // way.
        if (_mapView?.IsViewerCreated != true)
          return DeactivateTool();

        MappingModule.SetLastSelectionTool(ID);

        {
          // The null checks stop a repeated activation from subscribing the same handler twice.
          if (_selectionChangedToken == null)
            _selectionChangedToken = ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEvent.Subscribe(SelectionChanged);
          if (_selectionChangedExToken == null)
            _selectionChangedExToken = MapSelectionChangedExEvent.Subscribe(SelectionChangedEx);
          if (_projectSavingToken == null)
            _projectSavingToken = ProjectSavingEvent.Subscribe(OnProjectSaving);
          if (_projectSavedToken == null)
            _projectSavedToken = ProjectSavedEvent.Subscribe(OnProjectSaved);
          if (_layersRemovedToken == null)
            _layersRemovedToken = LayersRemovedEvent.Subscribe(OnLayersRemoved);
          if (_sketchFinishedToken == null)
            _sketchFinishedToken = MapSketchComplete.Subscribe(OnMapSketchFinished);

          ConnectToTOCSelectionChanges();

          var toolOverlayControl = CreateOverlayControl();

          // SetActiveOverlay removes any overlay still shown before adding this one.
          LasSelectionMapViewOverlayControl newOverlay = new LasSelectionMapViewOverlayControl(_mapView.ViewerID, toolOverlayControl);
          SetActiveOverlay(newOverlay);

          // The sketch is cleared and the input mode reset before the new feedback takes over the
          // view.
          _mapView.ClearEditSketch();
          _mapView.UserInputMode = UserInputMode.Default;

          // A null cursor makes the feedback choose a cursor from SelectionSketchType.
          _mapView.Feedback = new LasSelectionFeedback(_mapView, SelectionSketchType, null);

          _activeLayer = MappingModule.ActiveTOC.MostRecentlySelectedLayer;

          if (_mapView.Map != null)
          {
            // NonAwaitCall starts the enabling task without waiting for it, so activation can
            // return before the layer is enabled.
            Util.NonAwaitCall(() =>
            {
              return LasSelectionUtilities.EnableActiveLASLayer(_mapView.Map, _activeLayer, true);
            }, nameof(OnActivateAsync));
          }
        }
      }
      else
      {
        ResetTool();
      }
      return Task.CompletedTask;
    }

    /// <summary>
    /// Unsubscribes first, then removes the overlay, restores the input mode, drops the feedback
    /// and finally disables the active layer.
    /// </summary>
    void ResetTool()
    {
      OnDeactivateImpl();

      SetActiveOverlay(null);

      if (_mapView != null)
      {
        _mapView.ResetUserInputMode();

        _mapView.Feedback?.Deactivate();
        _mapView.Feedback = null;

        if (_mapView.Map != null && _activeLayer != null)
        {
          // The layer is copied to a local before the field is cleared, so the deferred call still
          // disables the old layer.
          var oldLayer = _activeLayer;
          _activeLayer = null;

          Util.NonAwaitCall(() =>
          {
            return LasSelectionUtilities.EnableActiveLASLayer(_mapView.Map, oldLayer, false);
          }, nameof(ResetTool));
        }
      }
    }

    protected override Task OnDeactivateImpl()
    {
      MapSketchComplete.Unsubscribe(_sketchFinishedToken);
      _sketchFinishedToken = null;
      ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEvent.Unsubscribe(_selectionChangedToken);
      _selectionChangedToken = null;
      MapSelectionChangedExEvent.Unsubscribe(_selectionChangedExToken);
      _selectionChangedExToken = null;
      ProjectSavingEvent.Unsubscribe(_projectSavingToken);
      _projectSavingToken = null;
      ProjectSavedEvent.Unsubscribe(_projectSavedToken);
      _projectSavedToken = null;
      LayersRemovedEvent.Unsubscribe(_layersRemovedToken);
      _layersRemovedToken = null;

      DisconnectToTOCSelectionChanges();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Handles changes to the active TOC's selected-layer collection; nothing is attached when
    /// there is no TOC or collection.
    /// </summary>
    private void ConnectToTOCSelectionChanges()
    {
      var toc = MappingModule.ActiveTOC;
      var collectionChanged = toc?.SelectedLayers;
      if (collectionChanged != null)
        collectionChanged.CollectionChanged += OnSelectedLayersChanged;
    }

    /// <summary>
    /// Reads MappingModule.ActiveTOC again at the time of the call instead of reusing the
    /// collection it attached to.
    /// </summary>
    private void DisconnectToTOCSelectionChanges()
    {
      var toc = MappingModule.ActiveTOC;
      var collectionChanged = toc?.SelectedLayers;
      if (collectionChanged != null)
        collectionChanged.CollectionChanged -= OnSelectedLayersChanged;
    }

    protected override bool? OnActivePaneChanged(Pane pane)
    {
      return false;
    }

    /// <summary>
    /// Events for maps other than the active view's map are ignored; a non-empty selection is
    /// turned into a SelectionSetInternal for that map and applied.
    /// </summary>
    private async void SelectionChanged(ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEventArgs e)
    {
      var mapView = MappingModule.ActiveMapViewInternal;

      if (mapView == null || e.Map != mapView.Map)
      {
        return;
      }

      if (e.Selection != null && e.Selection.Count != 0)
      {
        var set = new SelectionSetInternal(e.Map);

        await set.Set();
      }
    }

    private void SelectionChangedEx(MapSelectionChangedExEventArgs e)
    {
      var mapView = MappingModule.ActiveMapViewInternal;

      if (mapView == null || e.Map != mapView.Map)
      {
        return;
      }

      // OnSelectedLayersChanged reads this stored count to decide whether to clear the selection.
      mapView.SelectionCount = e.SelectionCount;
    }

    /// <summary>
    /// The old overlay is removed before the new one is stored; passing null only removes.
    /// </summary>
    private void SetActiveOverlay(LasSelectionMapViewOverlayControl overlay)
    {
      _currentOverlayMapControl?.RemoveFromView();
      _currentOverlayMapControl = overlay;
      _currentOverlayMapControl?.AddToView();
    }

    #region Sketch Handlers

    private void OnMapSketchFinished(MapSketchFinishedEventArgs e)
    {
      OnSketchFinished(e);
    }
    /// <summary>
    /// Shift and Ctrl together give And, Shift alone Add, Ctrl alone Subtract, neither New; for
    /// example a sketch drawn with Ctrl held subtracts from the current selection.
    /// </summary>
    internal Task OnSketchFinished(MapSketchFinishedEventArgs e)
    {
      // Sketches with no view or no geometry are ignored.
      if (e.MapView == null || e.GeometryString == null)
        return Task.CompletedTask;

      var added = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
      var removed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

      SelectionCombinationMethod combinationMethod = SelectionCombinationMethod.New;
      if (added && removed)
        combinationMethod = SelectionCombinationMethod.And;
      else if (added)
        combinationMethod = SelectionCombinationMethod.Add;
      else if (removed)
        combinationMethod = SelectionCombinationMethod.Subtract;

      return ExecuteSelection(e.MapView, e.GeometryString, combinationMethod);
    }

    protected abstract Task ExecuteSelection(MapViewInternal mapView, Geometry geometryString, SelectionCombinationMethod combinationMethod);

    /// <summary>
    /// Polygon unless a subclass overrides it; LasClusterSelectionTool uses Point.
    /// </summary>
    public virtual SketchGeometryType SelectionSketchType => SketchGeometryType.Polygon;
    #endregion

    #region LayerSelection

    /// <summary>
    /// Only removing the active layer matters: the view's selection is cleared and the tool
    /// deactivated.
    /// </summary>
    private void OnLayersRemoved(LayerEventsArgs obj)
    {
      if (_activeLayer != null && obj.Layers.Contains(_activeLayer))
      {
        _activeLayer = null;
        _mapView?.ClearMapSelection(); // Clear tool related selections
        DeactivateTool();
      }
    }

    /// <summary>
    /// Selecting a different LAS layer in the TOC moves the enabled state to it, and selecting a
    /// different non-LAS layer switches to the tool with ID esri_mapping_exploreTool. Reselecting
    /// the current active layer does nothing.
    /// </summary>
    private void OnSelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var layer = MappingModule.ActiveTOC.MostRecentlySelectedLayer;

      // find match layer and enable the layer if found
      if (IsLasDatasetLayer(layer) && layer != _activeLayer)
      {
        //Change of LAS layer selection
        //Disable the old active layer
        if (_activeLayer != null)
        {
          // Copied so the deferred disable acts on the old layer after _activeLayer is reassigned.
          var oldLayer = _activeLayer;
          Util.NonAwaitCall(() =>
          {
            return LasSelectionUtilities.EnableActiveLASLayer(oldLayer, false);
          }, nameof(OnSelectedLayersChanged));

          // Clear the previous LAS layer selection when user picks another layer
          MapViewInternal view = MappingModule.ActiveMapViewInternal;
          // SelectionCount is the value kept up to date by SelectionChangedEx.
          if (view != null && view.SelectionCount > 0)
            view.ClearMapSelection();
        }

        _activeLayer = layer;
        Util.NonAwaitCall(() =>
        {
          return LasSelectionUtilities.EnableActiveLASLayer(layer);
        }, nameof(OnSelectedLayersChanged));
        return;
      }
      else if(layer != _activeLayer)
      {
        //Change of Tool when user selects other Non-LAS Layer from TOC
        FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
      }
    }

    /// <summary>
    /// Identified by the CIM layer type string, so only LAS dataset layers match.
    /// </summary>
    private static bool IsLasDatasetLayer(ArcGIS.Desktop.Mapping.Layer layer)
    {
      return layer != null && layer.LayerType == "CIMLASDatasetLayer";
    }

    #endregion

    #region ProjectChange Handlers
    /// <summary>
    /// Re-enables the active layer that OnProjectSaving disabled.
    /// </summary>
    private void OnProjectSaved(ProjectEventArgs obj)
    {
      Util.NonAwaitCall(() =>
      {
        return LasSelectionUtilities.EnableActiveLASLayer(_activeLayer);
      }, nameof(OnProjectSaved));
    }

    /// <summary>
    /// The disabling task is handed back to the event instead of being started and left running,
    /// unlike the other enable calls.
    /// </summary>
    private Task OnProjectSaving(ProjectEventArgs arg)
    {
      return LasSelectionUtilities.EnableActiveLASLayer(_activeLayer, false);
    }

    #endregion
  }
}
