/*
 * Implements a map tool that, while it is the current tool, shows a dockable explore panel over
 * the active map pane and publishes each finished sketch as a network locations query. Selecting
 * the tool calls ShowOverlayControl and switching away calls HideOverlayControl; both keep the
 * overlay, the event subscriptions and the cached key bindings in step. Key presses reach the
 * panel's view model through Ctrl navigation keys or gesture-to-command bindings read from the
 * panel view. LoxploreItem wraps one explored network location feature with its name, status,
 * filter metric and normal and highlight overlay graphics.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NetworkToolUtils;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using NetworkAnalysisTransportationModule = ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule;
using ArcGIS.Desktop.Core.Events;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  internal class LoxploreControlTool : NetworkDataSourceSketchToolBase
  {
    internal static readonly string ToolID = "esri_networkanalysis_transportation_Analysis_ExploreLocations_Tool";
    internal static readonly string FallbackToolID = @"esri_mapping_exploreTool";
    private MapViewOverlayControl _toolMapViewOverlayControl;
    /// <summary>
    /// Static, so it is shared by every instance of the tool; it is set on the first show that
    /// subscribes to project closing and cleared on hide.
    /// </summary>
    private static bool _projectClosingSubscribed = false;
    /// <summary>
    /// Backing field for KeyGestureToCmdBindingsLookup; it is reset to null on every show and hide
    /// so the bindings are re-read from the current overlay's view.
    /// </summary>
    private Dictionary<KeyGesture, ICommand> _keyGestureToCmdBindingsLookup;

    //State for persisting overlay control position between instances
    private double _xToolDialogPositionRatio = 0.05;
    /// <summary>
    /// Ratios are overwritten by PositionChanged and passed to each new MapViewOverlayControl, so
    /// the panel reopens where the user last dragged it; the defaults place it near the left and
    /// bottom edges.
    /// </summary>
    private double _yToolDialogPositionRatio = 0.95;

    private MapView _toolMapView;
    private LoxploreView _toolDialogControl;
    private SubscriptionToken _onActiveMapViewChangedToken;
    private INotifyCollectionChanged _notifyMapTOCSelectedLayersChanged;

    internal LoxploreControlTool()
    {
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/NetworkAnalystExploreLocations.cur";
    }

    /// <summary>
    /// The cursor handed to the feedback comes from _cursorFile, which the constructor sets.
    /// </summary>
    protected override System.Threading.Tasks.Task<IViewerFeedback> CreateViewerFeedbackAsync(View view)
    {
      return Task<IViewerFeedback>.FromResult(
        (IViewerFeedback)new NetworkExploreItemsViewerFeedback(view, true, _cursor));
    }

    /// <summary>
    /// Returns without publishing if there is no active internal map view. Otherwise the sketch is
    /// adjusted against that view on the QueuedTask thread and published as a Locations query for
    /// the target view and public map view.
    /// </summary>
    protected override async Task OnMapSketchFinishedAsync(MapSketchFinishedEventArgs e)
    {
      IInternalMappingModule mappingInternal = NetworkAnalysisTransportationModule.MappingInternal;

      MapViewInternal mapViewInternal = mappingInternal?.ActiveMapView;
      MapView mapView = mappingInternal?.GetPublicMapView(mappingInternal?.ActiveMapView);

      if (mapViewInternal == null)
        return;

      Geometry sketchGeometry = e.GeometryString;

      Geometry geometryInMapSR = await QueuedTask.Run(() =>  NetworkToolUtils.AdjustGeometry(sketchGeometry, mapViewInternal), TaskCreationOptions.None);
      NetworkDatasetQuerySketchCompletedEvent.Publish(NetworkQueryCategory.Locations, GetTargetView(), mapView, geometryInMapSR);
    }

    protected override Task OnToolChangedAsync(ToolEventArgs e)
    {
      // Only a real change of tool matters: becoming current shows the panel in the active view,
      // and any other change hides it.
      if ((e.CurrentID != e.PreviousID))
      {
        if (e.CurrentID == this.ID)
        {
          ShowOverlayControl(MapView.Active);
        }
        else
        {
          HideOverlayControl();
        }
      }

      return System.Threading.Tasks.Task.CompletedTask;
    }

    protected override async Task OnActiveNetworkConnectionDataChangedAsync(NetworkConnectionDataChangedEventArgs e)
    {
    }

    /// <summary>
    /// Lazily filled on first use; if the view returns null or no overlay exists, the field stays
    /// null and the query is retried on the next access.
    /// </summary>
    private Dictionary<KeyGesture, ICommand> KeyGestureToCmdBindingsLookup => _keyGestureToCmdBindingsLookup ?? (_keyGestureToCmdBindingsLookup = QueryKeyGestureToCmdBindingsFromView());

    /// <summary>
    /// Completes at once without touching any state; it only exists so there is a handler to
    /// subscribe and unsubscribe.
    /// </summary>
    private static Task OnProjectClosing(ProjectClosingEventArgs args)
    {
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Ignores views that cannot host the panel and the view the panel already shows. For any other
    /// map pane, the panel is hidden and the fallback explore tool is selected.
    /// </summary>
    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      MapView selectedMapView = args.IncomingView;
      if (!CanShowOverlayControl(selectedMapView))
      {
        return;
      }

      if (IsOverlayControlShowingMapView(selectedMapView))
      {
        return;
      }

      //Hide and deselect tool. The tool will be reselected once the corresponding view is active.
      HideOverlayControl();

      // Not awaited, so the event handler returns without waiting for the tool switch.
      Util.NonAwaitCall(() => FrameworkApplication.SetCurrentToolAsync(FallbackToolID));
    }

    private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        // Lets the view model pick a new context layer whenever the table of contents selection
        // changes.
        _toolDialogControl?.ActiveLoxploreViewModel?.UpdateActiveContextNALayer();
    }

    /// <summary>
    /// Keys already handled elsewhere are ignored; a consumed shortcut marks the event handled but
    /// the base handler still runs.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.Handled)
        return;

      LoxploreViewModel viewModel = _toolDialogControl?.ActiveLoxploreViewModel;
      if (HandleToolKeyboardShortcut(viewModel, e.Key))
      {
        e.Handled = true;
      }

      base.OnKeyDown(e);
    }

    private void MapViewOverlayControl_PositionChanged(
        object sender,
        OverlayControlPositionChangedEventArgs args)
    {
      //Persist xy ratios for restore
      _xToolDialogPositionRatio = args.XRatio;
      _yToolDialogPositionRatio = args.YRatio;
    }

    internal bool CanShowOverlayControl(MapView mapView)
    {
      MapViewInternal internalMapView = NetworkAnalysisTransportationModule.MappingInternal.GetInternalMapView(mapView);
      // True only for a non-null view whose internal counterpart is a map pane view.
      return mapView != null && (internalMapView?.IsMapPaneView ?? false);
    }

    /// <summary>
    /// False when there is no panel, no view model, or no internal view for the given map view;
    /// otherwise the view model decides whether it already shows that view.
    /// </summary>
    internal bool IsOverlayControlShowingMapView(MapView compareMapView)
    {
      if (_toolDialogControl == null)
        return false;

      LoxploreViewModel viewModel = _toolDialogControl.ActiveLoxploreViewModel;
      if (viewModel == null)
        return false;

      MapViewInternal internalCompareMapView = NetworkAnalysisTransportationModule.MappingInternal.GetInternalMapView(compareMapView);
      if (internalCompareMapView == null)
        return false;

      return viewModel.IsShowingCurrentContext(compareMapView);
    }

    internal void ShowOverlayControl(MapView mapView)
    {
      if (!CanShowOverlayControl(mapView))
      {
        return;
      }

      MapViewInternal internalMapView = NetworkAnalysisTransportationModule.MappingInternal.GetInternalMapView(mapView);
      // The panel view is created once and kept across hide and show, so its items stay tied to
      // the map; later shows only point its view model at the new view.
      if (_toolDialogControl == null)
      {
        _toolDialogControl = new LoxploreView()
        {
          ActiveLoxploreViewModel = new LoxploreViewModel(internalMapView)
        };
        System.Windows.Controls.Panel.SetZIndex(_toolDialogControl, 1);
      }
      else
      {
        //Update internalMapView, continuing to use map dependent exisiting items.
        _toolDialogControl.ActiveLoxploreViewModel?.UpdateMapView(internalMapView);
      }

      // Each show builds a fresh overlay wrapper around the same panel, positioned from the
      // top-left with the stored ratios.
      if ((mapView != null) && internalMapView.IsMapPaneView)
      {
        _keyGestureToCmdBindingsLookup = null;
        _toolMapViewOverlayControl = new MapViewOverlayControl(
            _toolDialogControl,
            true,
            false,
            true,
            OverlayControlRelativePosition.TopLeft,
            _xToolDialogPositionRatio,
            _yToolDialogPositionRatio);
        _toolMapViewOverlayControl.PositionChanged += MapViewOverlayControl_PositionChanged;
        mapView.AddOverlayControl(_toolMapViewOverlayControl);
        _toolMapView = mapView;

        // Subscriptions are guarded so repeated shows without a hide do not add duplicate
        // handlers.
        if (!_projectClosingSubscribed)
        {
          _projectClosingSubscribed = true;
          ProjectClosingEvent.Subscribe(OnProjectClosing);
        }

        if (_onActiveMapViewChangedToken == null)
        {
          _onActiveMapViewChangedToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
        }

        if (_notifyMapTOCSelectedLayersChanged == null)
        {
            // Watches the selected-layers collection of the table of contents that is active at
            // the first show; it is kept until hide detaches it.
            MapTOC activeTOC = NetworkAnalysisTransportationModule.MappingInternal?.ActiveTOC;
            _notifyMapTOCSelectedLayersChanged = activeTOC?.SelectedLayers;
            if (_notifyMapTOCSelectedLayersChanged != null)
            {
                _notifyMapTOCSelectedLayersChanged.CollectionChanged += SelectedLayersChanged;
            }
        }
      }
    }

    internal void HideOverlayControl()
    {
      // Returns early when nothing is shown, which leaves all subscriptions as they are.
      if (_toolMapViewOverlayControl == null)
      {
        return;
      }

      LoxploreViewModel viewModel = (_toolMapViewOverlayControl?.Control as LoxploreView)?.ActiveLoxploreViewModel;
      // Items are cleared before the overlay is removed, so the next show starts empty.
      viewModel?.ClearItems();

      _toolMapViewOverlayControl.PositionChanged -= MapViewOverlayControl_PositionChanged;

      _toolMapView?.RemoveOverlayControl(_toolMapViewOverlayControl);

      _keyGestureToCmdBindingsLookup = null;

      _toolMapViewOverlayControl = null;

      if (_projectClosingSubscribed)
      {
        _projectClosingSubscribed = false;
        ProjectClosingEvent.Unsubscribe(OnProjectClosing);
      }

      if (_onActiveMapViewChangedToken != null)
      {
        ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
        _onActiveMapViewChangedToken = null;
      }

      // Detaching and nulling here lets the next show attach to whichever table of contents is
      // active then.
      if (_notifyMapTOCSelectedLayersChanged != null) _notifyMapTOCSelectedLayersChanged.CollectionChanged -= SelectedLayersChanged;
      _notifyMapTOCSelectedLayersChanged = null;
    }

    /// <summary>
    /// Ctrl alone tries the navigation keys first. Then the key and the exact modifier set are
    /// looked up in the view's gesture bindings.
    /// </summary>
    private bool HandleToolKeyboardShortcut(LoxploreViewModel vm, Key key)
    {
      if (vm == null)
        return false;

      ModifierKeys mods = Keyboard.Modifiers;

      //NOTE: Don't use keyboard shortcuts which are commands When Ctrl alone is pressed: Ctrl+C/X/V/Z/A
      if (mods == ModifierKeys.Control)
      {
        if (HandleToolNavigationKeyboardShortcutImpl(vm, key))
          return true;
      }

      Dictionary<KeyGesture, ICommand> keyGestureToCmdBindingsLookup = KeyGestureToCmdBindingsLookup;
      if (keyGestureToCmdBindingsLookup != null)
      {
        // When nothing matches, FirstOrDefault yields a default pair whose Value is null, so the
        // key is not consumed.
        KeyValuePair<KeyGesture, ICommand> matchingBinding =
          keyGestureToCmdBindingsLookup.Where(kvp => kvp.Key.Key == key &&
                                                     kvp.Key.Modifiers == mods).FirstOrDefault();

        ICommand cmd = matchingBinding.Value;
        if (cmd != null)
        {
          try
          {
            if (cmd.CanExecute(null))
            {
              cmd.Execute(null);
            }

            // A matched binding counts as handled even if CanExecute was false; an exception is
            // traced and the key falls through as unhandled.
            return true;  //Handled
          }
          catch (Exception exc)
          {
            Trace.WriteLine(exc);
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Maps a key to a direction and an optional jump to an end. Home is backward to the end, End
    /// is forward to the end, and Down and Up step one item.
    /// </summary>
    private static bool HandleToolNavigationKeyboardShortcutImpl(LoxploreViewModel vm, Key key)
    {
      if (vm == null)
        return false;

      bool? dirNext = null;
      bool reverseDir = false;      //For RTL UX
      bool jumpToEnd = false;

      switch (key)
      {
        case Key.Home:
          dirNext = false;
          jumpToEnd = true;
          break;
        case Key.End:
          dirNext = true;
          jumpToEnd = true;
          break;
        case Key.Down:
          dirNext = true;
          break;
        case Key.Up:
          dirNext = false;
          break;
        case Key.Right:
          dirNext = true;
          // Left and Right flip in right-to-left cultures: Right with an RTL UI culture becomes
          // dirNext false, moving to the previous item.
          reverseDir = true;
          break;
        case Key.Left:
          dirNext = false;
          reverseDir = true;
          break;
      }

      if (reverseDir && dirNext.HasValue)
      {
        bool isRightToLeft = System.Globalization.CultureInfo.CurrentUICulture?.TextInfo?.IsRightToLeft ?? false;
        if (isRightToLeft)
          dirNext = !dirNext.Value;
      }

      // Keys outside the six handled ones leave dirNext null and are not consumed.
      if (dirNext.HasValue)
      {
        vm.HighlightNavigate(dirNext.Value, jumpToEnd);
        return true;
      }

      return false;
    }

    private Dictionary<KeyGesture, ICommand> QueryKeyGestureToCmdBindingsFromView()
    {
      LoxploreView infoView = _toolMapViewOverlayControl?.Control as LoxploreView;
      if (infoView != null)
        return infoView.QueryKeyGestureToCmdBindings();
      return null;
    }
  }

  internal class LoxploreItem : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    public NAClassType NALocationClassType { get; private set; }

    public string AnalysisSubLayerName { get; private set; }

    public long OID { get; private set; }
    public string ItemName { get; private set; }
    public NetworkLocationExploreStatus LocationStatus { get; private set; }
    public double? DistanceToNetworkInMeters { get; private set; }
    public double PrimaryFilterMetric { get; private set; }

    public CIMShapeGraphic Graphic { get; private set; }
    public CIMShapeGraphic HighlightGraphic { get; private set; }

    /// <summary>
    /// The feature must be non-null, because its OID, name, status and distance are read in the
    /// chained constructor call.
    /// </summary>
    internal LoxploreItem(NAClassType naLocationClassType,
        string analysisSubLayerName,
        NALocationExploreFeature naxploreLocFeature,
        BackStageOptionsArchiveManager.SymbolStoreSet symStoreSet,
        MapPoint filterMetricFocusPoint = null) : 
        this(naLocationClassType,
             analysisSubLayerName,
             naxploreLocFeature.OID,
             naxploreLocFeature.Name,
             naxploreLocFeature.LocationStatus,
             naxploreLocFeature.DistanceToNetworkInMeters)
    {
      this.Model = naxploreLocFeature;
      // Uses the feature's metric relative to the optional focus point, falling back to
      // double.MaxValue when no value is produced.
      PrimaryFilterMetric = naxploreLocFeature?.QueryPrimaryFilterMetric(filterMetricFocusPoint) ?? double.MaxValue;
      // Both graphics come from the same symbol set: the false flag builds the normal graphic and
      // true builds the highlight graphic.
      Graphic = naxploreLocFeature?.CreateOverlayShapeGraphic(symStoreSet, false);
      HighlightGraphic = naxploreLocFeature?.CreateOverlayShapeGraphic(symStoreSet, true);
    }

    /// <summary>
    /// Used for items without a feature, such as placeholder rows; Model, the metric and the
    /// graphics are left at their defaults.
    /// </summary>
    internal LoxploreItem(
        NAClassType naLocationClassType,
        string analysisSubLayerName,
        long oid,
        string itemName,
        NetworkLocationExploreStatus locationStatus,
        double? distanceToNetworkInMeters = null)
    {
      this.NALocationClassType = naLocationClassType;
      this.AnalysisSubLayerName = analysisSubLayerName;

      this.OID = oid;
      this.ItemName = itemName;
      this.LocationStatus = locationStatus;
      this.DistanceToNetworkInMeters = distanceToNetworkInMeters;
    }

    /// <summary>
    /// Null when Model does not hold a NALocationExploreFeature.
    /// </summary>
    internal NALocationExploreFeature LoxploreFeature => Model as NALocationExploreFeature;

    /// <summary>
    /// Rebuilds both graphics from a new symbol set; with no feature both become null.
    /// </summary>
    internal void InternalResetGraphics(BackStageOptionsArchiveManager.SymbolStoreSet symStoreSet)
    {
      Graphic = LoxploreFeature?.CreateOverlayShapeGraphic(symStoreSet, false);
      HighlightGraphic = LoxploreFeature?.CreateOverlayShapeGraphic(symStoreSet, true);
    }
  }
}
