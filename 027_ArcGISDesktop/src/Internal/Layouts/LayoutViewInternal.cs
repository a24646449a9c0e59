/*
 * Hosts a layout page viewer together with one embedded map view per map frame, and keeps those
 * map views, the page zoom readout, the pause-drawing state, the color vision simulation banner
 * and the contents pane in step with the layout. The constructor subscribes to viewer, map view
 * and element events, and UninitializeView disposes every map frame's map view before
 * unsubscribing the same handlers. Map views are built by InitMapFrameAsync when the CreatingView,
 * InsertingMapFrame or MapFrameSetView operations complete. They are stored in _mapViews under the
 * map frame name and queued in _mapViewsToInit so that OnDrawingComplete pushes each one's camera
 * once. Later changes inside a hosted map view are gathered in _deSet, and after an 800 ms
 * DelayedExecute, SyncMapFrame and UpdateMapView write them back to the matching map frame on the
 * GUI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using Mapping = ArcGIS.Desktop.Mapping;
using Map = ArcGIS.Desktop.Mapping.Map;
using Core = ArcGIS.Desktop.Core;
using TOCControlViewModel = ArcGIS.Desktop.Internal.Layouts.TOC.TOCControlViewModel;
using Element = ArcGIS.Desktop.Layouts.Element;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Core;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Internal.DesktopService;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using SnappingSettings = ArcGIS.Desktop.Mapping.DisplaySettings;
using ColorManagementSettings = ArcGIS.Desktop.Internal.Mapping.ColorManagementSettings;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.Layouts
{
  public partial class LayoutViewInternal : View, ServiceContracts.ILayoutViewerSync, ILayoutViewInternal, INotifyPropertyChanged
  {
    /// <summary>
    /// Center and scale of the last camera that OnCameraChanged accepted; after the first draw, a
    /// camera that matches all three only re-fires the extent event and skips the zoom readout
    /// update.
    /// </summary>
    private double _lastCenterX = double.NaN;
    private double _lastCenterY = double.NaN;
    private double _lastScale = double.NaN;

    private Layout _layout = null;

    /// <summary>
    /// Page zoom as a percentage: OnCameraChanged sets it to the camera scale divided by the
    /// application scale factor, and FromPixels and ToPixels divide it by 100 to get their zoom
    /// factor.
    /// </summary>
    private double _zoomPercentage;
    /// <summary>
    /// Saved view definition that may be null; it supplies the initial page extent, the
    /// pause-drawing flag, the default map frame name and the color vision mode.
    /// </summary>
    private CIMLayoutView _cimLayoutView = null;

    /// <summary>
    /// Map views keyed by map frame name; it is read both from UI handlers and from QueuedTask.Run
    /// work, and a map frame rename moves its entry to the new key in InitMapFrameAsync.
    /// </summary>
    private readonly ConcurrentDictionary<string, MapViewInternal> _mapViews = new ConcurrentDictionary<string, MapViewInternal>();

    /// <summary>
    /// Overlay banner that exists only while a non-Normal color vision mode is being shown;
    /// UpdateCloseBanner creates and removes it.
    /// </summary>
    private CloseControl _closeBannerControl = null;

    /// <summary>
    /// Either this view or the map view of the activated map frame; InitializeInputConfiguration
    /// and SetDefaultMouseActions act only while it is this view.
    /// </summary>
    private View _activatedView = null;

    /// <summary>
    /// Public wrapper that ToLayoutView returns and that LayoutViewEvent payloads carry.
    /// </summary>
    internal ArcGIS.Desktop.Layouts.LayoutView LayoutView;

    /// <summary>
    /// Map views created since the last draw completed; OnDrawingComplete pushes each one's camera
    /// once and then resets the field to null.
    /// </summary>
    private List<MapViewInternal> _mapViewsToInit = null;

    /// <summary>
    /// Map views that have changed and are waiting for SyncMapFrame; _de delays that call so that
    /// bursts of changes collapse into one batch.
    /// </summary>
    private readonly HashSet<MapViewInternal> _deSet = new HashSet<MapViewInternal>();
    private readonly DelayedExecute _de = new DelayedExecute();

    internal LayoutViewInternal(int projectID, Layout layout, CIMLayoutView cimLayoutView)
      : base()
    {
      // The viewer ID comes from the viewer service, and until a map frame is activated the view
      // treats itself as the active input target.
      _viewerID = _viewerService.NextUniqueViewerID;
      _activatedView = this;

      try
      {
        // Loads the open-hand cursor for navigation; if the stream is missing, navigation is built
        // with a null cursor.
        Cursor cursor = null;
        var resourceStream = System.Windows.Application.GetResourceStream(new Uri(@"/ArcGIS.Desktop.Resources;component/Cursors/OpenHand.cur", UriKind.Relative));
        if (resourceStream != null)
        {
          cursor = new Cursor(resourceStream.Stream);
        }

        Navigation = new ViewerNavigation(this, cursor);
      }
      catch (System.Exception) // ResourceModule may not be loaded (embedded layouts for example).
      {
        // Any failure while loading the cursor still leaves Navigation set, only without a custom
        // cursor.
        Navigation = new ViewerNavigation(this, null);
      }

      _projectID = projectID;

      Layout = layout;

      _cimLayoutView = cimLayoutView;
      // _pauseDrawing starts false, so a saved true value runs the full setter: it changes
      // application state and publishes the event, while no map views exist yet.
      if (cimLayoutView != null)
        PauseDrawing = cimLayoutView.PauseDrawing;

      //subscribe to events sunk by this class
			Internal.Mapping.ViewerExtentChanged.Subscribe(OnViewerExtentChanged, false);
			// Every map view state event goes to OnViewerChanged, which debounces them into one
			// map frame sync per map view.
			MapViewTimeChangedEvent.Subscribe(OnViewerChanged, false);
			MapViewRangeChangedEvent.Subscribe(OnViewerChanged, false);
			MapViewSliderSettingsChangedEvent.Subscribe(OnViewerChanged, false);
			MapViewFloorChangedEvent.Subscribe(OnViewerChanged, false);
			SceneDrawingModeChangedEvent.Subscribe(OnViewerChanged, false);
			FieldOfViewChangedEvent.Subscribe(OnViewerChanged, false);
			ElementEvent.Subscribe(OnElementEvent, false);
      ExploratoryAnalysisUpdatedEvent.Subscribe(OnAnalysisChanged, false);
      RenderingEffectChangedEvent.Subscribe(OnEffectChanged, false);
      ArcGIS.Desktop.Framework.Events.DictionaryChangedEvent.Subscribe(OnDictionaryChanged, false);
    }

    public override void InitializeView()
    {
      base.InitializeView();
    }

    public override async System.Threading.Tasks.Task UninitializeView()
    {
      // The contents tree is disposed first, then each map frame's map view is awaited in turn,
      // and base uninitialization runs only after every handler has been removed.
      ContentsRoot?.Dispose();

			var mapFrames = Layout?.GetElementsAsFlattenedList()?.OfType<MapFrame>();
			if (mapFrames != null && mapFrames.Any())
      {
        foreach (var mf in mapFrames)
        {
           await DisposeMapFrameViewer(mf);
        }
      }

      // unsubscribe from events sunk by this class
			Internal.Mapping.ViewerExtentChanged.Unsubscribe((this.OnViewerExtentChanged));
			MapViewTimeChangedEvent.Unsubscribe(OnViewerChanged);
			MapViewRangeChangedEvent.Unsubscribe(OnViewerChanged);
			MapViewSliderSettingsChangedEvent.Unsubscribe(OnViewerChanged);
			MapViewFloorChangedEvent.Unsubscribe(OnViewerChanged);
			SceneDrawingModeChangedEvent.Unsubscribe(OnViewerChanged);
			FieldOfViewChangedEvent.Unsubscribe(OnViewerChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
      ExploratoryAnalysisUpdatedEvent.Unsubscribe(OnAnalysisChanged);
      RenderingEffectChangedEvent.Unsubscribe(OnEffectChanged);
      ArcGIS.Desktop.Framework.Events.DictionaryChangedEvent.Unsubscribe(OnDictionaryChanged);

      await base.UninitializeView();
    }

    public string QuickHitTestElement()
    {
      // Returns an empty string before the viewer exists, null if the viewer call throws, and
      // otherwise the viewer's hit-test result, which OnDragOver passes to Layout.FindElement.
      if (!_isViewerCreated)
				return string.Empty;

      string uriHit = null;
      try
      {
        uriHit = (_viewer as ServiceContracts.ILayoutViewer)?.HitTestElement();
      }
      catch
      {
        // if there are any problems while reading the element name, return null
      }

      return uriHit;
    }

    internal void UpdateSpellCheckEnabled()
    {
      // Fire-and-forget worker task: if an element is being edited inline, it pushes the current
      // application spell-check setting into the edit sketch and refreshes its errors, then
      // updates the layout; exceptions are discarded.
      QueuedTask.Run(() =>
      {
        try
        {
          if (LayoutsModule.InlineEditElement != null)
          {
            BeginEditSketchProperty(SketchProperty.EnableSpellChecking);
            SetEditSketchProperty(SketchProperty.EnableSpellChecking, FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled, true);
            RefreshEditSketchSpellingErrors();
          }
          Layout?.UpdateSpellCheckEnabled();
        }
        catch (System.Exception)
        {
        }
      });
    }

    void OnDictionaryChanged(EventArgs changed)
    {
      // A dictionary change can alter which words are misspelled, so the spell-check state is
      // pushed again.
      UpdateSpellCheckEnabled();
    }


    protected override ArcGIS.Desktop.Framework.OperationManager OperationManager => Layout.OperationManager;

    internal void Refresh()
    {
      // Throws when called on the wrong thread; otherwise it redraws the layout through the layout
      // service and then redraws every hosted map view, discarding any exception.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      try
      {
        LayoutsModule.LayoutService.RefreshDrawing(Project.Current.GetID(), Layout?.URI);

        if (_mapViews != null)
        {
          foreach(var kvp in _mapViews)
          {
            kvp.Value?.Redraw(true);
          }
        }
      }
      catch (System.Exception)
      {
      }
    }

    public override async System.Threading.Tasks.Task Initialize(View parentView = null, string elementName = null)
    {
      // In test mode neither the base initialization nor the banner runs.
      if (FrameworkApplication.TestMode)
        return;

      await base.Initialize(parentView, elementName);

      // Shows the banner for a mode that was set before initialization, because the
      // ColorVisionDeficiencyMode setter only updates the banner once the viewer is initialized.
      UpdateCloseBanner(ColorVisionDeficiencyMode);
    }

		public override ColorVisionDeficiencyType ColorVisionDeficiencyMode
		{
			get
			{
				return base.ColorVisionDeficiencyMode;
			}
			set
			{
        // _isViewerInitialized becomes true when CreatingView completes; before that, Initialize
        // takes care of the banner.
        if (_isViewerInitialized)
        {
          UpdateCloseBanner(value);
        }

        base.ColorVisionDeficiencyMode = value;
			}
		}

		internal CloseControlVM CloseBannerVM => _closeBannerControl?.DataContext as CloseControlVM; 
		/// <summary>
		/// Runs on the UI thread. A non-Normal mode lazily creates the banner control and its view
		/// model, adds it as an overlay, and writes one vision simulator item labeled for the mode;
		/// Normal removes that item and then drops the overlay once no items remain.
		/// </summary>
		private void UpdateCloseBanner(ColorVisionDeficiencyType colorVisionDeficiencyMode)
		{
			if(FrameworkApplication.TestMode)
				return;

			Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
        var vm = _closeBannerControl?.DataContext as CloseControlVM;

				if (colorVisionDeficiencyMode != ColorVisionDeficiencyType.Normal)
				{
					if (_closeBannerControl == null)
					{
						_closeBannerControl = new CloseControl();
						_closeBannerControl.DataContext = new CloseControlVM();
						AddOverlayControl(_closeBannerControl, false);
					}
					if (vm == null)
					{
						vm = new CloseControlVM();
						_closeBannerControl.DataContext = vm;
					}

					// Any mode other than the four listed below leaves the label empty.
					string bannerLabel = string.Empty;
					if (colorVisionDeficiencyMode == ColorVisionDeficiencyType.Protanopia)
					{
						bannerLabel = Internal.Mapping.Utilities.EffectsUtils.ProtanopiaBannerLabel;
					}
					else if (colorVisionDeficiencyMode == ColorVisionDeficiencyType.Deuteranopia)
					{
						bannerLabel = Internal.Mapping.Utilities.EffectsUtils.DeuteranopiaBannerLabel;
					}
					else if (colorVisionDeficiencyMode == ColorVisionDeficiencyType.Tritanopia)
					{
						bannerLabel = Internal.Mapping.Utilities.EffectsUtils.TritanopiaBannerLabel;
					}
					else if (colorVisionDeficiencyMode == ColorVisionDeficiencyType.Achromatopsia)
					{
						bannerLabel = Internal.Mapping.Utilities.EffectsUtils.AchromatopsiaBannerLabel;
					}

					var item = new CloseControlItem(bannerLabel, Internal.Mapping.Utilities.EffectsUtils.ExitCVDSTooltip, OnVisionSimulatorBannerClose, CloseControlType.VisionSimulator);
					item.Label = bannerLabel;
					item.SortPriority = 0;
					// The simulator item goes into slot 0: an existing first item is overwritten
					// instead of a second item being added.
					if (vm.Items.Count > 0)
						vm.Items[0] = item;
					else
						vm.AddItem(item);
				}
				else
				{
					if (vm != null)
					{
						vm.RemoveItem(CloseControlType.VisionSimulator, true);
					}
					if (_closeBannerControl != null && vm.Items.Count == 0)
					{
						RemoveOverlayControl(_closeBannerControl);
						_closeBannerControl = null;
					}
				}
			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		private void OnVisionSimulatorBannerClose()
    {
			// Closing the banner resets the mode to Normal, and the setter then removes the
			// banner.
			if (ColorVisionDeficiencyMode != ColorVisionDeficiencyType.Normal)
				ColorVisionDeficiencyMode = ColorVisionDeficiencyType.Normal;
		}

    public override string DatasetName
    {
      get
      {
        return Layout?.Name;
      }
    }

    internal View ActivatedView
    {
      get
      {
        return _activatedView;
      }
      set
      {
        if (_activatedView == value)
          return;

        _activatedView = value;

        NotifyPropertyChanged("ActivatedView");
      }
    }

    internal Layout Layout
    {
      get
      {
        return _layout;
      }
      set
      {
        _layout = value;
      }
    }

    public override IElementContainer ElementContainer
    {
      get
      {
        return _layout;
      }
    }

    /// <summary>
    /// Only Layout and GraphicsLayer containers are wired; any other object is ignored. C# events
    /// allow duplicate subscriptions, so each connect must be matched by one
    /// DisconnectElementSelection.
    /// </summary>
    public override void ConnectElementSelection(object container)
    {
      if (container is Layout)
        (container as Layout).SelectionChanged += base.OnElementSelectionChanged;

      if (container is GraphicsLayer)
        (container as GraphicsLayer).SelectionChanged += base.OnElementSelectionChanged;
    }

    public override void DisconnectElementSelection(object container)
    {
      if (container is Layout)
        (container as Layout).SelectionChanged -= base.OnElementSelectionChanged;

      if (container is GraphicsLayer)
        (container as GraphicsLayer).SelectionChanged -= base.OnElementSelectionChanged;
    }

    private bool _pauseDrawing = false;
    /// <summary>
    /// Passes the current pause flag and the frame's top-center point (center X, YMax of the frame
    /// extent) to the map view; it does nothing when the frame has no map view or no extent.
    /// </summary>
    private void SetPauseDrawing(MapFrame mapFrame)
    {
      var mapView = GetMapView(mapFrame);
      var env = ((mapFrame?.CIMElement as CIMMapFrame)?.Frame)?.Extent;
      if (mapView != null && env != null)
        mapView.SetPauseDrawing(_pauseDrawing, env.Center.X, env.YMax);
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Only while drawing is paused: a moved map frame gets its pause anchor recomputed from its
      // new placement.
      if (!_pauseDrawing)
        return;

      if (args?.Hint == ElementEventHint.PlacementChanged)
      {
        var mapFrames = args?.Elements?.OfType<MapFrame>();
        if (mapFrames == null || !mapFrames.Any())
          return;

        foreach (var mf in mapFrames)
          SetPauseDrawing(mf);
      }
    }

    public bool PauseDrawing
    {
      get
      {
        return _pauseDrawing;
      }
      set
      {
        // Setting the same value does nothing, so no state change or event is repeated.
        if (_pauseDrawing == value)
          return;

        _pauseDrawing = value;
        SetPauseDrawing(_pauseDrawing, 0, 0);

        // The application state that commands use follows this view only while it is the active
        // layout view.
        if (this == LayoutsModule.ActiveLayoutView)
        {
          if (_pauseDrawing)
            FrameworkApplication.State.Activate(@"esri_layouts_activeLayoutViewPaused");
          else
            FrameworkApplication.State.Deactivate(@"esri_layouts_activeLayoutViewPaused");
        }

        // Every hosted map view gets the new flag, anchored at its own map frame.
        foreach (var kvp in _mapViews)
        {
          SetPauseDrawing(Layout?.FindElement(kvp.Key) as MapFrame);
        }

        NotifyPropertyChanged(@"PauseDrawing");

        var lyt = ToLayoutView();
        if (lyt != null)
          LayoutViewEvent.Publish(new LayoutViewEventArgs(lyt, LayoutViewEventHint.PauseDrawingChanged, _pauseDrawing));
      }
    }

    /// <summary>
    /// Returns null until the viewer exists. The viewer reports the page extent in page units, and
    /// each corner is converted only when a different unit factory code is requested; when units is
    /// null, page units are used.
    /// </summary>
    internal EnvelopeN GetExtent(int? units = null)
    {
      if (!_isViewerCreated)
        return null;

      double xMin = 0;
      double yMin = 0;
      double xMax = 0;
      double yMax = 0;

      _viewer.GetExtent(ref xMin, ref yMin, ref xMax, ref yMax);

      if (units == null)
      {
        units = Layout.Page.Units.FactoryCode;
      }
      if (units != Layout.Page.Units.FactoryCode)
      {
        xMin = PageUtil.Convert(xMin, Layout.Page.Units.FactoryCode, (int)units);
        yMin = PageUtil.Convert(yMin, Layout.Page.Units.FactoryCode, (int)units);
        xMax = PageUtil.Convert(xMax, Layout.Page.Units.FactoryCode, (int)units);
        yMax = PageUtil.Convert(yMax, Layout.Page.Units.FactoryCode, (int)units);
      }

			return new EnvelopeN()
      {
        XMin = xMin,
        YMin = yMin,
        XMax = xMax,
        YMax = yMax,
				SpatialReference = CIMSpatialReference
			};
    }

    internal CIMGuide LastRulerClick { get; set; }

    /// <summary>
    /// The setter zooms the viewer, whereas OnCameraChanged writes _zoomPercentage directly, so a
    /// camera update does not trigger another zoom request.
    /// </summary>
    public double ZoomPercentage
    {
      get
      {
        return _zoomPercentage;
      }
      set
      {
        if (_zoomPercentage == value)
          return;

        _zoomPercentage = value;
        ZoomToPercentage(_zoomPercentage);
      }
    }

    public override void LoadZoomStrings()
    {
      // Preset values are fractions of full size, from 10.0 down to 0.25; UpdateZoomReadout also
      // divides the percentage by 100 before formatting.
      _zoomStrings = new ObservableCollection<string>();
      _zoomStrings.Clear();

      _zoomStrings.Add(UIHelpers.FormatAsPercent(10.0));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(8.0));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(4.0));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(2.0));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(1.5));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(1.0));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(0.75));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(0.5));
      _zoomStrings.Add(UIHelpers.FormatAsPercent(0.25));

			DefaultZoomStrings = _zoomStrings;
		}

		private enum ScrollDirection
    {
      Left,
      Right,
      Up,
      Down
    };

    /// <summary>
    /// Trims the string, strips one leading or trailing percent sign only when more than two
    /// characters remain, and parses with the current UI culture; for example, " 150% " becomes 150
    /// and sets ZoomPercentage to 150. Null, empty or unparsable input returns false without
    /// changing the zoom.
    /// </summary>
    public override bool ApplyZoomString(string zoomString)
    {
      if (zoomString == null || zoomString.Length == 0)
        return false;

      string zs = zoomString.Trim();
      if (zs.Length > 2)
      {
        if (zs.EndsWith("%"))
          zs = zs.Substring(0, zs.Length - 1);
        else if (zs.StartsWith("%"))
          zs = zs.Substring(1, zs.Length - 1);
      }

      double result;
      if (double.TryParse(zs, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentUICulture, out result) == false)
        return false;

      ZoomPercentage = result;
      return true;
    }


    public override ColorManagementSettings GetColorManagementSettings(bool forceNonMapContext = false)
    {
      if (_layout == null)
      {
        // With no layout there is nothing to read, so the ArcGIS color model with empty profiles
        // is returned.
        return new ColorManagementSettings(ColorModel.ArcGIS, string.Empty, string.Empty);
      }

      var layoutSettings = new ColorManagementSettings(_layout.ColorModel, _layout.RGBColorProfile, _layout.CMYKColorProfile);

      if (forceNonMapContext)
      {
        return layoutSettings;
      }

      if (DefaultMapFrame == null || DefaultMapFrame.Map == null)
      {
        return layoutSettings;
      }
      var map = DefaultMapFrame.Map as Internal.Mapping.IInternalMap;
      if (map == null)
      {
        return layoutSettings;
      }

      // The map's RGB and CMYK profiles are layered onto the layout settings only when the active
      // layout view's contents pane has exactly one selected item and that item sits under the map
      // frame named like the default map frame; note that this reads the active layout view, not
      // necessarily this one.
      if (LayoutsModule.ActiveLayoutView?.IsContentsInitialized ?? false)
      {
        var selItems = (LayoutsModule.ActiveLayoutView?.Contents?.ContentsViewModel as IMultiSelectTreeViewModel)?.ItemSelection
          ?.SelectedItems;
        if (selItems != null && selItems.Count() == 1 && selItems[0] != null)
        {
          var mapFrame = selItems[0].FindParent<TOCMapFrameViewModel>();
          if (mapFrame != null && string.Equals(mapFrame.Name, DefaultMapFrame.Name, System.StringComparison.InvariantCulture))
          {
            return new ColorManagementSettings(layoutSettings, map.RGBColorProfile, map.CMYKColorProfile);
          }
        }
      }

      return layoutSettings;
    }

    public override void InitSnapping()
    {
      // Snapping starts from the application-wide snapping settings; DatasetPropertyChanged later
      // overwrites these values with the viewer's own.
      base.SnapEnabled = SnappingSettings.Snapping.SnappingOn;
      base.SnapType = SnappingSettings.Snapping.SnapType;
    }

    internal ArcGIS.Desktop.Layouts.LayoutView ToLayoutView()
    {
      return LayoutView;
    }
    
    #region Events

    public override double PointToWorld(double value)
    {
      // Converts a value in points to the layout's display unit; it returns 0 when the display
      // unit is not linear.
      ArcGIS.Core.Internal.CIM.LinearUnit lu = (Layout?.DisplayUnit as LinearDisplayUnit)?.LinearUnit;
      if (lu == null)
        return 0;

      return PageUtil.Convert(value, PageUtil.Points, lu);
    }

    internal System.Windows.Media.Imaging.BitmapSource CreatePreview(double dpi)
    {
      // Page size converted to inches times dpi, truncated to integers: an 8.5 x 11 in page at 96
      // dpi gives 816 x 1056 pixels.
      double widthIn = PageUtil.Convert(Layout.Page.Width, Layout.Page.Units, PageUtil.Inches);
      double heightIn = PageUtil.Convert(Layout.Page.Height, Layout.Page.Units, PageUtil.Inches);

      double w = widthIn * dpi;
      double h = heightIn * dpi;

      return CaptureThumbnail((int)w, (int)h, false);
    }
    internal double FromPixels(double dip, int? units = null)
    {
      if (Layout == null)
        return 0;

      // Screen distance is divided by the zoom factor, so at 200% (z = 2) a given pixel length
      // covers half the page distance it covers at 100%. A zero ZoomPercentage makes this a double
      // divide by zero, which yields infinity instead of throwing.
      double z = ZoomPercentage / 100.0;

      if (units == null)
      {
        units = Layout.Page.Units.FactoryCode;
      }

      switch (units)
      {
        case 109008: // inches
          return PixelUtil.PixelsToIn(dip) / z;
        case 1033: // centimeters
          return PixelUtil.PixelsToCm(dip) / z;
        case 1025: // millimeters
          return PixelUtil.PixelsToMm(dip) / z;
        case 109016: // points
          return PixelUtil.PixelsToPt(dip) / z;
      }

      // Unit codes other than the four handled above give 0, as does a missing layout.
      return 0;
    }

    internal double ToPixels(double value, int? units = null)
    {
      // This is the inverse of FromPixels, multiplying by the zoom factor; unlike FromPixels it
      // has no null check, so Layout must be set when units is omitted.
      double z = ZoomPercentage / 100.0;

      if (units == null)
      {
        units = Layout.Page.Units.FactoryCode;
      }

      switch (units)
      {
        case 109008: // inches
          return PixelUtil.InToPixels((double)value) * z;
        case 1033: // centimeters
          return PixelUtil.CmToPixels((double)value) * z;
        case 1025: // millimeters
          return PixelUtil.MmToPixels((double)value) * z;
        case 109016: // points
          return PixelUtil.PtToPixels((double)value) * z;
      }

      return 0;
    }

    #endregion


    #region

    public override ArcGIS.Desktop.Internal.Mapping.Win32.RECT GetScreenShotClientRect()
    {
      // A layout viewer reports the page's client rectangle, so screenshots frame the page rather
      // than the whole view.
      var viewer = _viewer as ServiceContracts.ILayoutViewer;
      if (viewer != null)
				return viewer.GetPageClientRect();
			return base.GetScreenShotClientRect();
    }

    internal void NotifyPageChanged(int projectId, string layoutPath, string[] elementNames, ServiceContracts.PageUpdateHint hint)
    {
      // Must be called on the CIM thread, and it forwards the change only once a viewer exists.
      LayoutUtil.EnsureCIMThread();

      if (_viewer != null)
      {
        try
        {
          var viewer = _viewer as ServiceContracts.ILayoutViewer;
          viewer.NotifyPageChanged(projectId, layoutPath, elementNames, hint);
        }
        catch
        {
          // connection to the viewer service lost
        }
      }
    }
    #endregion

    #region OnSketchCreated
    public override void OnSketchCancelled(int sketchId)
    {
      // Negative sketch IDs are ignored; otherwise any pending layout sketch is cancelled before
      // the cancel event is published synchronously on the dispatcher.
      if (sketchId < 0)
        return;

      // cancel pending template sketch if any
      if (LayoutsModule.IsSketching)
        LayoutsModule.CancelSketching();

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        ViewSketchCancelledEvent.Publish(new View.ViewSketchCancelledEventArgs(this, sketchId));
      }
      );
    }
    #endregion

    public void OnSelectionComplete()
    {
      if (Layout == null)
        return;

      // Turns a selection of element parts into a selection of whole elements. The names are read
      // before the part selection is cleared, because clearing first would lose them.
      if (Layout.SelectedElementParts != null && Layout.SelectedElementParts.Any())
      {
        var elementNames = (Layout as IElementContainerInternal).SelectedElementNames;
        Layout.ClearElementPartSelection();
        Layout.SelectElements(elementNames);
      }
    }

    public bool CanZoomToWholePage
    {
      get
      {
        return true;
      }
    }

    public void ZoomToWholePage()
    {
      if (_viewer != null)
      {
        try
        {
          var viewer = _viewer as ServiceContracts.ILayoutViewer;
          viewer.ZoomToWholePage();
        }
        catch
        {
          // connection to the viewer service lost
        }
      }
    }

    public bool CanZoomToPageWidth
    {
      get
      {
        return true;
      }
    }

    public void ZoomToPageWidth()
    {
      if (_viewer != null)
      {
        try
        {
          var viewer = _viewer as ServiceContracts.ILayoutViewer;
          viewer.ZoomToPageWidth();
        }
        catch
        {
          // connection to the viewer service lost
        }
      }
    }
    /// <summary>Zooms the view to the full extent of the layout.</summary>
    public void ZoomToFullExtent()
    {
      try
      {
        _viewer?.ZoomToFullExtent(0);
      }
      catch
      {
        // connection to the viewer service lost
      }
    }

    public void ZoomToPercentage(double percentage)
    {
      if (_viewer != null)
      {
        try
        {
          var viewer = _viewer as ServiceContracts.ILayoutViewer;
          // The percentage is multiplied by the application scale factor, and OnCameraChanged
          // divides it back out: at a scale factor of 1.5, 100% is sent as 150, and a camera scale
          // of 150 reads back as 100%.
          viewer.SetZoomPercentage(percentage * FrameworkApplication.ScaleFactor);
        }
        catch
        {
          // connection to the viewer service lost
        }
      }
    }

    public void ZoomPageLeft()
    {
      ZoomPage(ScrollDirection.Left);
    }
    public void ZoomPageRight()
    {
      ZoomPage(ScrollDirection.Right);
    }

    public void ZoomPageUp()
    {
      ZoomPage(ScrollDirection.Up);
    }

    public void ZoomPageDown()
    {
      ZoomPage(ScrollDirection.Down);
    }

    /// <summary>
    /// Shifts the current extent by one full width or height without resizing it; for example, Left
    /// turns XMin 0, XMax 10 into -10, 0. A non-EnvelopeN extent does nothing.
    /// </summary>
    private void ZoomPage(ScrollDirection dir)
    {
      var env = Extent as EnvelopeN;
      if (env == null)
        return;

      double width = env.XMax - env.XMin;
      double height = env.YMax - env.YMin;
      switch (dir)
      {
        case ScrollDirection.Left:
          env.XMin -= width;
          env.XMax -= width;
          break;
        case ScrollDirection.Right:
          env.XMin += width;
          env.XMax += width;
          break;
        case ScrollDirection.Up:
          env.YMin += height;
          env.YMax += height;
          break;
        case ScrollDirection.Down:
          env.YMin -= height;
          env.YMax -= height;
          break;
      }
      ZoomTo(env);
    }

    internal bool HasSameLayout(LayoutViewInternal other)
    {
      if (other == null)
        return false;

      // The same instance, including both being null, counts as the same layout; otherwise the
      // layouts are compared by URI.
      if (other.Layout == Layout)
        return true;

      if (other.Layout == null)
        return false;

      var uri1 = Layout != null ? Layout.URI : string.Empty;
      var uri2 = other.Layout != null ? other.Layout.URI : string.Empty;
      return uri1 == uri2;
    }

    /// <summary>
    /// Tells the viewer to activate the frame, or passes null to return to page editing, and
    /// records the input target. If the frame has no map view, _activatedView becomes null, so
    /// neither the page nor a map view takes input configuration; viewer errors are discarded.
    /// </summary>
    internal void ActivateElement(MapFrame mapFrame, bool shadeExterior = true)
    {
      if (!_isViewerCreated)
        return;

      try
      {
        if (mapFrame != null)
        {
          (_viewer as ServiceContracts.ILayoutViewer).ActivateElement(mapFrame.Name, shadeExterior);
          _activatedView = _mapViews.ContainsKey(mapFrame.Name) ? _mapViews[mapFrame.Name] : null;
        }
        else
        {
          (_viewer as ServiceContracts.ILayoutViewer).ActivateElement(null, shadeExterior);
          _activatedView = this;
        }
      }
      catch
      {
      }
    }


    public MapFrame ActivatedMapFrame
    {
      get
      {
        return _activatedMapFrame;
      }
      set
      {
        _activatedMapFrame = value;
        NotifyPropertyChanged("ActivatedMapFrame");
      }
    }

    /// <summary>
    /// Activating always targets the default map frame: ActivatedMapFrame becomes DefaultMapFrame
    /// or null, and the application state flag is switched to match.
    /// </summary>
    public bool MapFrameActivated
    {
      get
      {
        return _mapFrameActivated;
      }
      set
      {
        _mapFrameActivated = value;
        if (_mapFrameActivated == true)
        {
          FrameworkApplication.State.Activate(@"esri_layouts_mapFrameActivated");
        }
        else
        {
          FrameworkApplication.State.Deactivate(@"esri_layouts_mapFrameActivated");
        }

        ActivatedMapFrame = _mapFrameActivated ? DefaultMapFrame : null;
      }
    }

    MapFrame _activatedMapFrame;
    bool _mapFrameActivated = false;
    private MapFrame _defaultMapFrame = null;
    internal MapFrame DefaultMapFrame
    {
      get { return _defaultMapFrame; }
      set
      {
        // The equality check also ends propagation: other panes showing this layout receive the
        // same frame and return here immediately.
        if (_defaultMapFrame == value)
          return;

        if (_defaultMapFrame != null)
          _defaultMapFrame.PropertyChanged -= DefaultMapFrame_PropertyChanged;

        _defaultMapFrame = value;

        if (_defaultMapFrame != null)
          _defaultMapFrame.PropertyChanged += DefaultMapFrame_PropertyChanged;

        // Without an application or an active layout pane, the change is kept but nothing is
        // propagated and no notification is raised.
        if (System.Windows.Application.Current == null)
          return;

        var activePane = FrameworkApplication.Panes.ActivePane as LayoutPaneViewModel;
        if (activePane == null || activePane.LayoutViewInternal == null)
          return;

        Internal.Mapping.Utilities.NonAwaitScheduleUIThread(async () =>
        {
          // Only the view in the active pane drives the application's active map view and its time
          // and range sliders; if the frame has no map or no map view yet, the active map view is
          // cleared.
          if (activePane.LayoutViewInternal == this)
          {
            if (_defaultMapFrame != null && _defaultMapFrame.Map != null && _mapViews.ContainsKey(_defaultMapFrame.Name))
            {
              LayoutsModule.MappingInternal.ActiveMapView = _mapViews[_defaultMapFrame.Name];

              await activePane.InitTimeSlider(false);
              await activePane.InitRangeSlider(false);
            }
            else
            {
              LayoutsModule.MappingInternal.ActiveMapView = null;              
            }
          }

          var layoutPanes = FrameworkApplication.Panes.FindLayoutPanes(Layout);
          var lpanes = layoutPanes?.OfType<LayoutPaneViewModel>();
          if (lpanes != null && lpanes.Any())
          {
            foreach (var lyp in lpanes)
            {
              if (lyp.LayoutViewInternal != this)
                lyp.LayoutViewInternal.DefaultMapFrame = _defaultMapFrame;
            }
          }
          NotifyPropertyChanged("DefaultMapFrame");
        },
        System.Windows.Threading.DispatcherPriority.Normal, true); // Map needs to be initialized
      }
    }

    private void DefaultMapFrame_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A map path change alters what the default frame shows, so listeners are notified even
      // though the frame reference is unchanged.
      if (e.PropertyName == @"MapPath")
      {
        NotifyPropertyChanged("DefaultMapFrame");
      }
    }

    public bool DefaultMapFrameExists
    {
      get
      {
        return DefaultMapFrame != null;
      }
    }

    internal CIMGuide HitTestGuide(double x = double.NaN, double y = double.NaN)
    {
      // Returns null on a worker thread, when the page has no guides, or when the viewer pane or
      // its content is missing.
      if (QueuedTask.OnWorker)
        return null;

      if (Layout == null || Layout.Page.Guides == null || !Layout.Page.Guides.Any())
        return null;

      var viewerPane = _viewerPane as ViewerPaneViewModel;
      if (viewerPane == null)
        return null;

      if (viewerPane.PaneContent == null)
        return null;

      // Uses the explicit point when given, otherwise the current cursor coordinates in page
      // units.
      var mouseX = double.IsNaN(x) ? CoordX : x;
      var mouseY = double.IsNaN(y) ? CoordY : y;
      double closestToX = double.MaxValue;
      CIMGuide hitGuide = null;
      // Horizontal guides are measured against Y and vertical guides against X, and a single
      // running minimum picks the closest guide of either orientation.
      foreach (var guide in Layout.Page.Guides)
      {
        var distFromAxis = Math.Abs(guide.Position - mouseY);
        if (guide.Orientation == ArcGIS.Core.CIM.Orientation.Horizontal && distFromAxis < closestToX)
        {
          hitGuide = guide;
          closestToX = distFromAxis;
        }
        distFromAxis = Math.Abs(guide.Position - mouseX);
        if (guide.Orientation == ArcGIS.Core.CIM.Orientation.Vertical && distFromAxis < closestToX)
        {
          hitGuide = guide;
          closestToX = distFromAxis;
        }
      }

      // The guide is accepted only within 8 screen pixels converted to page units at the current
      // zoom; at 200% that allowance in page units is half what it is at 100%.
      double min = 8.0; // pixels
      double limitX = FromPixels(min);
      if (limitX < closestToX)
        return null;

      return hitGuide;
    }

    internal MapViewInternal GetMapView(MapFrame mapFrame)
    {
      if (mapFrame == null)
        return null;

      MapViewInternal mv = null;
      _mapViews.TryGetValue(mapFrame.Name, out mv);
      return mv;
    }

    /// <summary>
    /// Reverse lookup by a linear scan of _mapViews; returns null if the map view is not hosted
    /// here or its name no longer resolves to a map frame.
    /// </summary>
    internal MapFrame GetMapFrame(MapViewInternal mapView)
    {
      if (mapView == null)
        return null;

      if (_mapViews == null)
        return null;

      MapFrame mf = null;
      foreach (var kvp in _mapViews)
      {
        if (kvp.Value == mapView)
        {
          mf = Layout?.FindElement(kvp.Key) as MapFrame;
          break;
        }
      }
      return mf;
    }

    public override void InitializeInputConfiguration(InputConfiguration inputConfiguration, bool isFeedbackActive, bool disableNavigation)
    {
      // Input is configured for the page only when no map frame is activated; an activated frame's
      // map view handles its own input.
      if (!_isViewerCreated || _activatedView != this)
        return;

      base.InitializeInputConfiguration(inputConfiguration, isFeedbackActive, disableNavigation);

      // default to normal layout pan/zoom behavior, using default navigation cursor (OpenHand)
      var mm = inputConfiguration.MouseConfiguration;
      if (!isFeedbackActive)
      {
        mm.CurrentUserInputMode = UserInputMode.LayoutTool;
        mm.LeftButtonAction = InputMouseAction.Pan;
        mm.MiddleButtonAction = InputMouseAction.Pan;
        mm.RightButtonAction = InputMouseAction.ZoomAboutCenterPoint;
        mm.WheelAction = InputMouseAction.ZoomAboutCenterPoint;
      }
      else // in this mode, need LMB for selecting with template feedback tool
      {
        // In feedback mode the left button has no navigation action, leaving it free for the
        // template feedback tool to select with.
        mm.CurrentUserInputMode = UserInputMode.LayoutTool;
        mm.LeftButtonAction = InputMouseAction.None;
        mm.MiddleButtonAction = InputMouseAction.Pan;
        mm.RightButtonAction = InputMouseAction.ZoomAboutCenterPoint;
        mm.WheelAction = InputMouseAction.ZoomAboutCenterPoint;
      }

      inputConfiguration.DisableInputKeyAction(InputKeyAction.SelectPan);
      inputConfiguration.DisableInputKeyAction(InputKeyAction.SelectZoom);
      inputConfiguration.DisableInputKeyAction(InputKeyAction.PanWithZoomEnvKeyFallback);
    }

    public override void SetDefaultMouseActions()
    {
      if (!_isViewerCreated || _activatedView != this)
        return;

      base.SetDefaultMouseActions();
    }

    protected override async void DatasetPropertyChanged()
    {
      // Opens the layout in the viewer. _isDatasetLoaded stays false while it opens, and the saved
      // extent is passed as NaN corners when no CIM view or extent exists.
      if (!_isViewerCreated || Layout == null)
        return;

      // Captured before the await so that the worker opens the layout that was current when the
      // call began.
      var layout = Layout;

      var st = base.SnapType;
      _isDatasetLoaded = false;

      double xMin = double.NaN;
      double yMin = double.NaN;
      double xMax = double.NaN;
      double yMax = double.NaN;
      if (_cimLayoutView != null)
      {
        if (_cimLayoutView.Extent != null)
        {
          Envelope env = _cimLayoutView.Extent;
          xMin = env.XMin;
          yMin = env.YMin;
          xMax = env.XMax;
          yMax = env.YMax;
        }
      }

      // run async
      await QueuedTask.Run(() => 
      {
        try
        {
          if (_viewer != null)
          {
            var viewer = _viewer as ServiceContracts.ILayoutViewer;
            viewer?.OpenLayout(layout.ProjectID, layout.URI, xMin, yMin, xMax, yMax);
            // After opening, the viewer's snapping state replaces the values InitSnapping copied
            // from the global settings.
            base.SnapEnabled = _viewer.GetSnapEnabled();
            base.SnapType = _viewer.GetSnapType();
            LayoutSnapping.IsEnabled = base.SnapEnabled;
          }
        }
        catch
        {
          // A load failure is reported in a message box; the method still marks the dataset
          // loaded, connects selection and publishes contents ready.
          DialogManager.ShowMessageBox(string.Format(Resources.Layout_ErrorLoad, Layout.Name), @"", MessageBoxButton.OK, MessageBoxImage.Question);
        }
      }
      );

      _isDatasetLoaded = true;

      // connect selection
      ConnectElementSelection(ElementContainer);

      // publish contents ready event
      PaneContentsReadyEvent.Publish(new PaneContentsReadyEventArgs(_viewerPane as ArcGIS.Desktop.Framework.Contracts.Pane));
    }

    internal async Task Reload()
    {
      // Must run on the CIM thread. If the default map frame no longer exists, the last map frame
      // in flattened order becomes the default, and then every frame is re-initialized before the
      // page is redrawn.
      LayoutUtil.EnsureCIMThread();

      var mapFrames = Layout.GetFlattenedElements()?.OfType<MapFrame>();
      if (mapFrames != null && mapFrames.Any())
      {
        if (Layout.FindElement(DefaultMapFrame?.Name) == null)
          DefaultMapFrame = mapFrames?.Reverse().FirstOrDefault();

        foreach (var mf in mapFrames)
        {          
          await InitMapFrameAsync(mf);
        }
      }

      LayoutsModule.LayoutService.RefreshDrawing(Project.Current.GetID(), Layout?.URI); // update drawn graphics
    }

    private LayoutPaneViewModel Pane
    {
      get
      {
        var layoutPanes = FrameworkApplication.Panes.FindLayoutPanes(Layout);
        // Returns the first layout pane for this layout whose view is this instance, or null.
        return layoutPanes?.OfType<LayoutPaneViewModel>()?.Where(p => p.LayoutViewInternal == this)?.FirstOrDefault();
      }
    }

    public override async void OnMajorOperationCompleted(MajorOperationsCode code, bool succeeded)
    {
      base.OnMajorOperationCompleted(code, succeeded);

      // CreatingView marks the viewer initialized, applies the saved color vision mode, builds a
      // map view for every map frame, and then picks the default frame by its saved name or else
      // the first frame; a saved name that matches no frame leaves the default null.
      if (code == MajorOperationsCode.CreatingView && succeeded)
      {
        _isViewerInitialized = true;
        if (_cimLayoutView != null)
        {
					// Takes care of the CVD border banner when a layout is opened in response to an event like LayoutCloned or OpenBookmark or PasteLayoutElements
					// Even though we've changed the mode here, we'll be re-initializing the mapviews on a background thread and those mapviews will call
					// ApplyColorVisionDeficiencyMode in the MOC for CreatingView on the background thread which will, in turn, update this mode again and remove the border banner.
					// After the background initialization is done, we'll reinitialize this mode at the very end of this method and restore the border banner.
					var oldMode = this.ColorVisionDeficiencyMode;
          var newMode = _cimLayoutView.ColorVisionDeficiencyMode;

          // if CIMLayoutView has the None mode, apply the layout's default mode if this view is newly created
          if (newMode == ColorVisionDeficiencyType.Normal && _isNewlyCreated)
          {
            // A Normal saved mode on a newly created view is replaced by the layout's default
            // mode; GetDefaultEffects applies the same rule.
            newMode = Layout.DefaultColorVisionDeficiencyMode;
          }

          this.ColorVisionDeficiencyMode = newMode;
          Internal.Mapping.Events.ColorVisionDeficiencyModeChangedEvent.Publish(
            new Internal.Mapping.Events.ColorVisionDeficiencyModeChangedEventArgs(this, oldMode, newMode));
        }

        var mapFrames = Layout.GetFlattenedElements()?.OfType<MapFrame>();

        if (mapFrames != null && mapFrames.Any())
        {
          foreach(var mf in mapFrames)
          {
            await InitMapFrameAsync(mf);
          }
        }

        if (!string.IsNullOrEmpty(_cimLayoutView?.DefaultMapFrameName))
          DefaultMapFrame = mapFrames?.Where(mf => mf.Name == _cimLayoutView.DefaultMapFrameName)?.FirstOrDefault();
        else
          DefaultMapFrame = mapFrames?.FirstOrDefault();
      }
      else if (succeeded && code == MajorOperationsCode.InsertingMapFrame)
      {
        // Map frames inserted before the viewer pane is initialized are skipped here; CreatingView
        // picks them up later.
        if (Pane?.IsViewerPaneInitialized != true)
          return;

        // process only uninitialized mapframes

        var mapFrames = Layout.GetFlattenedElements()?.OfType<MapFrame>()?.Where(mf => GetMapView(mf) == null);
        if (mapFrames != null && mapFrames.Any())
        {
          foreach (var mf in mapFrames)
          {
            await InitMapFrameAsync(mf);            
          }
        }
      }
      else if (succeeded && code == MajorOperationsCode.MapFrameSetView)
      {
        // internal map view underneath mapframe changed

        var mapFrames = Layout.GetFlattenedElements()?.OfType<MapFrame>()?.Where(mf => mf.Map?.URI != GetMapView(mf)?.MapURI);
        // A frame is rebuilt when its map URI differs from its map view's; a frame without a map
        // view also qualifies whenever its map URI is not null.
        if (mapFrames != null && mapFrames.Any())
        {
          foreach (var mf in mapFrames)
          {
            await InitMapFrameAsync(mf);
          }
        }
      }
      
    }

    internal ArcGIS.Desktop.Internal.Mapping.CameraInfo Camera
    {
      get
      {
        // Only the scale carries a real value; the NaN eye Z and the -1 viewport sizes mark the
        // other fields as not applicable to a page.
        var cameraInfo = new Internal.Mapping.CameraInfo();
        cameraInfo.Scale = ZoomPercentage;
        cameraInfo.EyeXYZ.Z = double.NaN;
        cameraInfo.ViewportHeight = -1;
        cameraInfo.ViewportWidth = -1;
        return cameraInfo;
      }
    }

    public override ArcGIS.Desktop.Internal.Mapping.CameraInfo AutomationCamera
    {
      get
      {
        // While a map frame is activated, automation reads its map view's counters; otherwise it
        // reads this view's.
        if (_activatedMapFrame != null && _mapViews.ContainsKey(_activatedMapFrame.Name))
        {
          return _mapViews[_activatedMapFrame.Name].AutomationCamera;
        }
        return base.AutomationCamera;
      }
    }

    public override int AutomationSelect
    {
      get
      {
        if (_activatedMapFrame != null && _mapViews.ContainsKey(_activatedMapFrame.Name))
        {
          return _mapViews[_activatedMapFrame.Name].AutomationSelect;
        }
        return base.AutomationSelect;
      }
    }

    public override int AutomationDraw
    {
      get
      {
        if (_activatedMapFrame != null && _mapViews.ContainsKey(_activatedMapFrame.Name))
        {
          return _mapViews[_activatedMapFrame.Name].AutomationDraw;
        }
        return base.AutomationDraw;
      }
    }

    public override void OnInitialDraw()
    {
      // suppress animation in panes until we can decide whether to check for animation status (layout)
      PauseSymbolAnimationOverride = true;

      base.OnInitialDraw();
    }

    public override void OnDrawingStarted()
    {
      base.OnDrawingStarted();
      if (_mapViews != null && _mapViews.Any())
      {
        foreach (var kvp in _mapViews)
        {
          // Each hosted map view checks whether its drawing alerts need resetting as a page draw
          // begins.
          kvp.Value.CheckDrawingAlertReset();
        }
      }
    }

		public override void OnDrawingComplete(bool geoFeatures)
		{
			base.OnDrawingComplete(geoFeatures);

			//Sync mapframes extent after the initial injection is pushed to the dispatcher queue 
			if (_mapViewsToInit != null)
			{
				// The pending list is detached before the loop, so map views queued while cameras
				// are pushed go into a fresh list for the next draw.
				var mapViewsToSyncOnDrawComplete = _mapViewsToInit;
				_mapViewsToInit = null;

				foreach (var mapViewInternal in mapViewsToSyncOnDrawComplete)
				{
					mapViewInternal.OnCameraChanged(mapViewInternal.Camera);
				}
			}

      if (_mapViews != null && _mapViews.Any())
      {
        foreach (var kvp in _mapViews)
        {
          kvp.Value.ResetDrawingAlerts = true;
        }
      }

      // Opened is published exactly once, before the first DrawingComplete.
      if (!_isFirstDrawComplete)
      {
        _isFirstDrawComplete = true;
        LayoutViewEvent.Publish(new LayoutViewEventArgs(ToLayoutView(), LayoutViewEventHint.Opened, null));
      }
      LayoutViewEvent.Publish(new LayoutViewEventArgs(ToLayoutView(), LayoutViewEventHint.DrawingComplete));
    }

    bool _isFirstDrawComplete = false;
    public override void OnCameraChanged(CameraInfo camera)
    {
      base.OnCameraChanged(camera);

      // Before the first draw every camera takes the full path; after it, a camera equal to the
      // last one within the tolerance argument 6 only re-fires the extent event.
      if (_isFirstDrawComplete && Util.IsAboutEqual(_lastCenterX, camera.EyeXYZ.X, 6) &&
          Util.IsAboutEqual(_lastCenterY, camera.EyeXYZ.Y, 6) &&
          Util.IsAboutEqual(_lastScale, camera.Scale, 6))
      {
        FireViewerExtentChanged();
        return;
      }

      // Save a copy of the last camera update values sent through this handler and update zoom readout
      _lastCenterX = camera.EyeXYZ.X;
      _lastCenterY = camera.EyeXYZ.Y;
      _lastScale = camera.Scale;

      // Assigns the field rather than the property, so the viewer is not asked to zoom to a value
      // it has just reported.
      _zoomPercentage = camera.Scale / FrameworkApplication.ScaleFactor;
      UpdateZoomReadout();

      FireViewerExtentChanged();

      if (_isFirstDrawComplete)
      {
        // PublishDrawComplete hides the splash screen after the 1st layout is opened.
        // This causes this view's layout display to stay hidden (UpdateLayoutVisibility) if it does not get its LayoutViewEvent.DrawingComplete
        // For instance, OpenLayout (on the client io dispatcher thread) takes longer than 2 seconds/PublishDrawComplete wait timeout.
        // This sets this view's layout to visible after the OpenLayout has completed.
        LayoutViewEvent.Publish(new LayoutViewEventArgs(ToLayoutView(), LayoutViewEventHint.ExtentChanged));
      }
    }

    private void UpdateZoomReadout()
    {
      // Rounds to a whole percent before formatting: 149.6 becomes 150, which is passed as 1.5.
      this.ZoomReadout = UIHelpers.FormatAsPercent(Math.Round(ZoomPercentage) / 100.0);
    }


    protected override IViewerService FindViewerService()
    {
      return ServiceManager.Find<ServiceContracts.ILayoutViewerService>() as IViewerService;
    }


    public override string SelectionReadout
    {
      get
      {
        // Empty when no elements are selected; otherwise the count goes into the resource format.
        if (ElementSelectionCount <= 0)
          return string.Empty;

        return string.Format(Resources.ReadoutSelectionCountFormat, ElementSelectionCount);
      }
    }

    /// <summary>
    /// Attaches or refreshes the map view behind one map frame. A rename only moves the existing
    /// view to the new key. The same map path only refreshes the view, and a different path
    /// disposes it and builds a new one. A frame without a map path, or whose map cannot be loaded,
    /// ends up without a map view.
    /// </summary>
    internal async Task InitMapFrameAsync(MapFrame mapFrame, string oldName = null)
    {
      if (mapFrame == null)
        return;

      // The frame's saved view takes this layout view's color vision mode before any map view is
      // created from it.
      if (mapFrame.CIMMapView != null)
        mapFrame.CIMMapView.ColorVisionDeficiencyMode = this.ColorVisionDeficiencyMode;

      MapViewInternal mapViewInternal;
      if (!string.IsNullOrEmpty(oldName) && mapFrame.Name != oldName)
      {
        if (_mapViews.ContainsKey(oldName))
        {
          // The new key is added before the old one is removed, so lookups never find the view
          // missing under both names.
          _mapViews.AddOrUpdate(mapFrame.Name, _mapViews[oldName], (k, v) => _mapViews[oldName]);
          _mapViews.Remove(oldName, out mapViewInternal);
        }
        return;
      }

      if (_mapViews.ContainsKey(mapFrame.Name))
      {
        if (mapFrame.MapPath == _mapViews[mapFrame.Name].MapURI)
        {
          if (mapFrame.Name != _mapViews[mapFrame.Name].ElementName)
            _mapViews[mapFrame.Name].ElementName = mapFrame.Name;

          mapFrame.RefreshMapViewInternals(true);
          return;
        }
        else
          await DisposeMapFrameViewer(mapFrame);
      }

      if (string.IsNullOrEmpty(mapFrame.MapPath))
        return;

      mapFrame.Map = 
        await LayoutsModule.MappingInternal.GetMapAsync(mapFrame.MapPath);
      if (mapFrame.Map == null)
        return;

      var mapView = LayoutsModule.MappingInternal.CreateMapView(Project.Current.GetID(), mapFrame.Map, mapFrame.CIMMapView, true);
      if (mapView != null)
      {
        await mapView.Initialize(this, mapFrame.Name);
        // A viewer ID below 0 outside test mode means the view did not get a viewer; a key that is
        // already present means another call registered this frame during the awaits. In either
        // case the new view is torn down and discarded.
        if ((mapView.ViewerID < 0 && !FrameworkApplication.TestMode) || _mapViews.ContainsKey(mapFrame.Name))
        {
          await mapView.UninitializeView();
          mapView.Dispose();
          return;
        }

        _mapViews.AddOrUpdate(mapFrame.Name, mapView, (k, v) => mapView);

        // The new view becomes the application's active map view only when its frame is the
        // default frame of the active layout view.
        if (LayoutsModule.ActiveLayoutView?.DefaultMapFrame == mapFrame && LayoutsModule.MappingInternal.ActiveMapView != mapView)
        {
          LayoutsModule.MappingInternal.ActiveMapView = mapView;
        }

        // Only the activated frame's map view shows its own close banners.
        if (mapFrame != ActivatedMapFrame)
          mapView.ShowOrHideCloseBanners(false);

        mapFrame.UpdateViewer(mapView);
        mapFrame.SyncAutoCamera(mapView);

        mapView.InitializeView();

        if (_pauseDrawing)
          SetPauseDrawing(mapFrame);

        // increment MajorOperationsCount
        mapView.InvokeMajorOperationCompleted(MajorOperationsCode.None, true);

        mapView.OnInitialDraw();

        // Injecting a MapView onto a LayoutView must apply the LayoutView's ColorVisionDeficiencyMode
        // If this mode is None (aka Normal), then this wouldn't do anything in MapViewInternal.ApplyColorVisionDeficiencyMode()
        // since the mode isn't changing.  However, if the mode is not None (aka Normal), that mode must be applied to both this MapView 
        // as well as the border banner should be shown
        if (ColorVisionDeficiencyMode != ColorVisionDeficiencyType.Normal)
        {
          await QueuedTask.Run(() =>
          {
            mapView.ApplyColorVisionDeficiencyMode(this.ColorVisionDeficiencyMode, false);
          });
        }

        mapFrame.RefreshMapViewInternals(false);

				// Queued so that OnDrawingComplete pushes this view's camera once the page has
				// drawn.
				if (_mapViewsToInit == null)
				{
					_mapViewsToInit = new List<MapViewInternal>();
				}
				_mapViewsToInit.Add(mapView);
			}
    }

    internal async Task DisposeMapFrameViewer(MapFrame mapFrame)
    {
      if (mapFrame == null)
        return;

      if (_mapViews.ContainsKey(mapFrame.Name))
      {
        var mapView = _mapViews[mapFrame.Name];
        if (mapView != null)
        {
          // The entry is removed before the view is uninitialized, so code running during that
          // await no longer finds it.
          _mapViews.Remove(mapFrame.Name, out MapViewInternal mvp);
          await mapView.UninitializeView();
          mapView.Dispose();
        }
      }
    }

    private bool IsMapFrameView(MapViewInternal mapView)
    {
      if (mapView != null)
      {
        foreach(var kvp in _mapViews)
        {
          if (kvp.Value == mapView)
          {
            // True only for a map view hosted in this layout that is already initialized; map
            // views from other layouts or plain map panes are rejected.
            return mapView.IsInitialized;
          }
        }
      }
      return false;
    }

    private void OnAnalysisChanged(ExploratoryAnalysisUpdatedEventArgs eventArgs)
    {
      if (eventArgs == null)
        return;

      var mapViewInternal = LayoutsModule.MappingInternal.GetInternalMapView(eventArgs.MapView);
      if (mapViewInternal == null)
        return;

      DelayedUpdateMapView(mapViewInternal);
    }

    private void OnEffectChanged(RenderingEffectEventArgs eventArgs)
    {
      // Unlike the other handlers, this one does not check the event argument or its map view for
      // null before delegating.
      DelayedUpdateMapView(eventArgs.MapView);
    }

    /// <summary>Raised when this layout view's own extent changes (panned, zoomed or resized): the grid panels redraw their overlays.</summary>
    internal event EventHandler ViewerExtentChanged;

    private void OnViewerExtentChanged(ViewEventArgs eventArgs)
    {
      if (eventArgs == null)
        return;

      var mapViewInternal = eventArgs.View as MapViewInternal;
      // The same global event fires for page views, so a non-map view only refreshes the zoom
      // readout, and this view's local event is raised only when the page that changed is this
      // one.
      if (mapViewInternal == null) // ViewerExtentChanged is fired for LayoutViewInternal as well.
      {
        UpdateZoomReadout();
        if (eventArgs.View == this)
          ViewerExtentChanged?.Invoke(this, EventArgs.Empty);
        return;
      }

      DelayedUpdateMapView(mapViewInternal);
    }

		private void OnViewerChanged(MapViewEventArgs eventArgs)
		{
			if(eventArgs == null)
				return;

			var mapViewInternal = LayoutsModule.MappingInternal.GetInternalMapView(eventArgs.MapView);
			// Map views from unrelated panes are filtered out later by IsMapFrameView;
			// uninitialized ones are dropped here.
			if(mapViewInternal == null || !mapViewInternal.IsInitialized)
				return;

			DelayedUpdateMapView(mapViewInternal);
		}

		private void DelayedUpdateMapView(MapViewInternal mapView)
    {
      // With no activated frame, changes are ignored until both the initial and the first draw
      // complete, so map views settling during open do not rewrite their frames.
      if (ActivatedMapFrame == null)
      {
        if (!_initialDrawComplete || !_isFirstDrawComplete)
          return;
      }

      // Skipped while the pane is switching the activated frame or the map view is applying a
      // definition, which would otherwise write the same state back.
      if (Pane?.UpdatingActivatedMapFrame == true || mapView.IsSettingDefinition)
        return;

      if (!IsMapFrameView(mapView))
        return;

      Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
      {
        try
        {
          // Each change adds the view to a set and schedules SyncMapFrame for 800 ms later, so
          // repeated changes to one view within that delay lead to a single write-back.
          _deSet.Add(mapView);
          _de.Execute(800, SyncMapFrame, null); // run on GUI dispatcher
        }
        catch (System.Exception)
        {
        }
      },
        System.Windows.Threading.DispatcherPriority.Normal,
        true
        );
    }

    private void SyncMapFrame(object obj)
    {
      LayoutUtil.EnsureGUIThread();
      // The set is copied and then cleared, so views that change while this batch runs go into the
      // next batch.
      var items = new HashSet<MapViewInternal>(_deSet);
      _deSet.Clear(); // reset 2 new delayed extent changed requests

      foreach (var mapView in items)
      {
        UpdateMapView(mapView);
      }
    }
    private async void UpdateMapView (MapViewInternal mapView)
		{
			LayoutUtil.EnsureGUIThread();
			if (mapView == null)
				return;
			// While time or range animation plays, the update is re-queued instead of writing
			// every frame of the animation into the map frame.
			if (mapView.Controls.TimePlaying || mapView.Controls.RangePlaying)
			{
				DelayedUpdateMapView(mapView);
				return;
			}

			// find the matching MapFrame
			MapFrame mapFrame = null;
			foreach (var kvp in _mapViews)
			{
				if (kvp.Value == mapView)
				{
					mapFrame = Layout?.FindElement(kvp.Key) as MapFrame;
					break;
				}
			}

			if (mapFrame == null)
				return;

			try
			{
				// Writes the map view's current state into the frame, then refreshes its scale
				// threshold; a failure is logged with the frame name instead of being thrown.
				await mapFrame.SetViewAsync(mapView, Progressor.None);
				mapFrame.RefreshScaleThreshold();
			}
			catch (Exception)
			{
				EventLog.Write(EventLog.EventType.Error, string.Format("MapFrame.SetView failed on {0}.", mapFrame.Name), false);
			}
		}

    #region Contents
    internal bool IsContentsInitialized => (_contents != null);

    protected override ArcGIS.Desktop.Core.Contents CreateContents()
    {
      // Returns the cached contents. The first call must run on the GUI thread unless in test
      // mode, and in test mode no WPF view is built.
      if (_contents != null)
        return _contents;

      if (!ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.OnGUI && !FrameworkApplication.TestMode)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      var rlContents = new ArcGIS.Desktop.Core.Contents();

      var rootVM = new TOC.TOCControlViewModel(this);
      rlContents.ContentsViewModel = rootVM;
      rlContents.OperationManager = Layout.OperationManager;

      if (!FrameworkApplication.TestMode)
      {
        var rootV = new TOC.TOCControl();
        rootV.DataContext = rootVM;
        rlContents.ContentsView = rootV;
      }

      // The tree is built before selection is synced, because syncing needs items to select.
      rootVM.Create();

      //Sync selection
      rootVM.SyncSelection();

      _contents = rlContents;

      return _contents;
    }

    internal TOCLayoutViewModelBase ContentsRoot => (_contents?.ContentsViewModel as TOCControlViewModel)?.LayoutItemVM;

    internal TOCControlViewModel ContentsVM => _contents?.ContentsViewModel as TOCControlViewModel; 

    #endregion Contents

    internal View[] GetMapViews()
    {
      // Copies a snapshot of the hosted map views, so callers can iterate while frames are added
      // or removed.
      var vals = _mapViews.Values.ToList();
      View[] items = new View[vals.Count()];
      int index = 0;
      foreach(var mv in vals)
      {
        items[index++] = mv;
      }
      return items;
    }

    protected override async Task<(CIMVisualEffect, CIMCameraEffect, CIMPostprocessingEffect[], ColorVisionDeficiencyType)> GetDefaultEffects()
    {
      var visualEffect = base.VisualEffect;
      var cameraEffect = base.CameraEffect;
      var postprocessingEffects = base.PostprocessingEffects;
      var colorVisionMode = base.ColorVisionDeficiencyMode;
      // A newly created view in Normal mode starts from the layout's default color vision mode.
      if (colorVisionMode == ColorVisionDeficiencyType.Normal && Layout != null && _isNewlyCreated)
      {
        colorVisionMode = Layout.DefaultColorVisionDeficiencyMode;
      }

      return await Task.FromResult((visualEffect, cameraEffect, postprocessingEffects, colorVisionMode));
    }

    public override void ApplyColorVisionDeficiencyMode(ColorVisionDeficiencyType colorVisionDeficiencyMode, bool isLastActiveView)
    {
      // Fire-and-forget worker task that applies the mode to every hosted map view and then to the
      // page, passing false for isLastActiveView regardless of the argument.
      QueuedTask.Run(() =>
      {
        foreach (var kvp in _mapViews)
        {
          kvp.Value.ApplyColorVisionDeficiencyMode(colorVisionDeficiencyMode, false); // apply specific layout-level logic.
        }

        base.ApplyColorVisionDeficiencyMode(colorVisionDeficiencyMode, false);
      });
    }

    #region DragDrop for LayoutViewInternal

    public override void OnDragOver(DropInfo dropInfo)
    {
      // While uninitialized or busy, the drop target is cleared so no drop is offered.
      if (!IsInitialized || Busy)
      {
        dropInfo.TargetModel = null;
        return;
      }

      var items = LayoutUtil.FindDragItems(dropInfo);
      if (items == null || !items.Any())
        return;

      // case of creating 1 or more MapFrames
      foreach (var item in items)
      {
        if (item is MapProjectItem ||
            (item as ClipboardItem)?.ItemInfoValue.type == "Map" ||
            (item as ClipboardItem)?.ItemInfoValue.type == "Scene")
        {
          dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
          dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Link;
          dropInfo.TargetModel = this;
          return;
        }
      }

      var elem = Layout.FindElement(QuickHitTestElement());
      // Only the first item's type is checked. Layers are offered to a legend under the cursor,
      // and the drop adorner is withheld if the legend cannot take any one of them.
      if (items.First() is TOCLayerViewModel && elem is Legend)
      {
        foreach (var ddi in items)
        {
          if (!Legend.CanDropLayer(elem as Legend, (ddi as TOCLayerViewModel).Layer))
            return; // if any item is invalid, don't display drop adorner
        }

        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Link;
        dropInfo.TargetModel = elem;
        return;
      }
    }

    public override async void OnDrop(DropInfo dropInfo)
    {
      if (!IsInitialized || Busy)
        return;

      // String payloads are clipboard data and may expand into several items; any other payload
      // counts as a single item.
      var droppedItems = dropInfo?.Items?.SelectMany(item =>
      {
        if (item.Data is string)
        {
          return LayoutUtil.DeserializeClipboardData(item.Data as string);
        }
        else
        {
          return new List<object>() { item.Data }.AsEnumerable();
        }
      });

      if (droppedItems == null || !droppedItems.Any())
        return;

      // create mapframes
      foreach (var item in droppedItems)
      {
        if (item is MapProjectItem)
        {
          var mapItem = item as MapProjectItem;
          if (mapItem != null)
          {
            var map = await LayoutsModule.MappingInternal.GetMapAsync(mapItem.Path);
            await CreateMapFrameAsync(map);
          }
        }
        else if (item is ClipboardItem)
        {
          if ((item as ClipboardItem).ItemInfoValue.type == "Map" ||
              (item as ClipboardItem).ItemInfoValue.type == "Scene")
          {
            var ci = item as ClipboardItem;
            if (ci == null)
              continue;

            // A packaged map is imported first, and only the first imported document becomes a map
            // frame; a failed import skips the item.
            if (ci.ItemInfoValue.typeID == @"map_mapx")
            {
              // import packaged (mapx) map into a mapdocument
              string[] paths = new string[] { ci.ItemInfoValue.catalogPath };
              var openResults = await ((LayoutsModule.MappingInternal as IInternalMappingItemInfo).OpenImportMapDocumentAsync(paths, ImportParameters.Default()));
              if (openResults == null || openResults.Item2 == null || openResults.Item2.Length == 0)
                continue;

              var documents = openResults.Item2;
              var map = await LayoutsModule.MappingInternal.GetMapAsync(documents[0]);
              await CreateMapFrameAsync(map);
            }
            else
            {
              var map = await LayoutsModule.MappingInternal.GetMapAsync(ci.ItemInfoValue.catalogPath);
              await CreateMapFrameAsync(map);
            }
          }
        }
        else if (item is TOCMapViewModel)
        {
          await CreateMapFrameAsync((item as TOCMapViewModel).Map);
        }
        else if (item is TOCLayerViewModel)
        {
          // The first layer item hands the whole drop to the legend handler and ends processing.
          await TOCLayoutDropHandler.OnDropLegendItemAsync(dropInfo, dropInfo.TargetModel, 0);

          return;
        }
      }
    }

    internal async Task<string> CreateMapFrameAsync(Map map)
    {
      // Activates the pane, then creates a rectangle map frame on a worker thread. It returns the
      // frame's name, an empty string if the factory returned something other than a map frame, or
      // null on failure.
      var layoutPane = _viewerPane as ArcGIS.Desktop.Framework.Contracts.Pane;
      if (layoutPane != null)
        layoutPane.Activate();

      string graphicLimitReachedMessage = null;
      string mapFrameName = await QueuedTask.Run(() =>
      {
        try
        {
          var mapFrame = ElementFactoryInternal.CreateElement(Layout, ServiceContracts.LayoutElementType.RectangleMapFrame, null, null, map) as MapFrame;
          return mapFrame != null ? mapFrame.Name : string.Empty;
        }
        catch (System.InvalidOperationException e)
        {
          graphicLimitReachedMessage = e.Message;
        }
        catch (System.Exception)
        {
          EventLog.Write(EventLog.EventType.Error, @"CreateMapFrameAsync failed.", false);
          return null;
        }
        return null;
      });

      // An InvalidOperationException from the factory is shown to the user in an error dialog;
      // other failures are only logged.
      if (mapFrameName == null && !string.IsNullOrEmpty(graphicLimitReachedMessage))
      {
        DialogManager.ShowMessageBox(graphicLimitReachedMessage,
          Resources.GraphicElements, MessageBoxButton.OK, MessageBoxImage.Error);
      }

      return mapFrameName;
    }

    #endregion DragDrop for LayoutViewInternal
    #region DrawingAlerts

    private static async void OnClickElementDrawingAlert(uint paneId,
    string layoutUri, string elementName)
    {
      // Activates the pane the alert came from, loads the layout by URI and selects the named
      // element; any missing piece ends the call quietly.
      if (paneId < 0 || string.IsNullOrEmpty(layoutUri) || string.IsNullOrEmpty(elementName))
        return;
      var pane = FrameworkApplication.Panes.FindPane((int)paneId);
      if (pane == null)
        return;
      pane.Activate();

      var layout = await LayoutsModule.GetLayoutAsync(layoutUri);
      if (layout == null)
        return;
      layout.SelectElements(new string[] { elementName });
    }

    // Note: Assume drawing alerts always come from the same notification Group
    public override CustomNotificationItem FormatDrawingAlert(
      ArcGIS.Desktop.Internal.DesktopService.INativePropertySet alert)
    {
      // Builds the notification from the alert's property set: the hash serves as its ID, the
      // always-show type maps to a warning and all others to an error, and clicking it reselects
      // the element.
      var elementUri = (string)alert.GetValue("ITEMURI");
      var _ = string.IsNullOrEmpty(elementUri) ? null : Layout?.FindElement(elementUri);

      var containerUri = (string)alert.GetValue("CONTAINERURI");

      var category = (esriDrawingAlertCategory)alert.GetValue("CATEGORY");
      var type = (esriDrawingAlertType)alert.GetValue("ALERTTYPE");
      var status = (esriDrawingAlertStage)alert.GetValue("DRAWSTAGE");
      var helpContext = (string)alert.GetValue("HELPCONTEXTID");
      var message = ((string)alert.GetValue("MESSAGE"))?.Trim();
      var detailedMessage =
        (string) alert.GetValue("DETAILEDMESSAGE");
      var warningForeground = Application.Current.TryFindResource("Esri_Gray155") as SolidColorBrush;

			// The detailed message is wrapped in a flow document with the gray brush and
			// serialized to XAML, so the notification renders it styled.
			var flow = new System.Windows.Documents.FlowDocument();
			var paragraph = new System.Windows.Documents.Paragraph();
			paragraph.Inlines.Add(new System.Windows.Documents.Run
      {
				Text = detailedMessage,
				Foreground = warningForeground
      });
			flow.Blocks.Add(paragraph);

			detailedMessage = System.Windows.Markup.XamlWriter.Save(flow);

			// Pane ID 0 when no viewer pane is attached; it travels with the container and element
			// URIs to OnClickElementDrawingAlert.
			uint paneId = (uint)((_viewerPane as ViewerPaneViewModel)?.InstanceID ?? 0);
      return new CustomNotificationItem(((uint)alert.GetValue("HASH")).ToString(), GetDrawingAlertGroup(),
        message, null,
        type == esriDrawingAlertType.esriAlwaysShowAlert ? NotificationType.Warning : NotificationType.Error,
        null, null, null,
        detailedMessage,
        true,
        helpContext,
        new System.DateTime(),
        string.Format(Properties.Resources.SelectElement, elementUri),
        OnClickElementDrawingAlert,
				new object[] { paneId, containerUri, elementUri },
        OnClickHyperlinkInDetailedMessage);
    }
    #endregion DrawingAlerts

    #region Export
    public static void ExportInternal(int repositoryID, string layoutURI,
      ExportFormat exportFormat, IExportEventsCallback exportEvents = null)
    {
      // Must run off the GUI thread, and it syncs color management for the format before the path
      // is checked; an invalid output path throws before any export work.
      LayoutUtil.EnsureNonGUIThread();

      LayoutUtil.SyncColorManagement(exportFormat);
      if (!exportFormat.ValidateOutputFilePath())
      {
        throw new Exception("Invalid File Path");
      }

      // Make sure an empty GeoTIFF tag does not trigger registration
      if (exportFormat is TIFFFormat)
      {
        var tiffFormat = exportFormat as TIFFFormat;
        // GeoTIFF tags are turned off when no map frame is named for georeferencing.
        if (tiffFormat.HasGeoTiffTags && string.IsNullOrWhiteSpace(tiffFormat.GeoReferenceMapFrameName))
        {
          tiffFormat.HasGeoTiffTags = false;
        }
      }
      var advFormat = Internal.Mapping.Utilities.PopulateExportParameters(exportFormat);

      // Exploratory analysis settings come from the active map view, or from defaults when there
      // is none.
      var props = LayoutsModule.MappingInternal.ActiveMapView?.Controls.GetExploratoryAnalysisProps() ??
                  new Internal.Mapping.esriBGLExploratoryAnalysisProps();

      try
      {
        LayoutsModule.LayoutService.Export(repositoryID, layoutURI,
          advFormat.Item2/*format*/, advFormat.Item1/*param*/,
          ArcGIS.Desktop.Internal.Mapping.ExportFileOptions.ExportAsSinglePDF, ref props,
          new long[] { }, exportEvents);
      }
      catch (System.Exception e)
      {
        // Any service failure is rethrown as InvalidOperationException carrying the original
        // message.
        throw new System.InvalidOperationException(@"Export service failure: " + e.Message);
      }
    }

    internal class ExportEventArgs : EventArgs
    {
      public Exception Error { get; set; }
      public bool Exported { get; set; }
    }
    #endregion

    #region ILayoutViewInternal
    /// <summary>
    /// The explicit interface members below forward to this class's own members.
    /// </summary>
    ILayout ILayoutViewInternal.Layout => Layout;

    CIMGuide ILayoutViewInternal.HitTestGuide(double x, double y)
    {
      return HitTestGuide(x, y);
    }

    double ILayoutViewInternal.FromPixels(double dip, int? units)
    {
      return FromPixels(dip, units);
    }

    double ILayoutViewInternal.ToPixels(double value, int? units)
    {
      return ToPixels(value, units);
    }

    EnvelopeN ILayoutViewInternal.GetExtent(int? units)
    {
      return GetExtent(units);
    }

    CIMGuide ILayoutViewInternal.LastRulerClick
    {
      get => this.LastRulerClick;
      set => this.LastRulerClick = value;
    }

    Task ILayoutViewInternal.Paste(
      View view, IElementContainer container, string srcUri, Internal.Mapping.WKSEnvelope srcExtent,
      int srcUnitID, CIMElement[] cimElements, string groupElementName)
    {
       return null;
    }

    Func<bool, double> ILayoutViewInternal.BglAlignFunc => null;

    bool ILayoutViewInternal.IsVisible { get => IsVisible; }

    void ILayoutViewInternal.MoveGuide(bool isVertical, double from, double to)
    {
      MoveGuide(isVertical, from, to);
    }

    double ILayoutViewInternal.CursorX { get => CursorX; }

    double ILayoutViewInternal.CursorY { get => CursorY; }

    void ILayoutViewInternal.WorldToClient(double x, double y, ref double clientX, ref double clientY)
    {
      WorldToClient(x, y, ref clientX, ref clientY);
    }
    #endregion ILayoutViewInternal

  }
}
