using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using InputKeyboardManager = System.Windows.Input.Keyboard;

namespace ArcGIS.Desktop.Internal.Presentations
{
    // The PresentationViewModel is the host of the actual PresentationView and is responsible for
    // controlling all the aspects of switching from one page (LayoutView) to another.
    internal partial class PresentationViewModel : ViewerPaneViewModel, ILayoutViewInternal, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate
    {
        /// <summary>
        /// Method to pick the custom Guide color from the settings
        /// </summary>
        private async Task LoadGuideColor()
        {
            var guideColorXml = Layouts.Properties.Settings.Default.GuideColorXml;

            CIMColor cimColor = null;
            await QueuedTask.Run(() =>
            {
                // XML deserialization and color conversion run on the queued task thread;
                // GuideColor is assigned after the await returns.
                if (!string.IsNullOrEmpty(guideColorXml))
                    cimColor = XmlUtil.DeserializeCIMObject(guideColorXml) as ArcGIS.Core.CIM.CIMColor;

                if (cimColor != null)
                    cimColor = ColorHelper.ConvertToRGB(cimColor, ColorMgmtArgsInterop);
            });

            // With no setting saved, or a value that does not deserialize or convert to RGB, this
            // fixed light blue at 100 alpha is used.
            GuideColor = cimColor as CIMRGBColor ?? new CIMRGBColor() { R = 128, G = 188, B = 224, Alpha = 100 };
        }

        /// <summary>
        /// Update the active map or layout view to match the currently selected presentation page.
        /// </summary>
        private void SetActivePageToView()
        {
            Util.NonAwaitCall(SetActivePageToViewAsync());
        }

        /// <summary>
        /// Monitor for the possible change in the state of data sources. Called when the application gets focus.
        /// </summary>
        private void CheckVideoSource(object sender, EventArgs e)
        {
            // Data sources are only checked after the pane and its contents control have been set
            // up.
            if (Presentation == null || !IsInitialized || TOCControlViewModel == null)
                return;

            Presentation.CheckBrokenDataSources();
        }

        #region Method: GetMapItemsToPreload()

        /// <summary>
        /// Gets list of MapView instances to preload.
        /// </summary>
        private List<(string, PresentationPageViewModel)> GetMapItemsToPreload()
        {
            var result = new List<(string, PresentationPageViewModel)>();
            var pagesToLoad = PageItems.Where(item => item.Page?.IsMapPage ?? false).Select(item => item as MapPageViewModel);
            if (!pagesToLoad.Any())
                return result;

            var maps = Project.Current?.GetMaps();
            if(maps == null || !maps.Any())
                return result;

            // Maps with the same path are reduced to the first one, so the dictionary build never
            // throws on a duplicate key.
            var mapItems = maps.GroupBy(item => item.Path).Select(group => group.First()).ToDictionary(item => item.Path);
            if (!mapItems.Any())
                return result;

            var viewKeys = new HashSet<string>();
            foreach (var item in pagesToLoad)
            {
                var mapUri = item.MapURI;
                var viewMode = (item.Page as MapPresentationPage)?.CIMMapView;
                if (viewMode == null) continue;

                // The key joins the map URI with the viewing mode, so one map shown in two viewing
                // modes needs two sub views.
                var key = PresentationUtils.CreateMapViewKey(mapUri, viewMode.ViewingMode);
                // A page whose map is not in the project is skipped, and each key is queued once
                // even when several pages share it.
                if (mapItems.ContainsKey(mapUri) && !viewKeys.Contains(key))
                {
                    viewKeys.Add(key);
                    // A negative result means no sub view exists yet for this key, so only maps
                    // that are not yet loaded are returned.
                    if (MapView.PresentationViewer.GetSubMapView(key) < 0)
                        result.Add((mapItems[mapUri].Name, item as PresentationPageViewModel));
                }
            }

            return result;
        }
        #endregion

        #region Method: SafeZoomPageExtented(...)

