/*
 * Exposes the presentation pane's state properties (selection and delete rules, page and
 * full-screen flags, speaker-notes column widths, mute and tiled view) and switches the map view,
 * tool and input handling when the active page or navigation mode changes. Pane activation and
 * tool changes lead to RequestActivateMapView, which records the active page item, navigation mode
 * and current full-screen flag in an ActivatePageRequest and starts ActivateMapView without
 * awaiting it. The request overload finds or creates a sub map view for map pages, then moves to
 * the UI thread for the view overload, which sets the active map view, rebuilds time and range
 * controls, picks the tool and enables or disables input. After most awaits the request's
 * full-screen flag is compared with IsFullScreen, and a mismatch abandons the request.
 * IsInternalToolChange is raised around the tool switch so OnActiveToolChanged ignores tool
 * changes the pane makes itself.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Point = System.Windows.Point;
using MenuItem = System.Windows.Controls.MenuItem;
using ContextMenu = System.Windows.Controls.ContextMenu;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models;
using IProjectWindow = ArcGIS.Desktop.Core.IProjectWindow;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel
    : ViewerPaneViewModel, IPresentationPane, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal
  {
    /// <summary>
    /// Starts at -1 until something assigns it.
    /// </summary>
    public int BackgroundViewID { get; set; } = -1;

    #region properties

    /// <summary>
    /// Inline text editing always allows select all; otherwise at least one element must exist in
    /// the view's element container and no sketch may be in progress. A null view or container
    /// makes the chain null, and null compared with true is false.
    /// </summary>
    public bool CanSelectAll
    {
      get
      {
        // support select all in text editing
        if (InlineEditElement != null)
          return true;

        return (MapView as View)?.ElementContainer?.GetElements()?.Any() == true && !IsSketching;
      }
    }

    /// <summary>
    /// Delete needs page navigation mode, an active window that isn't a project window, and at
    /// least one selected element name. While text is edited inline, delete is allowed only when
    /// the edit sketch has a non-empty text selection, and sketching blocks it.
    /// </summary>
    public bool CanDeleteElements
    {
      get
      {
      if (!IsPageNavigationMode || FrameworkApplication.ActiveWindow is IProjectWindow)
        return false;

        if ((MapView as View)?.ElementContainerInternal?.SelectedElementNames?.Any() != true)
          return false;

        if (InlineEditElement != null)
        {
          // The query fills these bounds by reference; only whether the returned text is empty is
          // used here.
          int first = 0, second = 0;
          return !string.IsNullOrEmpty((MapView as View)?.QueryEditSketchTextSelection(ref first, ref second));
        }

        if (IsSketching)     // not in sketch or sketching
          return false;

        return true;
      }
    }

    /// <summary>
    /// Get all the presentation pages (the underlying presentation layout view model items) that are selected in the side panel list
    /// </summary>
    /// <returns></returns>
    public List<PresentationPageViewModel> SelectedPageItems()
    {
      // Keeps PageItems order and returns a new list, so changing it doesn't change PageItems.
      var selectedPages = PageItems.Where(item => item.IsSelected).ToList();
      return selectedPages;
    }

    /// <summary>
    /// True if the presentation is in Slideshow mode.
    /// </summary>
    public bool IsPresenting { get { return this._isPresenting && !_disposed; } private set { SetProperty(ref _isPresenting, value); } }

    /// <summary>
    /// True if the presentation is in Preview & Edit mode.
    /// </summary>
    public bool IsPreview { get { return this._isPreview & !_disposed; } private set { SetProperty(ref _isPreview, value); } }

    /// <summary>
    /// True if the presentation is in full screen mode. This affects zoom, status bar, etc.
    /// </summary>
    public bool IsFullScreen { get { return this._isFullScreen & !_disposed; } private set { SetProperty(ref _isFullScreen, value); } }

    /// <summary>
    /// The status bar needs an active page and is hidden in full screen.
    /// </summary>
    public bool CanShowStatusBar => HasActivePage && !IsFullScreen;

    /// <summary>
    /// Null while full screen, and also null when there is no page graphics map; otherwise the page
    /// graphics map's manager.
    /// </summary>
    public override OperationManager OperationManager => IsFullScreen ? null : PageGraphicsMap?.OperationManager;

    /// <summary>
    /// Null when the underlying view is not a PresentationViewInternal.
    /// </summary>
    public PresentationViewInternal MapView => _view as PresentationViewInternal;

    public bool ViewingSynced
    {
      get { return _viewingSynced; }
      // Setting the same value does nothing; a change refreshes the icon but raises no property
      // notification.
      set
      {
        if (_viewingSynced == value)
          return;

        _viewingSynced = value;
        SetIcon();
      }
    }

    /// <summary>
    /// Provides access to the <see cref="Contents"/> control to the context content pane. If the pane does not 
    /// contain convenient contents, then a derived class can override this property to return an empty <see cref="Contents"/> control.
    /// </summary>
    /// <exclude />
    public override Contents Contents
    {
      // Built once on first access together with its TOC view model; in TestMode no view is
      // created, so ContentsView stays unset. OperationManager is reassigned on every get because
      // it depends on the full-screen state.
      get
      {
        if (_contents == null)
        {
          _contents = new Contents();

          TOCControlViewModel = new PresentationTOCViewModel(this);
          _contents.ContentsViewModel = TOCControlViewModel;

          if (!FrameworkApplication.TestMode)
          {
            var contentsView = new PresentationContentsView();
            contentsView.DataContext = TOCControlViewModel;
            _contents.ContentsView = contentsView;
          }
        }

        _contents.OperationManager = this.OperationManager;
        return _contents;
      }
    }

    public PresentationTOCViewModel TOCControlViewModel { get; protected set; }

    /// <summary>
    /// Gets a value indicating whether the contents are up to date (<see cref="Contents"/> is accurate). 
    /// </summary>
    /// <value><c>true</c> is the contents are up to date; otherwise, <c>false</c>.</value>
    public override bool ContentsReady => true;

    public IPresentationViewController ViewController { get; set; }

    /// <summary>
    /// Falls back to a new 16:9 preset when the presentation, its ratio, or the ratio's validity is
    /// missing.
    /// </summary>
    public AspectRatio AspectRatio
    {
      get
      {
        if (Presentation?.AspectRatio?.IsValid == true)
          return Presentation.AspectRatio;

        return new AspectRatio(16, 9, AspectRatio.AspectRatioItemType.PresetValue);
      }
    }

    public IColorMgmtArgsInterop ColorMgmtArgsInterop { get; private set; }

    public event PresentationCameraChanged PresentationCameraChanged;

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Stamps the current InstanceID and refreshes the view properties, then returns the same
    /// _cimView instance each time.
    /// </summary>
    public override CIMView ViewState
    {
      get
      {
        _cimView.InstanceID = (int)InstanceID;
        UpdateViewProperties();
        return _cimView;
      }
    }

    /// <summary>
    /// Requires at least one page and a non-null ActivePage.
    /// </summary>
    public bool HasActivePage => PageItems.Count > 0 && ActivePage != null;

    public bool HasPages => PageItems.Count > 0;

    public bool HasMultiplePages => PageItems.Count > 1;

    /// <summary>
    /// False when there is no active page, no page graphics map or no target graphics layer;
    /// otherwise true when the layer holds any element.
    /// </summary>
    public bool HasElements
    {
      get
      {
        if (HasActivePage)
        {
          var graLayer = PageGraphicsMap?.TargetGraphicsLayer;
          if (graLayer != null)
          {
            return graLayer.GetElements().Any();
          }
        }
        return false;
      }
    }

    /// <summary>
    /// A true HasElements means the target graphics layer existed when checked, which the second
    /// operand then reads again. Inline editing counts as a selection even when the layer's
    /// selection is empty.
    /// </summary>
    public bool HasSelectedElements => HasElements && (PageGraphicsMap.TargetGraphicsLayer.GetSelectedElements().Count > 0 || IsInlineEditing);

    /// <summary>
    /// Inline editing only counts in page navigation mode.
    /// </summary>
    public bool IsInlineEditing => IsPageNavigationMode && InlineEditElement != null;

    // -------------------------------------------- Map --------------------------------------------
    public MapCoordinateControlViewModel MapReadoutViewModel { get; protected set; } = new MapCoordinateControlViewModel();

    /// <summary>
    /// Created on first access and reused afterward.
    /// </summary>
    public PresentationReadoutViewModel ReadoutViewModel => _readoutViewModel ?? (_readoutViewModel = new PresentationReadoutViewModel(this));

    //active ReadoutViewModel
    public MapCoordinateControlViewModel ActiveReadoutViewModel => IsActivatedMap ? MapReadoutViewModel : ReadoutViewModel;

    /// <summary>
    /// Locked == false is also false when ActivePage or its Definition is null, so the second line
    /// reads Definition only when both exist; the page must also be unlocked and visible, and
    /// neither an activated map nor full screen may be active.
    /// </summary>
    public bool CanZoomPage => !IsActivatedMap && !IsFullScreen && ActivePage?.Definition?.Locked == false
      && ActivePage.Definition.Visibility;

    /// <summary>
    /// the color used in Page Graphics Map
    /// </summary>
    public CIMRGBColor GuideColor { get; set; }

    /// <summary>
    /// PresentationView linked to Pane
    /// </summary>
    public PresentationView PresentationView { get; private set; } = null;

    public bool ShowSpeakerNotes
    {
      // Reads false without an active page, whatever value is stored.
      get { return HasActivePage && _showSpeakerNotes; }
      set
      {

        // Both column widths derive from this flag, so both are notified, and the change marks the
        // project dirty.
        if (SetProperty(ref _showSpeakerNotes, value))
        {
          NotifyPropertyChanged(nameof(SpeakerNotesGridWidth));
          NotifyPropertyChanged(nameof(ViewGridWidth));
          Project.Current.SetDirty(true);
        }
      }
    }

    public double SpeakerNotesPercentWidth
    {
      get { return _speakerNotesPercentWidth; }
      set
      {
        // Same notifications and dirty marking as ShowSpeakerNotes, because both widths derive
        // from the percentage.
        if (SetProperty(ref _speakerNotesPercentWidth, value))
        {
          NotifyPropertyChanged(nameof(SpeakerNotesGridWidth));
          NotifyPropertyChanged(nameof(ViewGridWidth));
          Project.Current.SetDirty(true);
        }
      }
    }

    /// <summary>
    /// Star sizing splits the two columns by share: with notes shown at 30 the notes get 30* and
    /// the view 70*, i.e. 30% and 70%; hidden notes get 0* and the view 100*.
    /// </summary>
    public GridLength SpeakerNotesGridWidth
    {
      get
      {
        if (ShowSpeakerNotes)
        {
          return new GridLength(SpeakerNotesPercentWidth, GridUnitType.Star);
        }
        else
        {
          return new GridLength(0, GridUnitType.Star);
        }
      }
    }

    public GridLength ViewGridWidth
    {
      get
      {
        if (ShowSpeakerNotes)
        {
          // Complements SpeakerNotesGridWidth so the two shares add up to 100.
          return new GridLength(100 - SpeakerNotesPercentWidth, GridUnitType.Star);
        }
        else
        {
          return new GridLength(100, GridUnitType.Star);
        }
      }
    }

    public bool IsMuted
    {
      get
      {
        return _isMuted;
      }
      set
      {
        // The tooltip text depends on the mute state, so it is notified on each change.
        if (SetProperty(ref _isMuted, value))
        {
          NotifyPropertyChanged(nameof(MuteTooltip));
        }
      }
    }

    public bool ShowTiledPageView
    {
      get { return _showTiledPageView; }
      set
      {
        // Showing tiled pages pauses and hiding them plays; this runs on every set, before
        // SetProperty and even when the value is unchanged.
        if (value)
        {
          PauseCmd.Execute(null);
        }
        else
        {
          PlayCmd.Execute(null);
        }
        // Previous/next availability is re-notified only when the stored value actually changes.
        if (SetProperty(ref _showTiledPageView, value))
        {
          NotifyPropertyChanged(nameof(CanPresentPreviousPage));
          NotifyPropertyChanged(nameof(CanPresentNextPage));
        }
      }
    }

    public PresentationStatusBarViewModel StatusBarViewModel { get; protected set; }

    #endregion

    /// <summary>
    /// Active pane changed
    /// </summary>
    /// <param name="e"></param>
    private void OnActivePaneChanged(PaneEventArgs e)
    {
      // Reacts only when this instance becomes the active pane after initialization, keeping the
      // current navigation mode and reporting it as unchanged.
      if (e.IncomingPane as PresentationViewModel == this && this.IsInitialized)
      {
        this.RequestActivateMapView(IsPageNavigationMode, false);
      }
    }

    /// <summary>
    /// initialize for the PresentationView
    /// called from RequestActivateMapView
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    private async Task ActivateMapView(ActivatePageRequest request)
    {
      // The request is stale if a different page item became active after it was made, or if this
      // presentation's pane is no longer active.
      if (!ReferenceEquals(request.Page, ActivePageItem) || !IsActivePane())
        return;

      // A full-screen switch after the request was made makes it outdated.
      if (request.IsFullScreen != IsFullScreen)     // request changed, drop it
      {
        return;
      }

      PresentationSubView subMapView = null;
      var mapPage = ActivePage as MapPresentationPage;
      // Only map pages with an intact data source get a sub map view; other pages fall through
      // with null and use the main MapView.
      if (mapPage != null && !request.Page.IsBrokenDataSource)
      {
        // The page is connected to whatever comes back, including null.
        subMapView = await GetOrCreateSubMapView(mapPage.MapURI, mapPage.CIMMapView);

        mapPage.ConnectMapView(subMapView);
        if (subMapView != null)
        {
          // Removing before adding keeps a single subscription when the same sub view is returned
          // again.
          subMapView.ViewerDrawingCompleted -= SubMapView_ViewerDrawingCompleted;
          subMapView.ViewerDrawingCompleted += SubMapView_ViewerDrawingCompleted;
        }

        // Full screen may have changed while awaiting the sub view.
        if (request.IsFullScreen != IsFullScreen)
        {
          return;
        }
      }
      // The view overload runs on the UI thread; the cast lets ?? choose between the sub view and
      // the main view as one type.
      await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(async () =>
      {
        await ActivateMapView(subMapView ?? (MapViewInternal)MapView, request);
      });
      return;
    }

    private void SubMapView_ViewerDrawingCompleted(object sender, EventArgs e)
    { 
      // Only drawing from presentation sub views is considered.
      if (sender is not PresentationSubView presentationSubView)
        return;

      // Before the page is opened on a map page, the main view's DrawCount follows the active page
      // item's sub view; drawing from any other sub view is ignored.
      if (!IsPageOpened && (ActivePage?.IsMapPage ?? false))
      {
        // sync draw count to wait update
        if (ReferenceEquals(ActivePageItem?.MapView, presentationSubView))
        {
          MapView.DrawCount = presentationSubView.AutomationDraw;
        }
      }
    }

    private async Task ActivateMapView(MapViewInternal mapView, ActivatePageRequest request)
    {
      // No view or a changed full-screen state ends the request before anything is switched.
      if (mapView == null || request.IsFullScreen != IsFullScreen)
        return;

      // if isPageOpened, must sync layer visibility
      if (request.IsPageOpened)
        SyncLayerVisibilities(false);

      // The sub view that is currently active is deactivated before another view is chosen.
      if (PresentationsModule.Mapping.ActiveMapView is PresentationSubView subMapView)
        subMapView.Activate(false);

      bool isPageNavigation = request.IsPageNavigationMode;
      (MapView.PresentationViewer as IMapViewer).BlockSetTimeRangeToGraphics(isPageNavigation);
      // The original IgnoreBannerClose value is restored by AutoClear in the outer finally, so
      // early returns restore it too.
      bool oriIgnoreBannerClose = MapView.IgnoreBannerClose;
      MapView.IgnoreBannerClose = true;
      AutoClear autoResetBanner = new AutoClear(() =>
      {
        MapView.IgnoreBannerClose = oriIgnoreBannerClose;
      });

      try
      {
        // Reuses the variable from the pattern above; null means the main view is being activated.
        subMapView = mapView as PresentationSubView;
        if (subMapView != null)
        {
          subMapView.MapViewer.BlockSetTimeRangeToGraphics(isPageNavigation);
          // This await can outlast a full-screen switch, hence the check that follows.
          await ArcGIS.Desktop.Internal.Mapping.PresentationUtils.SetActiveMapView(subMapView, false);

          if (request.IsFullScreen != IsFullScreen)
          {
            // drop outdated request
            return;
          }
          subMapView.Feedback = null;
          subMapView.Activate(true);

          // Clearing first makes the readout rebind even when the same sub view is assigned again.
          MapReadoutViewModel.MapView = null;
          MapReadoutViewModel.MapView = subMapView;

          // Reads the map view definition from the page's CIM definition rather than from
          // MapPresentationPage.CIMMapView used in the restore branch.
          var cimMapView = (ActivePage?.Definition as CIMMapPresentationPage)?.MapView?.MapView;   // ActivePage is unchanged
          if (cimMapView != null)
          {
            // The old controls are uninitialized just before new controls are created, so two
            // control sets never stay attached to the sub view.
            // init sub map 
            var noTimeExtentChanged = await ArcGIS.Desktop.Internal.Mapping.PresentationUtils.SetSimulationTime(cimMapView);
            // When SetSimulationTime reports no time extent change, the existing controls are kept
            // and this staleness check is skipped.
            if (!noTimeExtentChanged &&
              request.IsFullScreen != IsFullScreen)
            {
              // drop outdated request
              return;
            }


            if (!noTimeExtentChanged)
            {
              // The old controls are uninitialized before the new set is attached to the sub
              // view's viewer.
              subMapView.Controls.Uninitialize();
              subMapView.Controls = new MapViewControls(mapView);
              subMapView.Controls.SetViewer(subMapView.MapViewer);

              // Defaults are filled into a clone, so the page definition keeps its null
              // TimeDisplay or time extent.
              var cimMapViewTimeExtent = cimMapView.Clone();

              if (cimMapViewTimeExtent.TimeDisplay == null)
                cimMapViewTimeExtent.TimeDisplay = new CIMMapTimeDisplay();

              // A time extent with neither start nor end specified.
              if (cimMapViewTimeExtent.TimeDisplay.CurrentTimeExtent == null)
                cimMapViewTimeExtent.TimeDisplay.CurrentTimeExtent = new TimeExtent() { StartTimeSpecified = false, EndTimeSpecified = false };

              subMapView.Controls.SetDefinition(cimMapViewTimeExtent);

              // point range control to sub-map's controls
              MapView.Controls = subMapView.Controls;
            }

            // Both sliders are shown for any map page with a map view definition, whether or not
            // the controls were rebuilt.
            await ShowTimeSlider(true);
            await ShowRangeSlider(true);

            // Missing layer ranges become an empty list.
            var ranges = cimMapView.LayerRanges?.ToList() ?? new List<CIMLayerRange>();
            if (_rangeSliderVM != null)
              await _rangeSliderVM.UpdateRanges(subMapView, true, ranges, true);
            MapView.ColorVisionDeficiencyMode = Presentation.Definition?.ColorVisionDeficiencyMode ?? ColorVisionDeficiencyType.None;
          }
        }
        else
        {
          // restore
          if (_timeSlider != null || _rangeSlider != null)
          {
            // Only when a slider exists: both are disposed and the main view gets fresh controls
            // on the presentation viewer.
            DisposeTimeSlider(true);
            DisposeRangeSlider(true);
            mapView.Controls.Uninitialize();
            mapView.Controls = new MapViewControls(mapView);
            mapView.Controls.SetViewer(MapView.PresentationViewer);
            MapView.ColorVisionDeficiencyMode = Presentation.Definition?.ColorVisionDeficiencyMode ?? ColorVisionDeficiencyType.None;
          }
          await ArcGIS.Desktop.Internal.Mapping.PresentationUtils.SetActiveMapView(MapView, false);
          // restore simulation time
          var cimMapView = (ActivePage as MapPresentationPage)?.CIMMapView;
          // Puts back the simulation time of the active map page, if it is one.
          if (cimMapView != null)
            await ArcGIS.Desktop.Internal.Mapping.PresentationUtils.SetSimulationTime(cimMapView);
        }
        // Syncs again with true after the switch; the call with false ran before it.
        if (request.IsPageOpened)
          SyncLayerVisibilities(true);

        // rangeslider depends on active mapview
        UpdateRangeEnabledState();

        // Saved before the staleness check and restored in the finally below.
        var oriInternalChange = IsInternalToolChange;
        if (request.IsFullScreen != IsFullScreen)
        {
          // drop outdated request
          return;
        }
        // Marks the upcoming tool switch as internal so OnActiveToolChanged returns early.
        IsInternalToolChange = true;
        try
        {
          // Input stays disabled only in explore mode on the main view, i.e. when no sub map view
          // is active.
          bool disableInput = !isPageNavigation && !(mapView is PresentationSubView);
          if (!disableInput)
          {
            // default accept MapView Interaction when loaded first time
            MapView.BlockDefaultMouseActionsReset = false;
          }
          // Activates the tool instance matching the mode before making it the current tool.
          if (isPageNavigation && PresentationPageNavTool.Instance != null)
          {
            await PresentationPageNavTool.Instance.ActivateAsync(true);
          }
          else if (!isPageNavigation && ExploreTool.Instance != null)
          {
            await ExploreTool.Instance.ActivateAsync(true);
          }
          if (request.IsFullScreen != IsFullScreen)
          {
            // drop outdated request
            return;
          }

          // The backing field is assigned directly, so no property notification is raised here.
          _isPageNavigationMode = isPageNavigation;

          // The current tool is set only when it differs, avoiding a redundant tool change.
          if (isPageNavigation && FrameworkApplication.CurrentTool != "esri_presentations_pageNavigaionTool")
          {
            await FrameworkApplication.SetCurrentToolAsync("esri_presentations_pageNavigaionTool");
          }
          else if (!isPageNavigation && FrameworkApplication.CurrentTool != "esri_presentations_exploreTool")
          {
            await FrameworkApplication.SetCurrentToolAsync("esri_presentations_exploreTool");
          }

          // Recomputed after the awaits; a missing, locked or invisible page forces input off, and
          // a locked page is zoomed to its full extent without awaiting.
          disableInput = !isPageNavigation && !(mapView is PresentationSubView);
          if (ActivePage == null || ActivePage.IsLocked || !ActivePage.IsVisible)
          {
            disableInput = true;
            if (ActivePage?.IsLocked == true)
            {
              ZoomToFullPageExtentAsync();
            }
          }
          if (disableInput)
          {
            DisableViewInteraction();
          }
          else
          {
            MapView.BlockDefaultMouseActionsReset = false;
          }
        }
        finally
        {
          IsInternalToolChange = oriInternalChange;
        }
      }
      finally
      {
        // auto dispose
        autoResetBanner?.Dispose();
      }
    }

    /// <summary>
    /// set bit off to disable input event, currently three ways to disable input
    /// 1. MapView.UserInputMode = UserInputMode.NotMapActions; Drop calls
    /// 2. MapView.DisableMouseWheelAction(); Zoom is maintained by PresentationView.SetZoom
    /// 3. MapView.DisableBookmarkActivate(); done by MapLayoutType.Presentation flag
    /// </summary>
    private void DisableViewInteraction()
    {
      // set to reset on next activate
      MapView.BlockDefaultMouseActionsReset = true;

      // Map actions, wheel, left click, right click, left drag and the key-wheel action are all
      // switched off; the flag set above re-enables them on the next activation.
      MapView.UserInputMode = UserInputMode.MapActionsDisabled;

      MapView.SetMouseLayout(InputMouseLayout.MouseWheel, InputMouseAction.None);
      MapView.SetMouseLayout(InputMouseLayout.LBtn, InputMouseAction.None);
      MapView.SetMouseLayout(InputMouseLayout.RBtn, InputMouseAction.None);
      MapView.SetMouseLayout(InputMouseLayout.LBtnDrag, InputMouseAction.None);
      MapView.DisableKeyAction(InputKeyAction.KeyMouseWheel);

      // Feedback is cleared only when there is no page or the page is locked.
      if (ActivePage == null || ActivePage.IsLocked)
        MapView.Feedback = null;
    }

    /// <summary>
    /// True when the active pane is any PresentationViewModel showing this same non-null
    /// presentation, not necessarily this instance.
    /// </summary>
    private bool IsActivePane()
    {
      // it is active pane is not an indication of this pane is ready or not
      if (!(ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane is PresentationViewModel pane)
        || pane.Presentation == null || pane.Presentation != this.Presentation)
        return false;
      return true;
    }
    /// <summary>
    /// wrap TopMap call with isPageNavigationMode parameter and PageItem.ToPresentationInfo
    /// </summary>
    private void RequestActivateMapView(bool isPageNavigationMode, bool isNavigationModeChanged = true, bool isPageOpened = false)
    {
      // Requests from a pane that isn't active are never created.
      if (!IsActivePane())
        return;

      var newRequest = new ActivatePageRequest
      {
        Page = ActivePageItem
      };

      // A default camera is attached only outside slideshow mode and only for an unlocked, visible
      // page.
      if (!IsPresenting && DefaultPageCamera != null)
      {
        if (ActivePageItem?.Page != null && !ActivePageItem.Page.IsLocked && ActivePageItem.Page.IsVisible)
          newRequest.DefaultPageCamera = DefaultPageCamera;
      }

      newRequest.IsPageNavigationMode = isPageNavigationMode;
      newRequest.IsNavigationModeChanged = isNavigationModeChanged;
      newRequest.IsPageOpened = isPageOpened;
      newRequest.IsFullScreen = IsFullScreen;     // ignore further change in ActivateMapView

      // Started without awaiting; the label identifies the call.
      Util.NonAwaitCall(async () => await ActivateMapView(newRequest), "RequestActivateMapView");
    }

    /// <summary>
    /// Event handler, so async void; tool changes made by the pane itself, empty IDs and a missing
    /// page item are ignored.
    /// </summary>
    private async void OnActiveToolChanged(ToolEventArgs e)
    {
      if (IsInternalToolChange || string.IsNullOrEmpty(e.CurrentID) || ActivePageItem == null)
        return;

      // return if tool change for inactive pane
      if (!(ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane is PresentationViewModel pane)
        || pane.Presentation == null || pane.Presentation != this.Presentation)
        return;

      // Any preview is cancelled before the new tool is evaluated.
      await CancelPreview(true);
      {
        bool isExploreTool = PresentationUtils.IsMapExploreTool;

        // A non-explore tool in page navigation mode only refreshes element state; the mode is
        // kept.
        if (IsPageNavigationMode && !isExploreTool)
        {
          PresentationUtils.SetElementState(this);

          // not change tool from mouse explore to page navigation
          return;
        }

        //Navigation was used to come out of page navigation mode
        if (!IsPageNavigationMode && isExploreTool)
        {
          return;
        }
        // The explore tool means map exploration; any other tool means page navigation.
        bool isPageNavigationMode = !isExploreTool;

        // not change page navigation tool to explore tool in non-map page
        if (!isPageNavigationMode && (!IsMapPage || ActivePageItem.IsBrokenDataSource))
          return;

        // The third argument reports whether the mode really changes, comparing the backing field
        // with the new mode.
        await InternalSetPageNavigationMode(isPageNavigationMode, true, _isPageNavigationMode != isPageNavigationMode, false, true);
      }
    }

    /// <summary>
    /// View initialization is handed to InitializePresentationView.
    /// </summary>
    protected override async Task OnViewInitialized()
    {
      await InitializePresentationView();
      return;
    }
  }

}
