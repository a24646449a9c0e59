/*
 * Brings up the presentation pane's viewer and switches the pane between page navigation mode and
 * map mode. InitializeAsyncCore does its setup once, guarded by IsPresentationViewInitialized. It
 * configures the presentation viewer, status bar, rulers and current tool, then publishes the
 * ready and opened events. SetPageNavigationModeAsync stores the mode flag and, for map pages,
 * connects a sub map view. On the queued task it then points the page graphics map at the page's
 * element container and runs graphics operations through the OperationManager.
 * ZoomToActivePageAsync pushes the active page to the viewer through SetActivePage, or only marks
 * the page stale while CanSetPageToView is false, and UpdatePageGraphicsMap inserts a copy of the
 * active map page carrying its current map view state.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal
    {
        #region ILayoutView and ILayoutViewInternal implementations

        /// <summary>
        /// Keys naming view properties of the pane; as with any enum without explicit values, the
        /// member order fixes their integer values, so reordering them changes those values.
        /// </summary>
        protected enum ViewPropertyKeys
        {
            Path,
            Name,
            SelectedPageIndex,
            ShowSpeakerNotes,
            SpeakerNotesPercentWidth
        }
        /// <summary>
        /// Setup runs at most once per flag: both the test-mode path and the normal path set
        /// IsPresentationViewInitialized, and any later call returns at the top.
        /// </summary>
        protected override async Task InitializeAsyncCore()
        {
            if (IsPresentationViewInitialized)
                return;

            // Return a blank view
            if (FrameworkApplication.TestMode)
            {
                // In test mode only the map's units or scales are prepared; no viewer setup,
                // status bar, tool or events follow.
                IsPresentationViewInitialized = true;

                // A null ElevationUnit means the location units were never loaded, so they are
                // refreshed from the map URI; otherwise only the scale manager is initialized.
                if (MapView.ElevationUnit == null)
                    await PresentationsModule.Mapping.RefreshLocationUnits(MapView, MapView.MapURI);
                else
                    await MapView.MapScalesManager.Initialize();

                return;
            }

            // Without a presentation viewer nothing can be shown, so the pane is uninitialized and
            // the flag stays false, which lets a later call try again.
            if (MapView?.PresentationViewer == null)
            {
                await UninitializeAsync();
                return;
            }

            // The flag is set before the first await below, so a call that arrives during those
            // awaits returns at the top instead of repeating the setup.
            IsPresentationViewInitialized = true;
            NotifyPropertyChanged("MapView");

            // Set the active map view on mapping to this view.
            if (FrameworkApplication.Panes.ActivePane == this)
            {
                // Only the pane that is currently active claims the active map view, so a pane
                // opened in the background leaves the existing active map view in place.
                var mv = _view as MapViewInternal;
                if (PresentationsModule.Mapping.ActiveMapView != mv)
                    PresentationsModule.Mapping.ActiveMapView = mv;
            }
            
            // The viewer receives the presentation path and margin colour before
            // SetActivePageToViewAsync below pushes any page to it.
            MapView.PresentationViewer.SetPresentationPath(PresentationURI);
            MapView.PresentationViewer.SetPageMarginColor(PresentationsModule.GetControlBackgroundColor().SerializeCartoXObject());

            // Want to init zoom range limits so the first gesture is smooth
            MapView.PresentationViewer.SetZoomPercentageLimits(10.0, 400.0);
            MapView.Locking = ViewLocking.All;
            // Registers this pane as the viewer's feedback target, so viewer notifications arrive
            // through this class's IPresentationViewFeedback members.
            MapView.PresentationViewer.SetFeedback(this); // Set the feedback, notification interface...

            // The status bar model is created only after the viewer is configured, and a change is
            // raised so bindings pick it up.
            StatusBarViewModel = new PresentationStatusBarViewModel(this);
            NotifyPropertyChanged("StatusBarViewModel");

            // The contents selection is synced to the active page only when its URI is non-empty
            // and the TOC view model exists; otherwise the selection is left alone.
            string activePageURI = ActivePage?.URI;
            if (!String.IsNullOrEmpty(activePageURI) && TOCControlViewModel is not null)                              
                TOCControlViewModel.SelectPageByURIs(new string[] { activePageURI });
            
            // The false argument is the ignoreOpManager flag named in the inline comment.
            await SetActivePageToViewAsync(false /*ignoreOpManager*/);

            // Subscribed here, after the guard at the top, so one initialization adds one handler.
            MapView.MajorOperationCompleted += new View.MajorOperationCompletedEventHandler(OnMajorOperationCompleted);

            // zoom to page extent 
            ZoomToFullPageExtentAsync();

            // Rulers are created only when the content is a PresentationPaneView; each gets its
            // orientation and a back reference to this pane as its ILayoutViewInternal.
            if (Content is PresentationPaneView pv)
            {
                    pv.HorizontalRuler.VM = new PresentationRulerControlVM()
                    {
                        IsVertical = false
                    };
                    pv.VerticalRuler.VM = new PresentationRulerControlVM()
                    {
                        IsVertical = true
                    };
                    pv.HorizontalRuler.VM.LayoutViewInternal = this;
                    pv.VerticalRuler.VM.LayoutViewInternal = this;
            }
                      
            // The tool is cleared first, then IsPageNavigationMode picks the page navigation tool
            // or the explore tool.
            FrameworkApplication.CurrentTool = "";
            if (IsPageNavigationMode)
            {
                FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
            }
            else
            {
                FrameworkApplication.CurrentTool = "esri_presentations_exploreTool";
            }

            // notify everyone that we are ready to go...
            InternalPresentationEvent.Publish(new PresentationViewReadyEventArgs() { VM = this });

            // new one
            PresentationViewEvent.Publish(new PresentationViewEventArgs()
            {
                PresentationView = this.PresentationView,
                Hint = PresentationViewEventHint.Opened
            });
        }
        
        /// <summary>
        /// Switch the view between page navigation mode and map mode
        /// </summary>
        /// <param name="value"></param>
        internal async Task SetPageNavigationModeAsync(bool value, bool clearSelection = false, 
            bool selectAll = false, bool saveChanges = false, bool setActivePage = false)
        {
            // Any exception, including those from awaited steps, ends the switch without reaching
            // the caller; because the mode flag is stored before the later steps, it keeps its new
            // value if one of them throws.
            try
            {
                // When the page, graphics map, map or presentation is not ready, only the
                // no-active-page case does work: the sliders are disposed, the flag is stored and
                // activation is requested; the other cases return with the flag unchanged.
                if (!HasActivePage || PageGraphicsMap == null || MapView?.Map == null || !Presentation.Initialized)
                {
                    // just update the current view - typically no active page in the case of an empty layout.
                    if (!HasActivePage)
                    {
                        DisposeTimeSlider(true);
                        DisposeRangeSlider(true);

                        _isPageNavigationMode = value;
                        // show the correct cursor
                        RequestActivateMapView(IsPageNavigationMode, true, false);
                    }
                    return;
                }

                // Requesting the current mode again is a no-op, and the optional clearSelection,
                // saveChanges and setActivePage arguments are ignored in that case.
                if (this._isPageNavigationMode == value)
                    return;
                _isPageNavigationMode = value;

                // mapPageItem is null for pages that are not map pages, so those pages skip sub
                // view setup and the update operation.
                MapPresentationPage mapPageItem = this.ActivePage as MapPresentationPage;

                PresentationPage page = ActivePage;

                PresentationSubView subView = null;
                
                if (mapPageItem != null)
                {
                    // A map page whose data source is broken is left out of map mode, and the
                    // mode flag is set back.
                    if (value == false && ActivePageItem.IsBrokenDataSource == true)
                    {
                        _isPageNavigationMode = !value;
                        return;
                    }

                    // get a sub view (or return the cached instance) for this map page
                    subView = await GetOrCreateSubMapView(mapPageItem.MapURI, mapPageItem.CIMMapView);

                    // setup and hook up the sub view
                    mapPageItem.ConnectMapView(subView);

                    // The handler is removed before it is added, so repeated switches leave one
                    // subscription on a 2D sub view; a 3D sub view gets none.
                    if (subView != null && subView.Is2D == true)
                    {
                        subView.ViewerExtentChanged -= new EventHandler(SubMapView_ExtentChanged);
                        subView.ViewerExtentChanged += new EventHandler(SubMapView_ExtentChanged);
                    }
                }

                // if live sub view, and saveChanges , and moving the page to edit mode...
                MapPresentationPage.UpdateMapViewOperation op = null;
                // An update operation is built only when entering navigation mode (value true)
                // with a live sub view and saveChanges set.
                if (subView != null && saveChanges && value)
                {
                    // The window's DPI scale is multiplied by 96 to get dots per inch; for
                    // example, a scale of 1.5 gives 144.
                    var dpi = PresentationUtils.GetDpiScaleForWindow(this._view.GetWindowHandle(IntPtr.Zero)) * 96;

                    if (mapPageItem != null)
                    {
                        // setup as if we are commiting because we are wanting to update the page
                        mapPageItem.CanCommit = true;
                        op = mapPageItem?.CreateMapViewUpdateOperation(subView, dpi, PresentationRes.UpdateMap);
                        // CanCommit is reset right after the operation is created, so it is true
                        // only while CreateMapViewUpdateOperation runs.
                        mapPageItem.CanCommit = false;
                    }
                }

                // These references are read on the calling thread before QueuedTask.Run, so the
                // background lambda works on the values current at this point rather than reading
                // the view model's properties later.
                var elementContainer = page.ElementContainer;
                var mapView = MapView;
                var op1 = OperationManager;
                var map = PageGraphicsMap;

                await QueuedTask.Run(() =>
                {
                    // set it..
                    map.TargetGraphicsLayer = elementContainer;

                    // update the page graphics
                    if (op != null)
                    {
                        // The page update runs through the captured operation manager with
                        // IsEditOperation set to false, before the page graphics are reloaded
                        // below.
                        op.IsEditOperation = false;
                        op1.Do(op);
                    }

                    // update the map graphics...
                    {
                        List<Element>
                            els0 = null,
                            els1 = null;

                        if (elementContainer != null)
                            els0 = elementContainer.GetElements().ToList();

                        if (map.TargetGraphicsLayer != null)
                            els1 = map.TargetGraphicsLayer.GetElements().ToList();

                        if (els0 != els1)
                        {
                            // A PresentationGraphicsContainer is disconnected and reconnected to
                            // the target graphics layer; the `as` cast passes null when that layer
                            // is not a GroupLayer.
                            if (elementContainer is PresentationGraphicsContainer pages)
                            {
                                pages.Disconnect();
                                pages.Connect(map.TargetGraphicsLayer as GroupLayer);
                            }

                            // load page graphics    
                            CreateGraphicsOperation op0 = new CreateGraphicsOperation(PresentationRes.LoadPageContent);
                            {
                                op0.IsPagination = true;

                                // Page templates load graphics with scale 1 and other
                                // presentations with scale 0.
                                if (Presentation?.IsPageTemplate == true)
                                    op0.GraphicsScale = 1;
                                else
                                    op0.GraphicsScale = 0;

                                op0.Container = mapView.GetGraphicsLayer(true);
                                {
                                    op0.ElementContainer = elementContainer;
                                    op1.Do(op0);

                                    // This return leaves only the lambda; the code after the await
                                    // still runs.
                                    return;
                                }
                            }
                        }
                    }
                });

                // Once the background work finishes, the property changes are raised, the page is
                // optionally pushed to the view, and activation is requested for the new mode.
                OnPropertiesChanged();

                if (setActivePage)
                {
                    SetActivePageToView();
                }

                RequestActivateMapView(value, true, false);
                mapPageItem = null;
                page = null;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Being async void, callers cannot await this method or see its failures. With an
        /// operation manager and an initialized sub view on the active map page, it clones the page
        /// definition. The clone gets the sub view's current CIMMapView and is inserted at the
        /// active page's index; otherwise the method does nothing.
        /// </summary>
        private async void UpdatePageGraphicsMap()
        {
            var op = OperationManager;

            if (op != null && ActivePageItem != null && 
                ActivePageItem.MapView?.IsInitialized == true)
            {                    
                var mapPageItem = this.ActivePage as MapPresentationPage;
                
                var def = mapPageItem?.Definition as CIMMapPresentationPage;
                if (def?.MapView != null)
                {
                    var newMapViewDef = new CIMMapView();
                    // The live sub view state is copied into a new CIMMapView on the calling
                    // thread, before the queued task.
                    ActivePageItem.MapView.QueryDefinition(newMapViewDef);

                    // The insert position, graphics map and presentation are captured before the
                    // queued task, so the insert uses the values current when the method was
                    // called.
                    var insertPos = ActivePageItem.Index;
                    var map = PageGraphicsMap;
                    var pres = Presentation;
                    await QueuedTask.Run(() =>
                    {
                        // A missing project yields -1, and a negative id stops the insert.
                        var id = Project.Current?.GetID() ?? -1;
                        if (id < 0)
                            return;

                        try
                        {
                            // clone it...
                            var newPageDef = 
                                (XmlUtil.DeserializeCIMObject(def.SerializeCartoXObject()) as 
                                CIMMapPresentationPage);

                            // set the map view
                            newPageDef.MapView.MapView = newMapViewDef;

                            // insert as a new page at the active page's index
                            var createOp = PresentationOperationFactory.CreateInsertPagesOperation(id,
                                pres, PresentationRes.PastePages, new CIMPresentationPage[] { newPageDef }, insertPos);

                            // The insert runs through the operation manager captured at the start
                            // of the method.
                            op.Do(createOp);
                        }
                        catch (Exception)
                        { }
                    });
                }
            }
        }

        /// <summary>
        /// Pushes the active page to the presentation viewer. While CanSetPageToView is false the
        /// call only sets IsActivePageStale and returns. Otherwise it clears CanSetPageToView and
        /// IsTransitionComplete and pauses draw-complete notifications; this method does not
        /// restore them. It then sets the page on the viewer from a queued task.
        /// </summary>
        private async Task ZoomToActivePageAsync(bool zoomFullExtent)
        {
            // no project, bail
            if (Project.Current == null)
                return;

            if (IsPresentationViewInitialized && MapView?.PresentationViewer != null)
            {
                if (!CanSetPageToView)
                {
                    IsActivePageStale = true;
                    return;
                }
                IsActivePageStale = false;

                // pause the redraw counter
                CanSetPageToView = false;
                IsTransitionComplete = false;
                {
                    MapView.PresentationViewer.PauseDrawComplete(true);
                }

                // The page view model is captured before the queued task and supplies the page
                // path and navigation checks below.
                var pageVM = ActivePageItem;
                var isInit = IsInitializing;

                IsPageOpened = false;

                // The draw counter restarts at zero for the page about to open.
                MapView.DrawCount = 0;

                ViewController?.OnPageOpening();

                int screenWidth = -1, screenHeight = -1;

                // A full-screen size is taken only when presenting outside preview, falling back
                // to the default presenting screen; otherwise both dimensions stay -1.
                if (IsPresenting == true && !IsPreview)
                {
                    // get the screen for this view
                    var screen = PresentationsModule.GetPresentingScreen();
                    if (screen == null)
                        screen = PresentationUtils.FindDefaultPresentingScreen();

                    screenWidth = screen.DevicePixelWidth;
                    screenHeight = screen.DevicePixelHeight;
                }

                DrawnMediaURI = string.Empty;

                // Setting the time range on graphics is blocked in navigation mode or for non-map
                // pages; for example, a map page in map mode gives false. The active sub view is
                // updated too, but only when it is this page's sub view.
                var blockTimeRange = IsPageNavigationMode || pageVM?.Page?.IsMapPage != true;
                (MapView.PresentationViewer as IMapViewer).BlockSetTimeRangeToGraphics(blockTimeRange);
                var activeSubView = PresentationsModule.Mapping.ActiveMapView as PresentationSubView;
                if (activeSubView?.MapViewer != null && ReferenceEquals(activeSubView, pageVM?.MapView))
                    activeSubView.MapViewer.BlockSetTimeRangeToGraphics(blockTimeRange);

                // set ColorVision Mode
                MapView.ColorVisionDeficiencyMode = Presentation.Definition?.ColorVisionDeficiencyMode
                    ?? ColorVisionDeficiencyType.None;

                var mapView = MapView;

                var oldMapView = MapView;
                // The pause text is shown only for map pages, and the pause overlay is hidden for
                // every page.
                this.ReadoutViewModel.ShowPauseText = this.IsMapPage;
                oldMapView.IsPauseOverlayVisible = false;

                // sync map camera to layout map camera
                if (!IsPresenting)
                {
                    // The default camera is applied only when not presenting, and only to an
                    // unlocked, visible active page.
                    if (DefaultPageCamera.HasValue && ActivePage != null &&
                        ActivePage.IsLocked == false && ActivePage.IsVisible)
                    {
                        mapView.Camera = DefaultPageCamera.Value;
                    }
                }

                await QueuedTask.Run(() =>
                {
                    var pageIndex = -1;

                    // The edit sketch is finished and the element selection cleared before the
                    // page changes.
                    mapView.FinishEditSketch();
                    mapView.ClearElementSelection();

                    var page = this.ActivePage;
                    var pageGraphicsMap = this.PageGraphicsMap;
                    //assign graphics layer based on what the page says it is
                    if (page != null)
                        if (page.ElementContainer != null)
                        {
                            this.PageGraphicsMap.TargetGraphicsLayer = page.ElementContainer;
                        }

                    bool animateBlank = false;
                    if (page?.ElementContainer != null)
                    {
                        pageGraphicsMap.TargetGraphicsLayer = page.ElementContainer;
                        // A page whose template is not Blank is populated once: its template is
                        // set to Blank first so later calls skip it, PopulateBlankPage fills it
                        // from the previous template, and its elements are selected after
                        // SetActivePage.
                        var currBlank = page.BlankTemplate;
                        if (currBlank != BlankPageTemplateType.Blank)
                        {
                            page.BlankTemplate = BlankPageTemplateType.Blank;
                            this.PopulateBlankPage(page, currBlank);
                            animateBlank = currBlank != BlankPageTemplateType.Blank;
                        }
                    }

                    ActivePresentationPageParams info = new ActivePresentationPageParams();
                    // PageIndex is always -1 here; PagePath carries the page's URI.
                    info.PageIndex = pageIndex;
                    info.PagePath = pageVM?.Page?.URI;
                    info.ZoomFullExtent = zoomFullExtent;
                    // The sub view is activated in map mode, or when presenting outside preview;
                    // for example, navigation mode while presenting with IsPreview false still
                    // gives true.
                    info.ActivateSubView = !IsPageNavigationMode || (IsPresenting && !IsPreview);

                    info.FullScreen = IsPresenting;
                    info.FullScreenWidth = screenWidth;
                    info.FullScreenHeight = screenHeight;

                    try
                    {
                        mapView.PresentationViewer.SetActivePage(in info);

                        // Page navigation is allowed only when not presenting, for an unlocked,
                        // visible page whose sub view was not activated.
                        CanNavigatePage = !IsPresenting && pageVM?.Page != null && pageVM.Page.IsLocked == false &&
                            pageVM.Page.IsVisible == true && info.ActivateSubView == false;

                        if (animateBlank)
                        {
                            GraphicsLayerExtensions.SelectElements(page.ElementContainer, page.ElementContainer.GetElements().OfType<Element>());
                        }
                    }
                    catch (Exception)
                    {
                        return;//Do not open a bad page (presentationviewer object is invalid)
                    }

                    // Video pages do not replace the displayed page item.
                    if (!(ActivePageItem is VideoPageViewModel))
                        DisplayedPageItem = ActivePageItem;
                });

                // These notifications are raised after the queued task completes, even when the
                // lambda returned early because SetActivePage threw.
                NotifyPropertyChanged(nameof(ActiveMapName));
                NotifyPropertyChanged(nameof(CanPause));
                NotifyPropertyChanged(nameof(CanPlay));
                NotifyPropertyChanged(nameof(CanTogglePlayPause));
                NotifyPropertyChanged(nameof(CanScrubMedia));
            }
        }

        #endregion ILayoutView and ILayoutViewInternal implementations       
    }
}