        /// <summary>
        /// Zooms Presentation Viewers map page extent to current page extent, ignoring exceptions thrown.
        /// </summary>
        private void SafeZoomPageExtent(WKSEnvelope pageExtent)
        {
            try{
                MapView.PresentationViewer.ZoomToPageExtent(pageExtent);
            }
            catch(Exception)
            {
                // ignore exception
            }

        }
        #endregion

        #region Method: SetIcon()
        /// <summary>Set pane's icons.</summary>
        internal void SetIcon()
        {
            Utilities.NonAwaitScheduleUIThread(() =>
            {
                try
                {
                    // compose the pane icon - add paused when drawing is paused
                    ImageSource icon = Application.Current.Resources["PresentationView16"] as ImageSource;

                    // The plain icon is used only when viewing is unsynced and drawing is not
                    // paused; every other case draws the icon into a composed image.
                    if (!ViewingSynced && !ReadoutViewModel.IsDrawingPaused)
                    {
                        // Set directly normal icon
                        SmallImage = icon;
                    }
                    else
                    {
                        RenderTargetBitmap bitmapSource = new RenderTargetBitmap(16, 16, 96, 96, PixelFormats.Pbgra32);
                        DrawingVisual drawingVisual = new DrawingVisual();
                        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                        {
                            drawingContext.DrawImage(icon, new Rect(0, 0, 16, 16));

                            if (ReadoutViewModel.IsDrawingPaused)
                            {
                                // Draw sliderpause over icon

                                SolidColorBrush brush = Application.Current.FindResource("Esri_White_Brush") as SolidColorBrush;                                

                                object res = Application.Current.Resources["SliderPause12"];

                                ImageSource img = res as ImageSource;

                                // paint white background under the pause icon
                                if (img is BitmapImage)
                                {
                                    // only for bitmap images we need to adjust the rectangle size over which we draw
                                    drawingContext.DrawRectangle(brush, null, new Rect(5, 0, 11, 11));
                                    drawingContext.DrawImage(res as ImageSource, new Rect(5, 0, 12, 12));
                                }
                                else
                                {
                                    drawingContext.DrawRectangle(brush, null, new Rect(5, 0, 12, 12));
                                    drawingContext.DrawImage(res as ImageSource, new Rect(6, 1, 10, 10));
                                }


                            }
                        }
                        var drawImg = new DrawingImage(drawingVisual.Drawing);

                        // Create a different image
                        base.SmallImage = drawImg;
                    }                    
                }
                catch
                {
                }
            });
        }
        #endregion

        #region Method: CreatePane(...)

        /// <summary>
        /// Create PresentationViewModel for the specified controlling URI.
        /// </summary>
        /// <param name="uri">The path to the URI.</param>
        /// <param name="name">Name of the presentation document CIM object.</param>
        /// <returns>The PresentationViewModel.</returns>
        public static PresentationViewModel CreatePane(string uri, string name)
        {
            // Null is returned only when both the URI and the name are empty; if one is given the
            // pane can still be created.
            if (string.IsNullOrEmpty(uri) && string.IsNullOrEmpty(name))
                return null;

            // An existing pane for the same URI is reused, so each presentation has at most one
            // pane in this list.
            lock (CurrentViewPanesLock)
            {
                var viewPane = CurrentPresentationViewPanes.Where(item => item.PresentationURI == uri);
                if (viewPane.Any())
                    return viewPane.First();
            }

            var viewParameters = new CIMGenericView();

            // View type to define this as presentation view
            viewParameters.ViewType = "esri_presentations_viewPane";

            // View type defines that this is a view referring to a specific piece of project item
            viewParameters.ViewableObjectPath = uri;

            // Set view properties
            viewParameters.ViewProperties = new Dictionary<string, object>();
            viewParameters.ViewProperties[ViewPropertyKeys.Path.ToString()] = uri;
            viewParameters.ViewProperties[ViewPropertyKeys.Name.ToString()] = name;
            // A new pane always opens at the first page.
            viewParameters.ViewProperties[ViewPropertyKeys.SelectedPageIndex.ToString()] = 0;

            var result = FrameworkApplication.Panes.Create(viewParameters.ViewType, new object[] { viewParameters }) as PresentationViewModel;
            return result;
        }
        #endregion

