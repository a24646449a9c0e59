using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using ArcGIS.Desktop.Core.Events;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel : ArcGIS.Desktop.Internal.Mapping.ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal, INotifyPropertyChanged
  {
    private async Task InitializePresentationView()
    {
      // Runs once. The flag is set before the awaits below, so a second call made while this one
      // awaits also returns.
      if (IsPresentationViewInitialized)
        return;

      if (FrameworkApplication.TestMode)
      {
        IsPresentationViewInitialized = true;

        if (MapView.ElevationUnit == null)
        {
          await PresentationsModule.Mapping.RefreshLocationUnits(MapView, MapView.MapURI);
        }
        else
        {
          await MapView.MapScalesManager.Initialize();
        }

        return;
      }

      // Without a presentation viewer the pane cannot show pages, so it tears itself down instead.
      if (MapView?.PresentationViewer == null)
      {
        await UninitializeAsync();
        return;
      }

      IsPresentationViewInitialized = true;

      NotifyPropertyChanged("MapView");

      // The active page URI is captured before the viewer setup below, so the same page can be
      // reselected in the contents afterwards.
      string activePageUri = ActivePage?.URI;

      if (FrameworkApplication.Panes.ActivePane == this)
      {
        if (PresentationsModule.Mapping.ActiveMapView != _view as MapViewInternal)
          PresentationsModule.Mapping.ActiveMapView = _view as MapViewInternal;
      }

      MapView.PresentationViewer.SetPresentationPath(PresentationURI);
      MapView.PresentationViewer.SetPageMarginColor(XmlUtil.SerializeCartoXObject(PresentationsModule.GetControlBackgroundColor()));
      // Zoom is limited to 10 to 400 percent.
      MapView.PresentationViewer.SetZoomPercentageLimits(10, 400);
      MapView.Locking = ViewLocking.ScrollControls;
      MapView.PresentationViewer.SetFeedback(this);
      StatusBarViewModel = new PresentationStatusBarViewModel(this);
      NotifyPropertyChanged("StatusBarViewModel");

      if (!string.IsNullOrEmpty(activePageUri))
      {
        TOCControlViewModel?.SelectPageByURIs(new string[] { activePageUri });
      }

      await SetActivePageToViewAsync(false);

      MapView.MajorOperationCompleted += OnMajorOperationCompleted;

      ZoomToFullPageExtentAsync();

      var presentationView = Content as PresentationPaneView;
      if (presentationView != null)
      {
        presentationView.HorizontalRuler.VM = new PresentationRulerControlVM();
        presentationView.HorizontalRuler.VM.IsVertical = false;

        presentationView.VerticalRuler.VM = new PresentationRulerControlVM();
        presentationView.VerticalRuler.VM.IsVertical = true;

        presentationView.HorizontalRuler.VM.LayoutViewInternal = this;
        presentationView.VerticalRuler.VM.LayoutViewInternal = this;

      }

      // The tool is cleared first, so the tool set next is activated again even if it was already
      // current.
      FrameworkApplication.CurrentTool = "";
      if (IsPageNavigationMode)
      {
        FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
      }
      else
      {
        FrameworkApplication.CurrentTool = "esri_presentations_exploreTool";
      }

      InternalPresentationEvent.Publish(new PresentationViewReadyEventArgs { VM = this });
      PresentationViewEvent.Publish(new PresentationViewEventArgs
      {
        PresentationView = this.PresentationView,
        Hint = PresentationViewEventHint.Opened
      });
    }

    private void OnMajorOperationCompleted(View view, MajorOperationsCode code, bool succeeded)
    {
      // This handler is shared, so events from other views are ignored. Only extent changes
      // re-sync the active page.
      if (_view != view)
        return;

      if (code == MajorOperationsCode.MapExtentChanged)
      {
        Util.NonAwaitCall(() => SetActivePageToViewAsync(false));
      }
    }

    private void ViewerHost_SizeChanged(object sender, SizeChangedEventArgs e)
    {
    }


  
    protected internal override void OnModelLoaded()
    {
      if (MapView == null || MapView.Map == null)
        return;

      if (!FrameworkApplication.TestMode)
      {
        SetIcon();
      }

      PaneContentsReadyEvent.Publish(new PaneContentsReadyEventArgs(this));
    }

    protected override async Task InitializeAsync()
    {
      // Subscribe to internal presentation event
      InternalPresentationEvent.Subscribe(OnPresentationChanged);
      InternalPresentationEvent.Subscribe(OnPresentationEventHandler);

      Presentation = await PresentationsModule.Current.GetPresentationAsync(PresentationURI, true);
      await base.InitializeAsync();

      if (Presentation.Initialized && PageGraphicsMap != null && MapView?.PresentationViewer != null)
      {
        MapView.PresentationViewer.SetFeedback(this);

        Contents.OperationManager = PageGraphicsMap.OperationManager;

        FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
        ColorMgmtArgsInterop = Mapping.Utilities.CreateColorSettingsArgsFromActiveView(false);
        (MapView?.PresentationViewer as IViewer)?.SetSnapEnabled(true);
        await Mapping.Utilities.StartOnUIThread(async () =>
          {
            await LoadGuideColor();
            ShowGuides(true, false, Double.NaN, Double.NaN);
            MapView.ViewerHost.SizeChanged -= ViewerHost_SizeChanged;
            MapView.ViewerHost.SizeChanged += ViewerHost_SizeChanged;
            IEnumerable<PresentationPage> pages = _presentation.GetAllPages();
            ReloadPresentationPageViewModels(pages);

            int selIndex = -1;
            if (pages.Count() > 0)
            {
              selIndex = _selectedPageIndex;
              // An out-of-range stored index falls back to the first page.
              if (selIndex < 0 || selIndex >= pages.Count())
                  selIndex = 0;
              // ReSharper disable once MethodSupportsCancellation
              await OnSelectedPageIndexChanged(-1, selIndex, false);
              if (!string.IsNullOrEmpty(ActivePage?.URI))
              {
                if (TOCControlViewModel != null)
                {
                  TOCControlViewModel.SelectPageByURIs(new string[] { ActivePage.URI });
                }
              }
            }
          });

        IsInitialized = true;
      }
    }


    /// <summary>
    /// Handle element selection changes
    /// </summary>
    /// <param name="args"></param>
    protected void OnElementSelectionChanged(Mapping.Events.ElementSelectionChangedEventArgs args)
    {
      // Selection events from other views are ignored.
      if (((IElementSelectionChangedInternal)args).View != MapView)
        return;

      LayoutsModule.ActivateInlineEditTool(false);
      PresentationUtils.SetElementState(this);
    }

    private async Task InternalSetPageNavigationMode(bool value, bool saveChanges = true, bool clearSelection = true, bool selectAll = false, bool setActivePage = true)
    {
      bool wasPageNavigationMode = _isPageNavigationMode;
      try
      {
        // With no active page, only the requested mode is recorded and the view activated. The
        // sliders are disposed because no page owns them.
        if (!HasActivePage || PageGraphicsMap == null || MapView?.Map == null || !Presentation.Initialized)
        {
          if (!HasActivePage)
          {
            base.DisposeTimeSlider();
            base.DisposeRangeSlider();
            _isPageNavigationMode = value;
            RequestActivateMapView(IsPageNavigationMode);
          }
          return;
        }

        // Setting the same mode again does nothing, so the commit and selection work below runs
        // only on a real change.
        if (_isPageNavigationMode == value)
          return;

        _isPageNavigationMode = value;

        MapPresentationPage mapPage = ActivePage as MapPresentationPage;
        bool isMapPage = mapPage != null;
        var activePageItem = ActivePageItem;
        var activePage = ActivePage;

        PresentationSubView subMapView = null;
        if (isMapPage)
        {
          // Leaving navigation mode on a map page with a broken data source is refused.
          if (!value && ActivePageItem.IsBrokenDataSource)
          {
            _isPageNavigationMode = true;
            return;
          }
          subMapView = await GetOrCreateSubMapView(mapPage.MapURI, mapPage.CIMMapView);
          mapPage.ConnectMapView(subMapView);
          if (subMapView != null && subMapView.Is2D)
          {
            subMapView.ViewerExtentChanged -= SubMapView_ExtentChanged;
            subMapView.ViewerExtentChanged += SubMapView_ExtentChanged;
          }
        }

        Operation commitOp = null;
        // When entering navigation mode, the map view state reached while exploring is saved as an
        // undoable page operation. CanCommit is opened only around building that operation.
        if (subMapView != null && saveChanges && value)
        {
          // Reference DPI is the window scale times 96. For example, 150 percent scaling gives
          // 144.
          double rcs = PresentationUtils.GetDpiScaleForWindow(_view.GetWindowHandle(IntPtr.Zero)) * 96d;
          if (mapPage != null)
          {
            mapPage.CanCommit = true;
            commitOp = mapPage?.CreateMapViewUpdateOperation(subMapView, rcs, PresentationRes.UpdateMap);
            mapPage.CanCommit = false;
          }
        }

        GraphicsLayer graphicsLayer = activePage.ElementContainer;

        PresentationViewInternal mapView = MapView;
        OperationManager op = OperationManager;
        Map map = PageGraphicsMap;

        await QueuedTask.Run(async () =>
        {
          try
          {
            mapView.FinishEditSketch();
            map.TargetGraphicsLayer = graphicsLayer;

            // Leaving navigation mode only drops the element selection. Nothing is committed or
            // selected.
            if (value == false)
            {
              await mapView.ClearElementSelectionAsync();
              return;
            }

            if (commitOp != null)
              op?.Do(commitOp);

            // activate - deal with selection if present
            if (clearSelection)
            {
              await mapView.ClearElementSelectionAsync(); // clear it to avoid confusion

            }
            else if (selectAll)   // select all in the target container if clear is false.
            {
              if (graphicsLayer != null)
              {
                graphicsLayer.SelectElements(graphicsLayer.GetElements().OfType<Element>());
              }
            }
          }
          catch (Exception)
          {
            throw;
          }
        });

        OnPropertiesChanged();

        if (setActivePage)
          SetActivePageToView();


        RequestActivateMapView(value);
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Insight, $"The page navigation mode could not be changed: {ex.Message}", false);
        _isPageNavigationMode = wasPageNavigationMode;
        OnPropertiesChanged();
        RequestActivateMapView(_isPageNavigationMode);
      }

    }

    private void SubMapView_ExtentChanged(object sender, EventArgs e)
    {
    }

    protected async void EditTextElement()
    {
      var graphicsLayer = ActivePage?.ElementContainer;
      PresentationViewInternal view = MapView;
      if (view == null || graphicsLayer == null || IsInlineEditing)
        return;

      Element[] selElements = ElementUtil.SelectedElements;
      if (selElements == null || !selElements.Any())
        return;

      await QueuedTask.Run(() =>
      {
        try
        {
          LayoutsModule.ElementService.ElevateSelection(Project.Current.GetID(), view.ElementContainerInternal?.URI,
            selElements.First().Name);
        }
        catch (Exception)
        {
          EventLog.Write(EventLog.EventType.Insight, $"The element {selElements?.First()?.Name} could be not updated because of an exception thrown when selection is elevated when editing inline text.",false);
        }
      });

      MapView?.Focus();
    }

    protected IReadOnlyList<Element> SelectedElements()
    {
      var graphicsLayer = ActivePage?.ElementContainer;
      if (MapView == null || graphicsLayer == null || IsInlineEditing)
        return new List<Element>();

      return graphicsLayer.GetSelectedElements();
    }

    protected override void OnKeyDown(KeyEventArgs k)
    {
      HandleKeyDown(k);
    }

    protected override void OnKeyCommand(string commandID)
    {
      switch (commandID)
      {
        case "esri_presentations_showNextPage":
          PresentNextPageCmd.Execute(null);
          break;
        case "esri_presentations_showPreviousPage":
          PresentPreviousPageCmd.Execute(null);
          break;
        case "esri_presentations_togglePlayPause":
          // Play and pause does nothing while the tiled page view is shown.
          if (ShowTiledPageView)
            break;
          TogglePlayPauseCmd.Execute(null);
          break;
        case "esri_presentations_exitPopup":
          ViewController?.ClosePopups();
          break;
        case "esri_presentations_exitFullScreen":
          ExitFullScreenCmd.Execute(null);
          break;
        case "esri_presentations_showTiledView":
          ViewController?.ShowTiledView(true);
          break;
        case "esri_presentations_toggleMute":
          ToggleMuteCmd.Execute(null);
          break;
        default:
          base.OnKeyCommand(commandID);
          break;
      }
    }

    public async void HandleKeyDown(KeyEventArgs k)
    {
      // Editing shortcuts only work while not presenting and in page navigation mode. Delete and
      // F2 are marked handled even when nothing was done, so they never reach the map.
      if (!IsPresenting && IsPageNavigationMode)
      {
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
          if (k.Key == Key.A)
          {
            await SelectAllElements();
            k.Handled = true;
          }
          else if (k.Key == Key.Back)
          {
            ClearSelection();
            k.Handled = true;
          }
        }

        if (k.Key == Key.F2)
        {
          if (CanEditText) EditTextElement();

          k.Handled = true;
        }
        else if (k.Key == Key.Delete)
        {
          if (TOCControlViewModel?.CanDeleteItems == true)
          {
            TOCControlViewModel.DeleteItems();
          }
          k.Handled = true;
        }
      }
    }

    private int FindFirstPageToPresent()
    {
      int index =  SelectedPageIndex;

      if (index < 0)
        index = 0;


      // Skips hidden pages. A negative selected index starts the search at 0.
      while (index < PageItems.Count && !PageItems[index].Page.IsVisible)
        index++;   


      return index < PageItems.Count ? index : - 1;
    }
    private async Task StartPresenting(bool isPreview = false)
    {
      // Both flags are reset before the early returns. A refused start never leaves stale preview
      // or full-screen state behind.
      IsPreview = false;
      IsFullScreen = false;
      if (_disposed)
        return;
      if (IsPresenting || !HasPages)      // already
        return;
      // Previewing a map page needs page navigation mode, so preview is refused while the map page
      // is in explore mode.
      if (isPreview && IsMapPage && !IsPageNavigationMode)
        return;
      // Presenting starts at the selected page, or the first visible page after it. If no visible
      // page remains, presenting is not started.
      var startIndex = FindFirstPageToPresent();
      if (startIndex < 0)
          return;

      var presentablePages = PresentablePageItems.ToList();

      // Labels number only the presentable pages, from 1, so hidden pages leave no gaps in the
      // numbering.
      for (int i = 0; i < presentablePages.Count; i++)
      {
        presentablePages[i].PresentablePageLabel = (i + 1).ToString();
      }

      PreviewPage = ActivePageItem;

      // initialize which screen we present on
      if (PresentationsModule.GetPresentingScreen() == null)
        PresentationsModule.PresentingScreen = PresentationUtils.FindDefaultPresentingScreen();

      Mapping.PresentationUtils.DisableIdentify();

      if (ActivePageItem == null)
      {
        // ReSharper disable once MethodSupportsCancellation
        await OnSelectedPageIndexChanged(-1, startIndex, false);
      }

      foreach (PresentationPageViewModel vm in PageItems.ToList())
        vm.EndPresenting();

      IsPreparingPage = false;
      IsPresenting = true;
      IsFullScreen = IsPresenting && !isPreview;
      IsPreview = isPreview; // flag that we are still in preview mode

      MapView.IgnoreBannerClose = true;
      MapView.BlockCloseBanner = true;

      ClearSelection();

      ActivatePageInvoker = new SerialDelayedInvoker(200);

      var startVM = ActivePageItem;

      // zero out frame once we switch over  - do not do this for preview

      var effectiveTransition = EffectiveTransitionTypeOfPage(startVM);
      // For a full-screen start with a real transition, the viewer is first cleared to no page
      // (index -1). The first page then transitions in from empty instead of popping in.
      if (!isPreview && effectiveTransition != PresentationTransitionType.None && startVM.TransitionDuration > 0)
      {
        await QueuedTask.Run(() =>
          {
            MapView.PresentationViewer.SetActivePage(new ActivePresentationPageParams { PageIndex = -1, PagePath = String.Empty });
          });

      }
      
      if (isPreview == false)
      {
        ZoomToFullPageExtentAsync();
        MapView.PresentationViewer.SetPageMarginColor(XmlUtil.SerializeCartoXObject(PresentationsModule.GetControlBackgroundColor(true)));
      }

      // Preview needs no controller and always counts as started. Full screen depends on the
      // controller, and if it fails every presenting flag is rolled back below.
      bool presenting = isPreview || await ViewController.StartPresenting();
      IsPresenting = presenting;
      
      OnPropertiesChanged();

      if (IsPresenting)
      {
        // The pane may have been disposed while awaiting the controller.
        if (_disposed)
          return;
        if (isPreview == false)
          ZoomToFullPageExtentAsync();

        ShowGuides(false, false, Double.NaN, Double.NaN);
        UpdateDamlState();

        if (isPreview == false)
        {
          Mapping.PresentationUtils.SetMapNavigationShortcuts(IsPresenting);
          MapView.Navigation = new FullScreenNavigation(MapView, _fullScreenHyperlinkFeedback);
        }

        await PresentPageInternal(startIndex);
        Play(true, true);
      }
      else
      {
        MapView.PresentationViewer.SetPageMarginColor(XmlUtil.SerializeCartoXObject(PresentationsModule.GetControlBackgroundColor()));
        MapView.BlockCloseBanner = false;
        MapView.IgnoreBannerClose = false;
        Mapping.PresentationUtils.RestoreIdentify();
        IsPreview = isPreview = presenting = IsFullScreen = false;
        IsFullScreen = presenting;
      }
    }

   
    private async Task StopPresenting()
    {
      // Nothing is done while the view is closing or not yet initialized, because the viewer calls
      // below need a live PresentationViewer.
      if (_disposed || MapView == null || MapView.IsClosing || !MapView.IsInitialized)
        return;

      bool wasPreview = IsPreview;
      
      // The page timer is disposed first, so OnPageTimeElapsed cannot advance or transition pages
      // while presenting state is being torn down.
      if (PageTimer != null)
      {
        PageTimer.Dispose();
        PageTimer = null;
      }
      
      foreach (PresentationPageViewModel vm in PageItems.ToList())
      {
        vm.EndPresenting();
      }

      IsPreview = false;
      IsPresenting = false;
      IsFullScreen = false;
      IsPreparingPage = false;
      CanNavigatePage = false;
      // A value above 1 tells the viewer that no transition is in progress. Stopping never leaves
      // a page partly faded.
      TransitionFraction = 1.1;
      double x = 0, y = 0;
      MapView.PresentationViewer.OnTransitionFrame(1.1, false, false, ref x, ref y);
      IsPaused = false;

      MapView.Navigation = new ViewerNavigation(MapView, null);
      MapView.PresentationViewer.SetPageMarginColor(XmlUtil.SerializeCartoXObject(PresentationsModule.GetControlBackgroundColor()));

      // Preview never entered the controller's full-screen presenting, so only a full-screen run
      // is handed back to it.
      if (wasPreview == false)
        await ViewController.StopPresenting();

      MapView.BlockCloseBanner = false;
      MapView.IgnoreBannerClose = false;

      // Show the guides
      ShowGuides(true, false, Double.NaN, Double.NaN);
      UpdateDamlState();
      Mapping.PresentationUtils.SetMapNavigationShortcuts(IsPresenting);

      // The page's default camera is restored only on unlocked, visible pages, so the map extent
      // the presenter moved to during the show is discarded.
      if (DefaultPageCamera != null && ActivePage != null && !ActivePage.IsLocked && ActivePage.IsVisible)
      {
        MapView.Camera = DefaultPageCamera.Value;
      }
      
      // After full screen the pane returns to page navigation with the navigation tool.
      // InternalSetPageNavigationMode returns early if the mode already matches, so in that case
      // the page is re-applied and the view activated here.
      if (!wasPreview)
      {
        if (!_isPageNavigationMode)
        {
          await InternalSetPageNavigationMode(true, false, true, false, true);
        }
        else
        {
          await SetActivePageToViewAsync(false);
          if (FrameworkApplication.CurrentTool != "esri_presentations_pageNavigaionTool")
            RequestActivateMapView(true);
        }
      }
      else
        CanNavigatePage = ActivePage != null && !ActivePage.IsLocked && ActivePage.IsVisible && (IsPageNavigationMode || !ActivePage.IsMapPage);
      
      OnPropertiesChanged();
      Mapping.PresentationUtils.RestoreIdentify();
    }
    
    private void ShowGuides(bool show, bool isVertical, double from, double to)
    {
      Mapping.Utilities.RunOnUIThread(() =>
       {
         if (_disposed)
           return;

         if (MapView == null || MapView.ViewerHost == null)
           return;

         // Cleanup any existing guides
         //
         List<UIElement> oldGuides = MapView.ViewerHost.GetItems<UIElement>().Where(e => Equals(e.Uid, "ShowGuides")).ToList();
         List<UIElement> guides = new List<UIElement>();
         // Add new guides only if show is on
         if (show)
         {
           Brush mapFocusColor = _guideColor as Brush ?? SystemColors.ActiveCaptionBrush;
           bool isDarkMode = PresentationUtils.IsDarkModeActive();

           if (IsMapPage)
             guides.AddRange(ShowGuidesUtils.Show3dGuides());
           else
           {
             foreach (double sz in AmalgamFeedback.StandardPageSizes.Keys)
             {
               // A page size is matched to a standard size if either width or height is within
               // 0.1.
               if (Math.Abs(PageWidth - sz) < 0.1 || Math.Abs(PageHeight - sz) < 0.1)
               {
                 var srcDarkModeColor = AmalgamFeedback.StandardPageSizes[sz];
                 var adjustedBrush = ShowGuidesUtils.ModifyBrushColorForDarkMode(srcDarkModeColor, mapFocusColor);
                 mapFocusColor = adjustedBrush ?? mapFocusColor;
                 break;
               }
             }

             if (PageWidth > 0d && PageHeight > 0d && IsValid3dSceneCamera(DefaultPageCamera))
             {
               guides.AddRange(ShowGuidesUtils.Show3dGuides((isDarkMode ? Colors.Black : Colors.White)));
             }
             else
             {
               guides.AddRange(ShowGuidesUtils.ShowPageEdgeGuides(PageWidth, PageHeight, 0.0, 0.0, ShowGuidePageType, mapFocusColor));
             }
           }

           if (IsPageNavigationMode && IsMapPage == false && !Double.IsNaN(from))
             guides.AddRange(ShowGuidesUtils.AddRulerGuides(MapView.ViewerHost, isVertical, from, to));
         }

         // Return if no views are attached
         ViewerHost mapViewHost = MapView.ViewerHost;
         // Guides are collected first but only attached when the host has views. Old guides are
         // removed and the new ones added in the same pass.
         if (MapView.HasViews == false)
           return;

         // Syncing lifetimes and adding new guides
         ((List<IViewerItem>)mapViewHost.Items).RemoveAll(e => oldGuides.Contains(e as UIElement));
         guides.ForEach(e => mapViewHost.Add(e));

         // Another version's step: there MapView could be a map page's sub view, whose guides are copied onto its master view.
         // Here MapView is the presentation's own view (PresentationViewInternal, no sub view), so the step never runs and, the
         // two view types being unrelated, does not compile: it is left out of the build.
#if PRESENTATION_VIEW_AS_SUB_VIEW
         var sv = MapView as PresentationSubView;
         if (sv != null && sv.Master?.HasViews == true)
         {                 
           ViewerHost masterHost = sv.Master.ViewerHost;
           guides.Clear();
           // Cleanup any existing guides
           foreach (var item in masterHost.GetItems<UIElement>().Where(e => Equals(e.Uid, "ShowGuides")).ToList())
             masterHost.Remove(item);

           // Add new guides only if show is on
           if (show)
           {
             // See if this view is lower or higher rez, so we can use dashed or dotted line
             if (MapView.CanNavigate)
               guides.AddRange(ShowGuidesUtils.ShowViewEdgeGuides(ShowGuideEdgeType));
           }

           masterHost = sv.Master.ViewerHost;

           // (Re)add any guides that fit inside the target view
           guides.ForEach(item =>
            {
              var mapped = mapViewHost.TaldaFen(masterHost, item)();
              var rc = new Rect(0, 0, sv.Host.ActualWidth, sv.Host.ActualHeight);
              // Guides within the view or 1.5 units past its edge still count as inside. Each
              // guide is checked 3 units either side of its position.
              rc.Inflate(1.5, 1.5);   // give it some leniency.
              
              if (mapped && item.Visible3D && rc.Contains(new Point(item.Opacity3D.dX - 3, item.Opacity3D.dY - 3)) &&
                            rc.Contains(new Point(item.Opacity3D.dX + 3, item.Opacity3D.dY + 3)))
                masterHost.Add(item);
            });
         }
#endif
       });
    }

    /// <summary>
    /// Advance to the next page, or stop presenting after the last one
    /// </summary>
    private void AdvancePage()
    {
      Mapping.Utilities.NonAwaitScheduleUIThread(async () =>
        {
          // IsPreparingPage guards against timer ticks that arrive again while a page is still
          // loading, so one tick advances only one page.
          if (IsPresenting==false || IsPreparingPage)
            return;

          int newIndex = SelectedPageIndex;
          ++newIndex;
          IsPreparingPage = true;
          PageTimeElapsed = TimeSpan.Zero;

          // Preview always stops after the current page. Full screen stops after the last page.
          if (newIndex < PageItems.Count && IsPreview == false)
          {
            await PresentPageInternal(newIndex);
          }
          else //stop
          {
            await StopPresenting();
          }

          IsPreparingPage = false;
        }, DispatcherPriority.Normal);
    }


    /// <summary>
    /// Used to perform operations on media pages
    /// </summary>
    private void SetMediaState(VideoPageViewModel videoPageVM, bool pause, bool close, bool resetTime, double requestedPercentPosition=Double.NaN)
    {
      string mediaUri = videoPageVM?.MediaURI;
      // An empty or missing URI is handled as a close, so a page without media always stops any
      // playing video.
      if (close || String.IsNullOrEmpty(mediaUri))
      {
        ActiveMediaURI = String.Empty;
        MediaState = MediaPlayerState.Closed;
        MapView.PresentationViewer.PlayMedia("", -1, -1, -1, false, false, true, false, IsMuted);
        return;
      }

      // if the media changed, free the old one
      if (ActiveMediaURI != mediaUri)
      {
        MediaState = MediaPlayerState.Closed;
        MapView.PresentationViewer.PlayMedia("", -1, -1, -1, false, false, true, false, IsMuted);        
      }

      ActiveMediaURI = mediaUri;
      // set the pause or play state as required to show feedback (for loop support)
      if (pause)
        MediaState = MediaPlayerState.Paused;
      else
        MediaState = MediaPlayerState.Playing;

      // StartTime and EndTime are in seconds and the viewer takes milliseconds. Without resetTime
      // both are -1, which leaves the current playback range as it is, so resuming or pausing
      // keeps the position.
      long startTimeMS = resetTime ? (long)(videoPageVM.StartTime * 1000d) : -1;
      long endTimeMS = resetTime ? (long)(videoPageVM.EndTime * 1000d) : -1;
      long currentPosMS = -1;
      // A seek position is only worked out when the range is valid and the percentage lies in
      // 0..100. Example: StartTime 2 s, EndTime 12 s, 25 percent gives 2000 + 10000 * 0.25 = 4500
      // ms. Otherwise -1 is passed and the player keeps its position.
      if (videoPageVM.StartTime >= 0 && videoPageVM.EndTime > 0 &&
        !Double.IsNaN(requestedPercentPosition) && requestedPercentPosition >= 0 && requestedPercentPosition <= 100)
      {
        // These values are already in milliseconds, despite the "Sec" names.
        double startTimeSec = videoPageVM.StartTime * 1000;
        double endTimeSec = videoPageVM.EndTime * 1000;
        currentPosMS = (long)(startTimeSec + ((endTimeSec - startTimeSec) * (requestedPercentPosition / 100d)));
      }

      MapView.PresentationViewer.PlayMedia(mediaUri, startTimeMS, endTimeMS, currentPosMS,false, pause, close, false, IsMuted);
    }

    private void PlayMedia(VideoPageViewModel videoPageVM)
    {
      SetMediaState(videoPageVM,false, false, true, Double.NaN);
    }

    private void ResumeMedia(VideoPageViewModel videoPageVM)
    {
      SetMediaState(videoPageVM,false, false, false, Double.NaN);
    }

    private void ResetMedia(VideoPageViewModel videoPageVM)
    {
      SetMediaState(videoPageVM, true, false, true, Double.NaN);
    }

    private void PauseMedia(VideoPageViewModel videoPageVM)
    {
      SetMediaState(videoPageVM, true, false, false, Double.NaN);
    }

    /// <summary>
    /// ActiveMediaURI is cleared before the call. A later PlayMedia on the same URI then counts as
    /// new media and reopens it.
    /// </summary>
    private void CloseMedia(VideoPageViewModel videoPageVM)
    {
      ActiveMediaURI = String.Empty;
      SetMediaState(videoPageVM, false, true, false, Double.NaN);
    }

    private void OnPageTimeElapsed(object state)
    {
      // The timer callback runs off the UI thread. The lock serializes ticks so that two handlers
      // never overlap.
      lock (PageTimerEventHandlerLock)
      {
        HandlePageTimerEvent();
      }
    }
    private void OnPageTransitionComplete()
    {
      IsTransitionComplete = true;
      double x = 0, y = 0;
      MapView.PresentationViewer.OnTransitionFrame(1d, false, false, ref x, ref y);
      NotifyPropertyChanged(nameof(CanPause));
      TransitionFraction = 1d;
    }

    private void OnPageTransition()
    {
      // A frame only advances while presenting, between page loads, and before the current
      // transition has finished.
      if (IsTransitionComplete || IsPresenting == false || IsPreparingPage)
        return;

      try
      {
        var curPageItem = ActivePageItem;
        // A page without a definition or a hidden page skips its transition and is shown at once.
        if (curPageItem?.Page?.Definition == null || curPageItem.Page.IsVisible == false)
        {
          OnPageTransitionComplete();
          return;
        }

        // Time is not counted until the page is ready, so slow loading does not use up the
        // transition time.
        if (!curPageItem.IsReadyForPresenting)
          return;
 
        PageTimeElapsed += TimeSpan.FromMilliseconds(PageTimerInterval);
        double transitionDur = TransitionSource?.TransitionDuration ?? 0d;
        transitionDur *= 1000;

        double timeElapsed = PageTimeElapsed.TotalMilliseconds;
        // Example: with a 2 s transition and 500 ms elapsed, the fraction is 0.25. At 2000 ms or
        // more the transition completes and snaps to 1.
        if (timeElapsed < transitionDur)
        {
          TransitionFraction = timeElapsed / transitionDur;
        }
        else
        {
          OnPageTransitionComplete();
        }
      }
      catch (Exception)
      {
        
      }

    }
    
    /// <summary>
    /// call viewer
    /// </summary>
    /// <param name="transitionFraction"></param>
    private void OnTransitionFrame(double transitionFraction)
    {
      double x = 0, y = 0;
      MapView.PresentationViewer.OnTransitionFrame(transitionFraction, false, false, ref x, ref y);
    }
  }
}