        #region Method: GetCurrentPresentationViewPanes(...)

        /// <summary>
        /// Get a list of all presentation panes existing in the current framework.
        /// </summary>
        public static List<PresentationViewModel> GetCurrentPresentationViewPanes()
        {
            lock (CurrentViewPanesLock)
            {
                // A copy is returned so callers can enumerate it without holding the lock.
                return CurrentPresentationViewPanes.ToList();
            }
        }
        #endregion

        #region Method: InitializeFromViewState()
        /// <summary>
        /// Create the presentation view and subscribe to events.
        /// </summary>
        public override Task InitializeFromViewState()
        {
            // Without an open project nothing is created and no events are subscribed.
            var projectID = Project.Current?.GetID() ?? -1;
            if (projectID < 0)
                return Task.CompletedTask;

            var cimMapView = _cimMapView;
            // The view is created from the page graphics map; only test mode passes that map
            // object itself.
            cimMapView.ViewableObjectPath = Presentation.PageGraphicsMap.URI;

            // Create presentation view for hosting the active page graphics.
            if (FrameworkApplication.TestMode)
                _view = PresentationsModule.Mapping.CreatePresentationView(projectID, Presentation.PageGraphicsMap, cimMapView) as PresentationViewInternal;
            else
                _view = PresentationsModule.Mapping.CreatePresentationView(projectID, null, cimMapView) as PresentationViewInternal;
            PresentationsModule.Mapping.SetViewerPane(_view, this);

            // Subscribe to selection changes in the current view.
            InternalElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);

            // Subscribe to active pane changes
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);

            // Subscribe to tool changes in the current view
            ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);

            // Subscribe to presentation viewer drawing events.
            _view.InitialDraw += View_InitialDraw;
            _view.ViewerDrawingCompleted += View_DrawingCompleted;

            // Subscribe to element events.
           ElementEvent.Subscribe(OnElementEvent);

            // Subscribe to color vision deficiency mode changes
            ColorVisionDeficiencyModeChangedEvent.Subscribe(OnColorVisionModeChanged, false);

            // Subscribe to readout view model property changes.
            ReadoutViewModel.PropertyChanged += ReadoutViewModel_PropertyChanged;

            // Subscribe to layout setting changes
            Layouts.Properties.Settings.Default.PropertyChanged += LayoutSettingChanged;

            // Monitor for focus changes
            Application.Current.Activated += CheckVideoSource;

            return Task.CompletedTask;
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Select all elements on the active page.
        /// </summary>
        public async Task SelectAllElements()
        {
            if (!HasElements)
                return;

            await CancelPreview();

            if (InlineEditElement != null)
            {
                // While text is being edited inline, select-all selects all the text instead of
                // elements.
                MapView.SetEditSketchTextSelection(0, int.MaxValue);
            }
            // If not in page navigation mode, switch to pageNavigationTool
            else if (!IsPageNavigationMode)
            {
                // When not in navigation mode this call only switches modes; the elements are
                // selected on a later call.
                await InternalSetPageNavigationMode(true, true, false, true, true);
                FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
            }
            else
            {
                // Already in page navigation mode, select elements here
                if (ActivePage?.ElementContainer != null)
                {
                    await QueuedTask.Run(() => ActivePage.ElementContainer.SelectElements(ActivePage.ElementContainer.GetElements().OfType<Element>()));
                }

                // The tool is set again only when it differs, which avoids a tool change event.
                if (FrameworkApplication.CurrentTool != "esri_presentations_pageNavigaionTool")
                    FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool";
            }
        }

        /// <summary>
        /// Clear all selected elements in the active pane.
        /// </summary>
        public void ClearSelection()
        {
            // Nothing is done outside page navigation mode or when nothing is selected.
            if (!(IsPageNavigationMode && HasSelectedElements))
                return;

            if (InlineEditElement != null)
            {
                MapView.SetEditSketchTextSelection(0, 0);
            }                
            else
            {
                MapView.ClearElementSelection();
            }           
        }

        /// <summary>
        /// Centers the page extent of active PresentationPage.
        /// </summary>
        public async void ZoomToFullPageExtentAsync()
        {
            if (ViewerID < 0 || Presentation == null)
                return;

            if (!IsPageNavigationMode)
                return;

            await CancelPreview();

            await QueuedTask.Run(() => ZoomToFullPageExtent());
        }

        /// <summary>
        /// Centers the page extent of active PresentationPage.
        /// </summary>
        public bool ZoomToFullPageExtent()
        {
            if (MapView.PresentationViewer == null)
                return false;
                
            if (ViewerID < 0 || Presentation == null)
                return false;

            if (!IsPageNavigationMode || IsPresenting)
                return false;

            // An empty envelope is passed to mean the full page extent.
            SafeZoomPageExtent(new WKSEnvelope());

            return true;
        }

        /// <summary>
        /// Zooms active PresentationPage to the given extent.
        /// </summary>
        public bool ZoomToPageExtent(WKSEnvelope extent)
        {
            if (MapView.PresentationViewer == null)
                return false;

            if (ViewerID < 0 || Presentation == null)
                return false;

            if (!IsPageNavigationMode || IsPresenting)
                return false;

            SafeZoomPageExtent(extent);

            return true;
        }

        /// <summary>
        /// Zooms to the envelope or extent of the geometry.
        /// </summary>
        public bool ZoomToPageExtent(ArcGIS.Core.Geometry.Geometry geometry)
        {
            if (MapView.PresentationViewer == null)
                return false;

            if (geometry == null)
                return false;

            if (ViewerID < 0 || Presentation == null)
                return false;

            if (!IsPageNavigationMode || IsPresenting)
                return false;

            // An envelope is used as it is; other geometries use their extent.
            var geomEnv = (geometry as Envelope) ?? geometry.Extent;
            if (geomEnv == null)
                return false;

            var env = new WKSEnvelope()
            {
                XMin = geomEnv.XMin,
                YMin = geomEnv.YMin,
                XMax = geomEnv.XMax,
                YMax = geomEnv.YMax
            };

            SafeZoomPageExtent(env);

            return true;
        }

        /// <summary>
        /// Ensures all pages are preloaded, showing a progress dialog.
        /// </summary>
        public async Task PreloadAllPages()
        {
            if (!PageItems.Any())
                return;

            var pageItems = PageItems.ToList();
            var progDlg = new ProgressorWindowVM();
            var titleFmt = PresentationRes.PreloadFmt;
            progDlg.Title = PresentationRes.RefreshAllThumbnails;

            bool isFinished = false;
            var selectedPageIndex = _selectedPageIndex;
            _isUpdatingAllThumbnails = true;

            await CancelPreview();
            await QueuedTask.Run(() =>
            {
                //Lock the map containers for updates
                PresentationPageViewModel.SetLockContainers(updateLockState: true, setNewLockState: true, assignLockState: false);

                // A new page manager replaces the previous one, so page items and maps are
                // re-added from scratch in the current page order.
                Viewer.PresentationPageManager = new PresentationPageManager();
                Viewer.PresentationPageManager.Initialize();

                foreach (var pageItem in pageItems)
                {
                    var page = pageItem.Page;

                    //Update page resolution with Shift
                    if ((InputKeyboardManager.IsKeyDown(Key.LeftShift) == true) || (InputKeyboardManager.IsKeyDown(Key.RightShift) == true))
                        pageItem.ResetPageResolution();

                    Viewer.PresentationPageManager.AddPageItem(page);

                    if (pageItem is MapPageViewModel mapPageItem)
                        Viewer.PresentationPageManager.AddMap(page, mapPageItem.GetZoomMapPage() ?? page);
                }
                // Stepping to the last page first and clearing ViewingSynced makes the following
                // view update treat the page as changed, so the viewer refreshes before returning
                // to the page that was selected when the refresh began.
                Viewer.CurrentPage = pageItems.Count - 1;
                ViewingSynced = false;

                // when done ensure we go back to first page
                SetActivePageToViewAsync().Wait();
                Viewer.CurrentPage = selectedPageIndex;
                _isUpdatingAllThumbnails = false;
                return true;
            });

            // The refresh runs in the background while the dialog below blocks; completion closes
            // the dialog through its dispatcher because the work is not on the UI thread.
            Task.Run(async () =>
            {
                var i = 0;
                foreach (var pageItem in pageItems)
                {
                    var page = pageItem.Page;
                    if (page is MapPresentationPage mapPage)
                    {
                        var mapName = mapPage.MapName;
                        Trace.WriteLine("Updateing map" + mapName);
                    }

                    //Get page item's zoom extent
                    WKSEnvelope extent = Viewer.PresentationPageManager.GetPageItemExtent(page);
                    // The index i follows the order of pageItems, matching the order pages were
                    // added to the page manager above.
                    var isDifferent = MapView.PresentationViewer.UpdatePageMap(extent, i);

                    // The stored zoom extent is updated only when the viewer reports that the page
                    // map changed.
                    if (isDifferent && pageItem is PresentationPageViewModel)
                        await PresentationPageViewModel.UpdateZoomExtentAsync(pageItem, extent);

                    i++;
                }


                progDlg.Dispatcher.BeginInvoke(new Action(() =>
                {
                    isFinished = true;
                    if (progDlg.WindowDisplayed)
                        progDlg.Dispose();
                }), DispatcherPriority.ApplicationIdle);
            });

            // If the background work already set isFinished before this check, the dialog is never
            // shown; otherwise the flag is set here and ShowDialog blocks until the background
            // work disposes the dialog.
            if (!isFinished)
            {
                isFinished = true;
                progDlg.ShowDialog();
            }
        }
        #endregion

        #region Tool Activation
        /// <summary>
        /// Make a tool switch to the specified tool, marking the switch internal.
        /// The current tool is reset first before the specified tool is activated.
        /// </summary>
        /// <param name="toolID">The ID of the tool to activate.</param>
        public async Task ActivateTool(string toolID)
        {
            // The flag marks both tool changes as internal; clearing the tool first makes
            // activation happen even when toolID is already current.
            IsInternalToolChange = true;
            await ArcGIS.Desktop.Framework.FrameworkApplication.SetCurrentToolAsync("");
            await ArcGIS.Desktop.Framework.FrameworkApplication.SetCurrentToolAsync(toolID);
            IsInternalToolChange = false;
        }
        #endregion

        #region Other members
        /// <summary>
        /// Get the currently active view: the sub view of the active map page when it is the
        /// active map view, otherwise the view of this pane.
        /// </summary>
        /// <returns>The active View</returns>
        public override View GetActiveView()
        {
            View result = null;

            var panSel = ActivePageItem?.Page as MapPresentationPage;
            // The page's sub map view counts as active only when the mapping module also reports
            // it as the active map view.
            if (IsMapPage && panSel?.MapView != null && panSel.MapView == PresentationsModule.Mapping.ActiveMapView)
                result = panSel.MapView;


            // Otherwise the active view is the presentation pane's view
            if (result == null)
                result = base.View;

            return result;
        }

        /// <summary>
        /// Get the presentation view and the map view of the active page, if any.
        /// </summary>
        /// <param name="type">Type of the view wanted</param>
        public override View[] GetViews(Type type = null)
        {
            List<View> views = new List<View>();
            views.Add(MapView);

            if (ActivePageItem?.MapView != null)
                views.Add(ActivePageItem.MapView);
            return views.ToArray();
        }

        /// <summary>
        /// Toggle between page navigation and map explore/layout view modes.
        /// </summary>
        public async Task SetPageNavigationMode(bool value)
        {
            await CancelPreview();

            await InternalSetPageNavigationMode(value, true, true, false, true);

            var isExploreTool = PresentationUtils.IsMapExploreTool;
            // The tool is switched only when it does not match the new mode: the navigation tool
            // for navigation, the explore tool otherwise.
            if (value & isExploreTool)
                await ActivateTool("esri_presentations_pageNavigaionTool");
            else if (!value && !isExploreTool)
                await ActivateTool("esri_presentations_exploreTool");
        }

        /// <summary>
        /// Present the presentation content.
        /// </summary>
        public void Present()
        {
            Util.NonAwaitCall(async () =>
            {
                if (IsPreview)
                    await CancelPreview();
                await StartPresenting(false);
            });
        }

        /// <summary>
        /// Exit the preview mode.
        /// </summary>
        public Task CancelPreview(bool stopPresenting = true)
        {
            if (IsPreview)
            {
                IsPreview = false;
                IsFullScreen = false;

                // Presenting is stopped only when asked; fullscreen and preview end either way.
                if (stopPresenting && IsPresenting)
                    return StopPresenting();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Instantly present the page with the specified index.
        /// </summary>
        public Task PresentPage(int pageIndex)
        {
            // An index outside the page list does nothing.
            if (pageIndex < 0 || pageIndex > PageItems.Count - 1)
                return Task.CompletedTask;

            return PresentPageInternal(pageIndex);
        }

        /// <summary>
        /// Ensures all maps are preloaded into their subViews, showing a progress dialog.
        /// </summary>
        public void PreloadAllMaps()
        {
            var pagesToLoad = GetMapItemsToPreload();
            if (pagesToLoad == null || !pagesToLoad.Any())
                return;

            var progDlg = new ProgressorWindowVM();
            string titleFmt = PresentationRes.PreloadFmt;
            progDlg.Title = string.Format(titleFmt, pagesToLoad.First().Item1);

            bool isFinished = false;
            // Each queued map is loaded into its sub view in turn; the dialog title names only the
            // first map.
            Task.Run(async () =>
            {
                foreach (var item in pagesToLoad)
                {
                    // Clearing ViewingSynced forces the map page to be redrawn even when it looks
                    // current.
                    if (item.Item2 is MapPageViewModel mapPageItem) mapPageItem.ViewingSynced = false;

                    var layers = new List<Layer>();
                    await UpdateMapViewAsync(MapView, (item.Item2 as PresentationPageViewModel).Page, layers, null, true);

                    // Any open dialog is closed after the first map finishes, so later maps may
                    // keep loading without the dialog.
                    if (progDlg.WindowDisplayed)
                        progDlg.Dispatcher.Invoke(new Action(() => progDlg.Dispose()));
                }

                progDlg.Dispatcher.BeginInvoke(new Action(() =>
                {
                    isFinished = true;
                    if (progDlg.WindowDisplayed)
                        progDlg.Dispose();
                }), DispatcherPriority.ApplicationIdle);
            });

            // The same isFinished check as in PreloadAllPages: the dialog only opens when loading
            // has not already finished.
            if (!isFinished)
            {
                isFinished = true;
                progDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Checks whether there's map items requiring preloading operation.
        /// </summary>
        public bool CanPreloadMaps()
        {
            var mapItemsToLoad = GetMapItemsToPreload();
            return mapItemsToLoad != null && mapItemsToLoad.Any();
        }
        #endregion

        #region Disposition

        /// <summary>
        /// Work out the transition type presentation would use for the referenced page.
        /// Fly transition is only supported if the previous page is a map page
        /// showing the same map.
        /// </summary>
        /// <param name="pageViewModel">The page view model.</param>
        public PresentationTransitionType EffectiveTransitionTypeOfPage(PresentationPageViewModel pageViewModel)
        {
            // A null page falls back to FromPrevious, the same result as an index of -1 from
            // IndexOf.
            if (pageViewModel == null)
                return PresentationTransitionType.FromPrevious;

            return EffectiveTransitionTypeOfPage(PageItems.IndexOf(pageViewModel));
        }

        /// <summary>
        /// Check whether the referenced page supports the Fly transition.
        /// Fly transition is only supported if the previous page is a map page
        /// showing the same map.
        /// </summary>
        /// <param name="pageViewModel">The page view model.</param>
        public bool SupportsFlyTransition(PresentationPageViewModel pageViewModel)
        {
            if (pageViewModel == null)
                return false;

            return SupportsFlyTransition(PageItems.IndexOf(pageViewModel));
        }

        /// <summary>
        /// Does the page with the given index support the Fly transition?
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <returns> true if the page supports the Fly transition</returns>
        public bool SupportsFlyTransition(int pageIndex)
        {
            // Must have valid indexing
            if (pageIndex < 0 || pageIndex >= PageItems.Count)
                return false;

            var pageItem = PageItems[pageIndex];

            // Page must be map page and not first page
            if (pageIndex < 1 || !pageItem.Page.IsMapPage)
                return false;

            // Previous page must also be a map page
            var previousPage = PageItems[pageIndex - 1];
            if (previousPage.Page.IsMapPage == false)
                return false;

            var previousMapPageItem = previousPage.Page as MapPresentationPage;
            var mapViewModel = pageItem.Page as MapPresentationPage;
            // Fly is supported only when both pages show the same map, compared by MapKey.
            return (previousMapPageItem.MapKey == mapViewModel.MapKey);
        }

        /// <summary>
        /// Work out the transition type presentation would use for the referenced page.
        /// Fly transition is only supported if the previous page is a map page
        /// showing the same map.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        public PresentationTransitionType EffectiveTransitionTypeOfPage(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= PageItems.Count)
                return PresentationTransitionType.FromPrevious;

            var pageItem = PageItems[pageIndex];
            var ttype = pageItem.TransitionType;
            // A stored Fly that is not supported falls back to FromPrevious.
            if (ttype == PresentationTransitionType.Fly && !SupportsFlyTransition(pageIndex))
                return PresentationTransitionType.FromPrevious;

            return ttype;
        }

        public override Task ShowTimeSlider(bool reinitialize = false)
        {
            return InitTimeSlider(reinitialize);
        }

        public override Task ShowRangeSlider(bool reinitialize = false)
        {
            return InitRangeSlider(reinitialize);
        }

        public override Task ShowFloorFilter(bool reinitialize = true)
        {
            // The floor filter is always reinitialized, whatever value the caller passes.
            return InitFloorFilter(true);
        }

        public override Task ShowMapCredits()
        {
            return Task.CompletedTask;
        }

        public override void ShowNavigationControl(bool useDefault = false)
        {
            // Not used for presentation view
        }

        public override void ShowCameraPropertiesControl()
        {
            // Not used for presentation view
        }

        protected override void OnLayerRangeDefinitionChanged(LayerRangeDefinitionChangedEventArgs args)
        {
            // Update range if the map in event args matches the current active map.
            var map = args.MapMember?.Map;
            var mapPage = ActivePage as MapPresentationPage;
            // Events for maps other than the active page's map, or when that page has no sub view,
            // are ignored.
            if (string.IsNullOrEmpty(map?.URI) || mapPage?.MapView == null || map.URI != mapPage.MapURI)
                return;

            var subMapView = mapPage.MapView;
            Utilities.NonAwaitScheduleUIThread(async () =>
            {
                await UpdateRanges(map.URI, true);
                UpdateRangeOverlayControl(!IsPageNavigationMode);
                // The view's time range is set again after the ranges update.
                subMapView.SetTimeRangeToView(mapPage.CIMMapView);
            }, DispatcherPriority.Normal);
        }

        protected override void OnLayerTimeDefinitionChanged(LayerTimeDefinitionChangedEventArgs args)
        {
            // Update time slider if the map in event args matches the current active map.
            var map = args.MapMember?.Map;
            var mapPage = ActivePage as MapPresentationPage;
            if (string.IsNullOrEmpty(map?.URI) || mapPage?.MapView == null || map.URI != mapPage.MapURI)
                return;

            var subMapView = mapPage.MapView;
            Utilities.NonAwaitScheduleUIThread(async () =>
            {
                await ShowTimeSlider(false);
                subMapView.SetTimeRangeToView(mapPage.CIMMapView);
            }, DispatcherPriority.Normal);
        }
        #endregion
    }
}
