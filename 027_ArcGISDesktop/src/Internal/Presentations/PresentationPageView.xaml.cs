/*
 * Shows one presentation page as a WPF control, with a live background map or a media image, GIF
 * or video inside the page margins. LoadPage stores the page view model and host, sizes the grids,
 * disposes a map control left from an earlier map page, and starts the asynchronous DoLoadPage.
 * Loading ends when IsLoading is set false: that setter notifies the host, publishes a page-loaded
 * event and signals WaitOnLoadingEvent. For map pages the control's events follow in order:
 * content loaded, viewer initialized, initial draw, then drawing completed, which captures the
 * view into a background bitmap through UpdateBackgroundMap. OnTimeElapsed takes an elapsed time,
 * moves media to match it and sets CanAdvance.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ServiceContracts;

using ArcGIS.Desktop.Editing;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;
using ArcGIS.Desktop.Presentations.Events;
namespace ArcGIS.Desktop.Internal.Presentations
{
    internal partial class PresentationPageView : UserControl, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Backing field for IsLoading. Several paths set it to true directly and then assign
        /// IsLoading = false, so the setter sees a change and runs its host notification and loaded
        /// event.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Looked up once in BackgroundMapView_Initialized and reused for later viewer lookups.
        /// </summary>
        private IViewerService _viewerService = null;
        /// <summary>
        /// Filled on a QueuedTask after the map view initializes. It stays null for a short time
        /// after loading, and time-range updates are skipped until it is set.
        /// </summary>
        private IMapViewer _viewer = null;
        #endregion Fields

        #region Properties
        private bool IsMouseUpOnMapView { get; set; } = true;
        /// <summary>
        /// Reset at the start of each full load in LoadPage and set whenever IsLoading is assigned
        /// false. As a manual-reset event it stays signaled, so every waiter is released until the
        /// next load resets it.
        /// </summary>
        public ManualResetEvent WaitOnLoadingEvent { get; set; } = new ManualResetEvent(false);
        /// <summary>
        /// -1 means no size is stored. LoadPage copies these into the view model only when the
        /// width is positive and the view model has no image source.
        /// </summary>
        public int BackgroundImageWidth { get; private set; } = -1;
        public int BackgroundImageHeight { get; private set; } = -1;
        #endregion Properties

        /// <summary>
        /// The constructor only hooks events; page content arrives later through LoadPage.
        /// </summary>
        public PresentationPageView()
        {
            InitializeComponent();
            IsVisibleChanged += PresentationPageView_IsVisibleChanged;
            SizeChanged += PresentationPageView_SizeChanged;
            Loaded += PresentationPageView_Loaded;
        }

        #region Properties
        /// <summary>
        /// Guards the one-time setup in BackgroundMapControl_ViewContentLoaded. It is cleared when
        /// a non-map page disposes the map control, so the next control gets its own registration
        /// and handlers.
        /// </summary>
        private bool IsBackgroundViewInitialized { get; set; }

        /// <summary>
        /// Null unless the page definition is a video page with a source.
        /// </summary>
        private string VideoURI =>
            (CIMPage as CIMVideoPresentationPage)?.VideoSource?.URI;

        /// <summary>
        /// Path of the map view saved in a map page definition. DoLoadPage compares it with the
        /// current map's URI so it can reuse that map.
        /// </summary>
        private string MapURI =>
            (CIMPage as CIMMapPresentationPage)?.MapView?.MapView?.ViewableObjectPath;
        private PresentationInfoWindowVM InfoViewModel { get; set; }
        private InfoWindowControlBase InfoControl { get; set; }

        private WindowControl IdentifyWindow { get; set; }

        private GIFPlayer GIFPlayer { get; set; }

        /// <summary>
        /// Counts capture retries in UpdateBackgroundMap. At most three redraws happen; after that
        /// the capture is kept and the count goes back to zero.
        /// </summary>
        private int RedrawAttempts { get; set; }

        private bool IsVirtualMouseDownOnMapView { get; set; }

        public MapControl MapControl { get; private set; }

        public MapViewInternal MapView => MapControl?.GetMapView();

        /// <summary>
        /// PageVM is the page this view is showing or loading now. LoadedPageVM is the one whose
        /// load last ran through DoLoadPage, and comparing their page keys tells DoLoadPage whether
        /// the page changed.
        /// </summary>
        public PresentationPageViewModel PageVM { get; private set; } = null;
        public PresentationPageViewModel LoadedPageVM { get; private set; } = null;

        public PresentationView Host { get; set; }

        public bool IsLoading
        {
            get => _isLoading;

            set
            {
                // The change is measured before the value is stored. Host notification and the
                // loaded event fire only on a real transition, while property-change notifications
                // fire on every assignment.
                var isDifferentValue = _isLoading != value;
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
                NotifyPropertyChanged(nameof(ActiveMapName));
                if (isDifferentValue && Host != null)
                {
                    // While the host is not presenting, any loading transition marks the page's
                    // background as loaded.
                    if (!Host.IsPresenting)
                    {
                        PageVM.IsBackgroundLoaded = true;
                    }

                    // Runs on both transitions, to loading and to loaded.
                    Host.OnPageViewLoadingStatusChanged(this);

                    // publish to FLC
                    if (!_isLoading && PageVM != null)
                    {
                        // Only the transition to not loading publishes the event. It carries the
                        // presentation URI, the page URI, the page and the host's view model.
                        PresentationEvent.Publish(new PresentationPageLoadedEventArgs()
                        {
                            URI = Host?.VM?.Presentation?.URI,
                            PageURI = PageVM?.Page?.URI,
                            Page = PageVM?.Page,
                            VM = Host?.VM,
                        });
                    }
                }
                // Runs even when the value is unchanged, so a repeated false still releases
                // waiters of WaitOnLoadingEvent.
                if (!value)
                {
                    WaitOnLoadingEvent.Set();
                }
            }
        }

        /// <summary>
        /// Created on the first video page and reused after that. VideoDrawing draws the player's
        /// frames into the DrawingBrush that ResizePage sets on BackgroundVideo.
        /// </summary>
        public MediaPlayer MediaPlayer { get; private set; }
        public VideoDrawing VideoDrawing { get; private set; }
        public PresentationPage Page => PageVM?.Page;
        public CIMPresentationPage CIMPage => Page?.Definition;
        public bool IsImagePage => Page?.IsImagePage ?? false;
        /// <summary>
        /// Also true for GIF pages, because IsGIF is a flag on the same video view model.
        /// </summary>
        public bool IsVideoPage => PageVM is VideoPageViewModel;
        public bool IsGIF => ((PageVM as VideoPageViewModel)?.IsGIF ?? false);
        public bool IsMediaPage => PageVM is MediaPageViewModel;
        public bool IsMapPage => Page?.IsMapPage ?? false;
        public bool IsBlankPage => Page?.IsBlankPage ?? false;
        public WindowControlContainer OverlayWindowGrid { get; set; }
        /// <summary>
        /// False while a map or media background is being built. The media branch of DoLoadPage
        /// sets it true, and so does the map's first draw.
        /// </summary>
        public bool IsContentLoaded { get; private set; } = false;
        public CIMRGBColor BackgroundColor { get; private set; } = null;

        /// <summary>
        /// Set when OnTimeElapsed starts playback. It is cleared when media ends, when a GIF wraps
        /// back to its first frame and stops, or when LoadPage runs.
        /// </summary>
        public bool IsVideoStarted { get; private set; } = false;
        /// <summary>
        /// Set by Pause and cleared by Play or LoadPage. While it is true, OnTimeElapsed keeps
        /// CanAdvance false.
        /// </summary>
        public bool IsTimerPaused { get; private set; } = false;

        /// <summary>
        /// CurrentViewSize is the whole page area last passed to ResizePage. BackgroundSize is that
        /// area minus the page margins, and it is used to fit map cameras and to size captures.
        /// </summary>
        public PageViewSize CurrentViewSize { get; set; } = null;
        public PageViewSize BackgroundSize { get; set; } = null;
        #endregion Properties

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events

        #region Methods

        #region Map
        /// <summary>
        /// Raised again whenever IsLoading is assigned or map content loads, because the name
        /// depends on MapView.
        /// </summary>
        public string ActiveMapName => MapView?.Map?.Name;
        private void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Uses reflection to find the non-public instance method CreateVMOnly on the application's
        /// pane collection. It calls that method with the map pane id, an empty string and the CIM
        /// map view. The result is null when the CIM view is null or the method is not found.
        /// </summary>
        private static ViewerPaneViewModel CreateMapPane(ArcGIS.Core.CIM.CIMMapView cimMapView)
        {
            if (cimMapView == null)
                return null;

            var paneCollection = FrameworkApplication.Panes;
            var method = typeof(PaneCollection).GetMethod("CreateVMOnly",
                 System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (method == null) return null;

            var args = new object[] { "esri_mapping_mapPane", "", new object[] { cimMapView } };
            // The as cast also gives null when the returned object is not a ViewerPaneViewModel.
            return method.Invoke(paneCollection, args) as ViewerPaneViewModel;
        }
        /// <summary>
        /// Builds the background for PageVM, then sizes the page, records LoadedPageVM and raises
        /// changes for the page-type properties. It is async void and LoadPage does not wait for
        /// it, so callers follow completion through IsLoading and WaitOnLoadingEvent.
        /// </summary>
        private async void DoLoadPage()
        {
            if (IsMapPage)
            {
                // Without a saved map path the map branch has nothing to show, so loading is
                // cleared at once.
                if (!string.IsNullOrEmpty(MapURI))
                {
                    try
                    {
                        var p = PresentationsModule.PresentationService;
                        var id = Project.Current.GetID();

                        Map map = null;
                        // When MapView is null the comparison is null against a non-empty path, so
                        // the map is fetched asynchronously.
                        if (MapView?.Map.URI == MapURI)
                        {
                            map = MapView.Map;
                        }
                        else
                        {
                            map = await PresentationsModule.Mapping.GetMapAsync(MapURI);
                        }

                        if (map != null)
                        {
                            // For a page other than the last one loaded, a map control is created
                            // here only if none exists. The camera is fitted to the page extent at
                            // BackgroundSize.
                            if (LoadedPageVM?.Page?.GetPageKey() != PageVM?.Page?.GetPageKey())
                            {
                                // recreate a new MapView entirely if the same page is reloaded
                                if (MapControl == null)
                                {
                                    // Stays false until BackgroundMapView_InitialDraw sets it for
                                    // the new control.
                                    IsContentLoaded = false;
                                    var mapPage = Page as MapPresentationPage;
                                    var cimMapView = (CIMPage as CIMMapPresentationPage)?.MapView?.MapView;
                                    //determine the viewing area
                                    var fitToExtentCamera = mapPage.FitViewToExtent(BackgroundSize, MapView, true);

                                    // The control is configured and given content before it joins
                                    // BackgroundGrid. Its ViewContentLoaded event then starts the
                                    // initialization chain.
                                    MapControl = new MapControl();
                                    MapControl.BorderThickness = new Thickness(0.0);
                                    MapControl.ViewContentLoaded += BackgroundMapControl_ViewContentLoaded;
                                    // FitViewToExtent may return null; in that case the camera
                                    // saved in the page definition is used.
                                    var cameraInfo = new CameraInfo(fitToExtentCamera ?? cimMapView.Camera);
                                    var camera = PresentationUtils.CreateCamera(cameraInfo);
                                    MapControl.ViewContent = MapControlContentFactory.Create(map, camera, cimMapView.ViewingMode);
                                    BackgroundGrid.Children.Add(MapControl);
                                    AutomationProperties.SetAutomationId(MapControl, "BackgroundMap");
                                    AutomationProperties.SetName(MapControl, "BackgroundMap");
                                }
                            }
                            else
                            {
                            // For the same page as the last load, an existing control only gets
                            // the definition's settings, layer overrides and camera reapplied.
                            if (MapControl != null)
                                {
                                    // need to update the map view even if it is the same as the previous one
                                    if (PageVM.IsBackgroundLoaded)
                                    {
                                        // A background already captured for this page means there
                                        // is no need to wait for a new draw.
                                        IsLoading = false;
                                    }

                                    // update the MapView with configs
                                    CIMMapView cimMapView = (CIMPage as CIMMapPresentationPage)?.MapView?.MapView;
                                    await LoadMapView(cimMapView);
                                }
                                else
                                {
                                    // No control exists for the same page, so no draw will come to
                                    // end loading.
                                    IsLoading = false;
                                }
                            }
                        }
                    }                   
                    catch (Exception e)
                    {
                        // Any failure while getting the map or building the control ends loading,
                        // so waiters on WaitOnLoadingEvent are released.
                        IsLoading = false;
                    }
                }
                else
                {
                    IsLoading = false;
                }
                if (MapView != null)
                {
                    // Gives the page view model the live view whenever one exists, whichever
                    // branch ran.
                    PageVM.MapView = MapView;
                }
            }
            else
            {
                // A media page refreshes its info or frame first, then sizes and shows the image,
                // GIF or video.
                if (PageVM is MediaPageViewModel mediaPage)
                {

                    var mediaURI = mediaPage.MediaURI;
                    bool updateMediaSource = mediaPage.IsMediaSourceDirty;
                    bool updateMediaFrame = mediaPage.IsMediaFrameDirty;

                    // first update the contents async

                    if (updateMediaSource)
                    {
                        // A dirty source reloads all media info; otherwise only the frame is
                        // refreshed.
                        await mediaPage.LoadMediaInfo();
                    }
                    else
                    {
                        await mediaPage.UpdateMediaFrame();
                    }

                    // at this point, the media info is available
                    IsContentLoaded = false;
                    // Fits against the whole view size here. ResizePage at the end recomputes the
                    // fit from the size minus the margins.
                    PageVM.MediaFitSize = GetFitSize(CurrentViewSize);//should be the same as  mediaPage.BackgroundImageWidth,  mediaPage.BackgroundImageHeight,

                    // layout what is needed
                    BackgroundImage.Visibility = Visibility.Visible;
                    BackgroundImage.Source = mediaPage.BackgroundImageSource;
                    if (IsGIF)
                    {
                        if (GIFPlayer == null)
                        {
                            GIFPlayer = new GIFPlayer();
                        }
                        // One GIFPlayer is kept and reset for each GIF page, and it drives the
                        // frames of BackgroundImage.
                        GIFPlayer.Reset(mediaPage as VideoPageViewModel, BackgroundImage);
                    }
                    else if (IsVideoPage)
                    {
                        // Dropping the GIF player makes OnTimeElapsed use the MediaPlayer branch
                        // for this page.
                        GIFPlayer = null;
                        if (MediaPlayer == null )
                        {
                            MediaPlayer = new MediaPlayer();
                        }
                        var cur = MediaPlayer?.Source;
                        // Uri equality compares the two addresses, and a new player has a null
                        // source. The player is therefore reopened only for a dirty source or a
                        // different video.
                        var nxt = new Uri(VideoURI);

                        if (updateMediaSource || cur != nxt)
                        {
                            // Handlers are removed before they are added, so reopening never
                            // subscribes them twice. Removing a handler that is not attached does
                            // nothing.
                            MediaPlayer.MediaEnded -= BackgroundVideo_MediaEnded;
                            MediaPlayer.MediaOpened -= BackgroundVideo_MediaOpenedOrFailed;
                            MediaPlayer.MediaFailed -= BackgroundVideo_MediaOpenedOrFailed;

                            MediaPlayer.MediaEnded += BackgroundVideo_MediaEnded;
                            MediaPlayer.MediaOpened += BackgroundVideo_MediaOpenedOrFailed;
                            MediaPlayer.MediaFailed += BackgroundVideo_MediaOpenedOrFailed;

                            // Playback is started and paused at once, so the opened video stays
                            // still until OnTimeElapsed starts it. With scrubbing enabled, setting
                            // Position while paused updates the frame shown.
                            MediaPlayer.Open(new Uri(VideoURI));
                            MediaPlayer.ScrubbingEnabled = true;
                            MediaPlayer.Play();
                            MediaPlayer.Pause();
                            if (VideoDrawing == null)
                            {
                                VideoDrawing = new VideoDrawing();
                            }
                            VideoDrawing.Player = MediaPlayer;
                        }
                    }

                    // A reused or newly opened player is paused at the page's start time, given in
                    // seconds.
                    if (MediaPlayer?.Source != null)
                    {
                        MediaPlayer.Pause();
                        if (mediaPage is VideoPageViewModel videoMedia)
                            MediaPlayer.Position = TimeSpan.FromSeconds(videoMedia.StartTime);
                    }

                    // Media content is ready here; the host is told before loading ends.
                    IsContentLoaded = true;
                    Host.OnBackgroundMediaLoaded(this);
                    IsLoading = false;
                }
                else
                {
                    IsLoading = false;
                }
            }

            // Sizes the page to the host's current view, which also refits the media and rebuilds
            // the video brush.
            ResizePage(Host.CurrentViewSize);
            // Recorded here so the next DoLoadPage can tell a reload of the same page from a page
            // change.
            LoadedPageVM = PageVM;

            // These properties derive from PageVM, so their bindings are refreshed once the new
            // page is in place.
            NotifyPropertyChanged(nameof(VideoURI));
            NotifyPropertyChanged(nameof(MapURI));
            NotifyPropertyChanged(nameof(IsMediaPage));
            NotifyPropertyChanged(nameof(IsImagePage));
            NotifyPropertyChanged(nameof(IsVideoPage));
            NotifyPropertyChanged(nameof(IsGIF));
            NotifyPropertyChanged(nameof(IsMapPage));
            NotifyPropertyChanged(nameof(IsBlankPage));
        }

        private void PresentationPageView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Margins are fractions of the page size. For a 1000 by 600 view with left and right
        /// margins of 0.1 and top and bottom margins of 0.05, the background becomes 800 by 540.
        /// The columns get star weights 10, 80 and 10, and the rows 5, 90 and 5.
        /// </summary>
        public void ResizePage(PageViewSize viewSize)
        {
            // Returns without a page definition or a size, so it can be called before any page is
            // loaded.
            if (PageVM?.Page?.Definition == null || viewSize == null) return;
            
            CurrentViewSize = viewSize;
            // A missing margin is treated as no margin on every side.
            var margin = PageVM.Page.Definition?.Margin ?? new CIMMargin() { Left = 0, Right = 0, Top = 0, Bottom = 0 };
            var backgroundviewSize = new PageViewSize(  
                viewSize.Width * (1.0 - margin.Left - margin.Right),
                viewSize.Height * (1.0 - margin.Top - margin.Bottom),
                viewSize.DPIScale
                );

            // Min and max are pinned to the same value, so the frame and grid take exactly the
            // view size whatever room the parent offers.
            FrameBorder.MinWidth = viewSize.Width;
            FrameBorder.MaxWidth = viewSize.Width;
            FrameBorder.MinHeight = viewSize.Height;
            FrameBorder.MaxHeight = viewSize.Height;
            MainGrid.MinWidth = viewSize.Width;
            MainGrid.MaxWidth = viewSize.Width;
            MainGrid.MinHeight = viewSize.Height;
            MainGrid.MaxHeight = viewSize.Height;
            // Weights are the margin fractions times 100; only their ratios matter for star
            // sizing.
            MainGrid.RowDefinitions[0].Height = new GridLength(margin.Top * 100, GridUnitType.Star);
            MainGrid.RowDefinitions[2].Height = new GridLength(margin.Bottom * 100, GridUnitType.Star);
            MainGrid.RowDefinitions[1].Height = new GridLength((1.0 - margin.Top - margin.Bottom) * 100, GridUnitType.Star);
            MainGrid.ColumnDefinitions[0].Width = new GridLength(margin.Left * 100, GridUnitType.Star);
            MainGrid.ColumnDefinitions[2].Width = new GridLength(margin.Right * 100, GridUnitType.Star);
            MainGrid.ColumnDefinitions[1].Width = new GridLength((1.0 - margin.Left - margin.Right) * 100, GridUnitType.Star);

            BackgroundGrid.MinWidth = backgroundviewSize.Width;
            BackgroundGrid.MaxWidth = backgroundviewSize.Width;
            BackgroundGrid.MinHeight = backgroundviewSize.Height;
            BackgroundGrid.MaxHeight = backgroundviewSize.Height;
            // The view model and BackgroundSize are updated here, and later fitting and map
            // captures read them.
            PageVM.ViewSize = CurrentViewSize;
            BackgroundSize = backgroundviewSize;

            if (MapControl != null)
            {
                // Each side gets an inset of 2 minus the page margin in pixels, with a floor of 0.
                // With no margin the map is inset 2 pixels; with a left margin of 0.1 on a
                // 1000-wide view the left inset is 0.
                double left = Math.Max(2 - margin.Left * viewSize.Width, 0);
                double right = Math.Max(2 - margin.Right * viewSize.Width, 0);
                double top = Math.Max(2 - margin.Top * viewSize.Height, 0);
                double bottom = Math.Max(2 - margin.Bottom * viewSize.Height, 0);
                MapControl.Margin = new Thickness(left, top, right, bottom);
            }

            if (IsMediaPage)
            {
                // The media fit is computed against the area inside the margins, so images and
                // video keep their aspect ratio there.
                PageVM.MediaFitSize = GetFitSize(backgroundviewSize);
                if (VideoDrawing != null)
                {
                    // The video brush is rebuilt at the fitted size.
                    VideoDrawing.Rect = new System.Windows.Rect(0, 0, PageVM.MediaFitSize.Width, PageVM.MediaFitSize.Height);
                    BackgroundVideo.Background = new DrawingBrush(VideoDrawing);
                }

            }
        }

        /// <summary>
        /// Ties the page to this view and clears playback and advance state. It then either
        /// refreshes the same page or switches to newVM and starts DoLoadPage. With forceReload,
        /// the same view model takes the full load path.
        /// </summary>
        public void LoadPage(PresentationView host, PresentationPageViewModel newVM, bool forceReload = false)
        {
            newVM.Page.PageView = this;
            IsVideoStarted = false;
            IsTimerPaused = false;
            CanAdvance = false;
                      
            // Drops any background that UpdateBackgroundMap cached for the page while it was not
            // being navigated.
            newVM.CachedBackgroundImageSource = null;
            BackgroundImage.Visibility = Visibility.Visible;

            // the view size may change after loading
            // choose a background view size matching the view size
            // resize the view tree

            if (PageVM == newVM && !forceReload)
            {
                // Same page without forceReload: only the size, layer overrides and extent are
                // reapplied, and DoLoadPage does not run.
                ResizePage(host.CurrentViewSize);
                if (MapView != null)
                {
                    var mapPage = Page as MapPresentationPage;
                    if (mapPage != null)
                    {
                        ////first, set the layer overrides..
                        mapPage.SetLayerOverridesToView(MapView);
                        //determine the viewing area
                        var fitToExtentCamera = mapPage.FitViewToExtent(BackgroundSize, MapView, true);
                        if (fitToExtentCamera != null)
                        {
                            // The fitted camera replaces the current one only when fitting
                            // produced a camera.
                            MapView.Camera = new CameraInfo(fitToExtentCamera);
                        }
                    }
                }
                // Setting the field to true first makes the IsLoading setter see a change. The
                // host is then notified, the loaded event is published and waiters are released.
                _isLoading = true;
                IsLoading = false;
                return;
            }
            else if (PageVM == null) //for new view, set IsLoading to true asap           
                IsLoading = true;
            else //otherwise, do not rely on the IsLoading notification which is slower
                _isLoading = true;

            // Reset only after the same-page shortcut has returned, so only full loads make
            // waiters block.
            WaitOnLoadingEvent.Reset();

            Host = host;
            PageVM = newVM;
            // The view model becomes the DataContext, so XAML bindings follow the new page.
            DataContext = PageVM;

            // The color is read before sizing and loading, so map backgrounds and captures use the
            // new page's color.
            GetBackgroundColor();
            if (IsMediaPage)
            {
                // check to see if we need to wait for the async opration
                if (PageVM.BackgroundImageSource == null && BackgroundImageWidth > 0)
                {
                    // The view model takes the stored size while its image source is still
                    // missing.
                    PageVM.BackgroundImageWidth = BackgroundImageWidth;
                    PageVM.BackgroundImageHeight = BackgroundImageHeight;
                }
                else
                {
                    // Otherwise the image already held by the view model is shown at once.
                    BackgroundImage.Source = PageVM.BackgroundImageSource;
                }
            }

            // Sizes the page before loading, so BackgroundSize is ready for camera fitting and
            // media fitting.
            ResizePage(Host.CurrentViewSize);
            NotifyPropertyChanged(nameof(PageVM));
            NotifyPropertyChanged(nameof(Host));


            //not a map page
            if (!IsMapPage && MapControl != null)
            {
                // A map control left from an earlier map page is disposed and removed when a
                // non-map page loads. Resetting the flag makes the next control run its one-time
                // setup.
                MapControl.Dispose();
                if (BackgroundGrid.Children.Contains(MapControl))
                {
                    BackgroundGrid.Children.Remove(MapControl);
                }
                MapControl = null;
                IsBackgroundViewInitialized = false;
            }

            // Not awaited. It finishes on its own and reports completion through IsLoading.
            DoLoadPage();
        }
        /// <summary>
        /// Applies the definition's view settings on the QueuedTask. Back on the calling context it
        /// then applies layer overrides and fits the camera to BackgroundSize. The map view is read
        /// once, so the same instance is used across the await.
        /// </summary>
        private async Task LoadMapView(CIMMapView cimMapView)
        {
            var mapView = MapView;
            if (mapView == null) return;

            var mapPage = Page as MapPresentationPage;

            await QueuedTask.Run(() =>
            {
                // Calls the two-argument overload below on the QueuedTask.
                LoadMapView(mapView, cimMapView);
            });
            ////first, set the layer overrides..
            mapPage.SetLayerOverridesToView(mapView);
            ////determine the viewing area
            var fitToExtentCamera = mapPage.FitViewToExtent(BackgroundSize, MapView, true);
            if (fitToExtentCamera != null)
            {
                mapView.Camera = new CameraInfo(fitToExtentCamera);
            }
        }
        /// <summary>
        /// Copies drawing mode, animation pause, effects and field of view from the CIM view to the
        /// live view and unpauses drawing. It also hands the definition to the host's map view.
        /// </summary>
        private void LoadMapView(MapViewInternal mapView, CIMMapView cimMapView)
        {
            if (cimMapView == null || mapView == null)
                return;

            SetMapViewBackground();

            mapView.SceneDrawingMode = cimMapView.SceneDrawingMode;
            mapView.PauseDrawing = false;
            mapView.PauseSymbolAnimation = cimMapView.PauseAnimatedSymbols;

            mapView.VisualEffect = cimMapView.VisualEffect;
            mapView.CameraEffect = cimMapView.CameraEffect;
            mapView.PostprocessingEffects = cimMapView.PostprocessingEffects;
            mapView.ColorVisionDeficiencyMode = cimMapView.ColorVisionDeficiencyMode;

            mapView.FieldOfView = cimMapView.FieldOfView;

            // update the current map view
            Host?.VM?.MapView.SetDefinition(cimMapView);

            // The time range needs the viewer found after initialization. Until then it is
            // skipped, and SetTimeRangeToView can apply it later.
            if (_viewer == null)
                return;

            PresentationUtils.SetTimeRangeToView(_viewer, cimMapView);
        }

        /// <summary>
        /// Scales media to the largest size that fits the view at the media's aspect ratio. For a
        /// 1920 by 1080 image (ratio about 1.78) in an 800 by 540 box (ratio about 1.48), the box
        /// is not wider, so the height becomes 800 / 1.78 = 450, giving 800 by 450.
        /// </summary>
        private static PageViewSize GetMediaFitSize(double mediaWidth, double mediaHeight, PageViewSize viewSize)
        {
            double imageWidth = Math.Max(mediaWidth, 1); //Must be > 0 to avoid exceptions in Divide
            double imageHeight = Math.Max(mediaHeight, 1); //Must be > 0 to avoid exceptions in Divide
            double boundHeight = viewSize.Height;
            double boundWidth = viewSize.Width;

            double imageAspectRatio = imageWidth / imageHeight;

            // if image aspect ratio is wider than that of bounding box 
            if (boundWidth / boundHeight > imageAspectRatio)
            {
                // When the box is wider than the media, the height is kept and the width shrinks.
                // For a 1000 by 400 box and ratio 1.78 this gives 711 by 400.
                boundWidth = boundHeight * imageAspectRatio;
            }
            else
            {
                // image is taller or equal to the bounding box 
                boundHeight = boundWidth / imageAspectRatio;
            }

            // Floors of 1 keep the result positive for degenerate views.
            boundWidth = Math.Max(boundWidth, 1);
            boundHeight = Math.Max(boundHeight, 1);
            return new PageViewSize(boundWidth, boundHeight, viewSize.DPIScale);
        }

        /// <summary>
        /// Runs when the map control's content loads. Registration, host hooks, the extent fit and
        /// the viewer event subscriptions happen once per control; the pane-tool and credit
        /// settings are reapplied on every call.
        /// </summary>
        private void BackgroundMapControl_ViewContentLoaded(object sender, EventArgs e)
        {
            var mapView = MapView;
            if (mapView == null)
                return;

            NotifyPropertyChanged(nameof(ActiveMapName));

            if (!IsBackgroundViewInitialized)
            {
                IsBackgroundViewInitialized = true;

                var mapPage = Page as MapPresentationPage;
                // The map view is registered with the mapping module and handed to the page view
                // model.
                PresentationsModule.Mapping.AddMapView(mapView);
                PageVM.MapView = MapView;

                // Host events are hooked only when the viewer host exists at this point.
                if(MapView.ViewerHost != null)
                {
                    MapView.ViewerHost.SizeChanged += ViewerHost_SizeChanged;
                    MapView.ViewerHost.MessageHook += MapViewHwndHost_MessageHook;
                }  
          
                //determine the viewing area
                mapPage.FitViewToExtent(BackgroundSize, MapView, true);

                // These handlers carry the rest of the load: finding the viewer, applying the
                // definition on first draw, and capturing the background when drawing completes.
                mapView.ViewerInitialized += BackgroundMapView_Initialized;
                mapView.InitialDraw += BackgroundMapView_InitialDraw;
                mapView.ViewerDrawingCompleted += BackgroundMapView_DrawingCompleted;
            }

            //background map can't be the pane tool on the layout.
            MapControl.EnableCanSetAsPaneToolElement(false);
            // background map will never contribute to the map credits
            MapControl.EnableMapCredits(false);
        }

        /// <summary>
        /// Opens the map navigation context menu at a point relative to the map's viewer host. It
        /// returns false when there is no host or the menu cannot be created. DataContext is this
        /// view, so menu items bind against it.
        /// </summary>
        private bool ShowMapViewContextMenuImpl(System.Windows.Point pt)
        {
            var viewerHost = MapView?.ViewerHost;
            if (viewerHost == null)
                return false;

            var contextMenu = FrameworkApplication.CreateContextMenu(
                "esri_presentations_mapNavigaionContextMenu", string.Empty, () => pt);
            if (contextMenu == null)
                return false;

            contextMenu.DataContext = this;
            contextMenu.PlacementTarget = viewerHost;
            contextMenu.Placement = PlacementMode.Relative;
            // A zero-size rectangle at the point anchors the menu at that position inside the
            // viewer host.
            contextMenu.PlacementRectangle = new System.Windows.Rect(pt.X, pt.Y, 0, 0);
            contextMenu.IsOpen = true;
            return true;
        }

        /// <summary>
        /// Refreshes the page color and pushes its red, green and blue channels to the viewer, but
        /// only once the map view is initialized.
        /// </summary>
        private void SetMapViewBackground()
        {
            GetBackgroundColor();
            var c = BackgroundColor;
            if (MapView?.IsInitialized ?? false)
                PresentationsModule.PresentationService.SetViewerBackground(MapView.ViewerID, false, new[] { c.R, c.G, c.B });
        }

        private void BackgroundMapView_Initialized(object sender, EventArgs e)
        {
            if (MapView == null) return;

            // Tells the host the background map is ready before the viewer object is resolved.
            Host.OnBackgroundMapViewInitialized(this);

            if (_viewerService == null)
            {
                _viewerService = ServiceManager.Find<IMapViewerService>() as IViewerService;
            }

            // The id is read on the calling thread before the lookup runs on the QueuedTask. The
            // task is not awaited, so _viewer is set some time later.
            int vid = MapView.ViewerID;
            QueuedTask.Run(() =>
            {
                _viewer = _viewerService.FindViewer(vid) as IMapViewer;
            });
        }
        /// <summary>
        /// On the first draw, marks content as loaded, fits the camera to the page extent and
        /// applies the definition's settings on the QueuedTask.
        /// </summary>
        private async void BackgroundMapView_InitialDraw(object sender, EventArgs e)
        {
            IsContentLoaded = true;

            var mapView = MapView;
            var cimMapView = (Page.Definition as CIMMapPresentationPage)?.MapView?.MapView;
            var fitToExtentCamera = (Page as MapPresentationPage).FitViewToExtent(BackgroundSize, MapView, true);
            if (fitToExtentCamera != null)
            {
                MapView.Camera = new CameraInfo(fitToExtentCamera);
            }
            await QueuedTask.Run(() => { LoadMapView(mapView, cimMapView); });
        }

        private async void BackgroundMapView_DrawingCompleted(object sender, EventArgs e)
        {
            // Only the active page view outside presenting mode refreshes its background capture
            // after a draw. While the host is navigating pages, the end of the capture also ends
            // loading and lets the map page commit.
            if (!Host.IsPresenting && this == Host.ActivePageView)
            {
                await UpdateBackgroundMap();
                if (Host.IsNavigatingPage)
                {
                    IsLoading = false;
                    if (Page is MapPresentationPage mapPage) mapPage.CanCommit = true;
                }
            }
        }

        #endregion Map

        private void PresentationPageView_IsVisibleChanged(
            object sender, DependencyPropertyChangedEventArgs e)
        {
            // Popups are closed on any change of visibility.
            ClosePopups();

            // stop media
            if ((bool)e.NewValue == false && BackgroundVideo.IsVisible)
            {
                // When the view hides while the video is visible, playback pauses.
                MediaPlayer?.Pause();
            }
            // The background image is shown again, so it covers the video until OnTimeElapsed
            // restarts it.
            BackgroundImage.Visibility = Visibility.Visible;
        }

        private void BackgroundVideo_MediaEnded(object sender, EventArgs e)
        {
            // Lets the next OnTimeElapsed call see playback as stopped and decide whether to
            // restart or advance.
            IsVideoStarted = false;
        }
        private void BackgroundVideo_MediaOpenedOrFailed(object sender, EventArgs e)
        {
        }
        private void PresentationPageView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes to the host's size only when a page and a host size exist, and not while
            // presenting.
            if (PageVM == null) return;

            if (Host?.CurrentViewSize == null)
                return;

            if (Host.IsPresenting)
                return;

            ResizePage(Host.CurrentViewSize);
        }

        /// <summary>
        /// Refits a 2D map camera when its viewer host is resized. This happens only for the page
        /// the host's view model marks active, and not in full screen.
        /// </summary>
        private void ViewerHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Host.IsFullScreen)
                return;

            if (!IsMapPage)
                return;

            if (MapView == null || !MapView.IsInitialized)
                return;


            var wm = Host.DataContext as PresentationViewModel;
            if (wm?.ActivePage != Page)
                return;

            // resize the view to fit the background size
            if (MapView.Is2D)
            {
                var mapPage = Page as MapPresentationPage;
                var dpi = CurrentViewSize.DPIScale;

                // The new host size is combined with the current DPI scale, so the extent fits the
                // area the map actually occupies.
                var bkViewSize = new PageViewSize(e.NewSize.Width, e.NewSize.Height, dpi);
                var fitToExtentCamera = mapPage.FitViewToExtent(bkViewSize, MapView, true);
                MapView.Camera = new CameraInfo(fitToExtentCamera);
            }
        }

        private void IdentifyWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the window also disposes the popup view model through ClosePopups.
            ClosePopups();
        }

        private void GetBackgroundColor()
        {
            if (PageVM == null)
                return;

            // Reads the page color through the host's color management arguments. Without a page
            // view model the previous color stays.
            BackgroundColor = PageVM.LoadBackgroundColor(Host?.VM?.ColorMgmtArgsInterop);
        }

        private void OnPopupItemRemoved()
        {
            // Called by the popup view model when an item is removed; removing the last item
            // closes the window.
            if (InfoViewModel != null && InfoViewModel.Items.Count == 0)
            {
                ClosePopups();
            }
        }

        private void OnPopupWindowMoveStarted()
        {
            if (InfoControl != null)
            {
                // The browser inside the popup is frozen while its window is dragged and unfrozen
                // when the drag ends.
                InfoControl.FreezeBrowser();
            }
        }

        private void OnPopupWindowMoveFinished()
        {
            if (InfoControl != null)
            {
                InfoControl.UnfreezeBrowser();
            }
        }

        /// <summary>
        /// Returns null for no size, and a copy of the size when no page is loaded. Otherwise it
        /// fits the media view model's image size into viewSize.
        /// </summary>
        public PageViewSize GetFitSize(PageViewSize viewSize)
        {
            if (viewSize == null)
            {
                return null;
            }
            var mediaPage = PageVM as MediaPageViewModel;

            if (Page == null)
            {
                return new PageViewSize(viewSize);
            }

            //Fit to its own background view size must achieve the impact of 100% zooming for images and videos.
            PageViewSize newSize =  GetMediaFitSize(mediaPage.BackgroundImageWidth, mediaPage.BackgroundImageHeight,viewSize);
       
            return newSize;
        }

        /// <summary>
        /// Captures the background map into a bitmap at BackgroundSize and stores it on the page
        /// view model, or redraws when the capture is almost empty. When the size is too small to
        /// capture, it still ends loading.
        /// </summary>
        public async Task UpdateBackgroundMap()
        {
            var mapPage = PageVM?.Page as MapPresentationPage;
            if (mapPage == null)
                return;

            // With another active page view or no map, it only ends loading.
            if (MapView == null || Host.ActivePageView != this)
            {
                if (IsLoading)
                    IsLoading = false;

                return;
            }

            PageViewSize newSize = null;
            // A capture needs more than 1 pixel in each direction.
            if (BackgroundSize != null && BackgroundSize.PixelWidth > 1 && BackgroundSize.PixelHeight > 1)
            {

                //the background size can be forced to a certain scale
                newSize = new PageViewSize(BackgroundSize);
                //Retrieve Background Image
                var ps = PresentationsModule.PresentationService;
                var vid = MapView.ViewerID;
                byte[] imageBytes = null;
                var pw = newSize.PixelWidth;
                var ph = newSize.PixelHeight;
                // Pixels outside the drawn map take the page color with full alpha.
                var bkColor = new double[] { BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, 255.0 };
                long validPixelCount = 0;

                // get an image for the scene
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // The captured width and height come back through pw and ph, and
                        // validPixelCount comes back by reference to be compared below. A failed
                        // capture leaves imageBytes null.
                        imageBytes = ps.CaptureView(vid, bkColor, ref pw, ref ph, ref validPixelCount);
                    }
                    catch (Exception)
                    {
                    }
                });

                // The view may hold another page once the capture returns.
                if (PageVM?.Page != mapPage) return;

                // A capture counts only with bytes and at least a 1 by 1 size.
                bool imageCaptured = imageBytes != null && pw >= 1 && ph >= 1;//atleast 1X1

                bool mayNeedRedraw = false;

                // if the number of pixel on the MapView to be captured is less than a threshold, it may be
                // the WPF drawing time is not linked with the MapView rendering time, fit the view and redraw

                // ValidPixelCount / (num of pixels of the MapView) < threshold
                if (imageCaptured && RedrawAttempts <= 2)//redraw maximum of 3 times
                {
                    // A capture is suspect when under 1% of its pixels are valid. For 800 by 540
                    // that means fewer than 4320 of 432000.
                    mayNeedRedraw = validPixelCount / ((double)pw * ph) < 0.01;
                }

                // A redraw happens only while navigating and only if the page has visible data
                // layers. The page is refit and its definition reapplied, and the next
                // DrawingCompleted captures again.
                if (mayNeedRedraw && mapPage.HasVisibleDataLayers && this.Host.IsNavigatingPage)
                {
                    if (RedrawAttempts > 2) return;
                    RedrawAttempts++;


                    //pop in latest changes in CIMMapView (if using  PageVM.BackgroundMapView, WPF property can create deadlock)
                    await Task.Delay(100);
                    //check ViewModel page changes while we were updating
                    if (!(PageVM?.Page is MapPresentationPage)) return;//could be  SlideLoadingPageViewModel
                    if (MapView == null || Host.ActivePageView != this) return;// infrequent, no need to do anything

                    var cimMapView = (mapPage.Definition as CIMMapPresentationPage)?.MapView?.MapView;
                    //determine the viewing area
                    var fitToExtentCamera = mapPage.FitViewToExtent(BackgroundSize, MapView, true);
                    if (fitToExtentCamera != null)
                    {
                        MapView.Camera = new CameraInfo(fitToExtentCamera);
                    }
                    await QueuedTask.Run(() => { LoadMapView(MapView, cimMapView); });

                    return;
                }

                // A capture that is kept, or not retried, resets the retry count for the next
                // page.
                RedrawAttempts = 0;

                if (imageCaptured)
                {
                    BitmapSource bitmapSource = null;
                    // With no visible data layers the background is left empty and its size is
                    // recorded as 0 by 0.
                    if (!mapPage.HasVisibleDataLayers)
                    {
                        pw = 0;
                        ph = 0;
                    }
                    else
                    {
                        var pf = PixelFormats.Bgra32;
                        // Bgra32 uses 4 bytes per pixel, so an 800-pixel row takes 3200 bytes.
                        var stride = pw * 4;
                        bitmapSource = BitmapSource.Create(pw, ph, 96, 96, pf, null, imageBytes, stride);
                    }

                    // While navigating, the capture becomes the page's background at once;
                    // otherwise it is only cached.
                    if (Host.IsNavigatingPage)
                    {
                        PageVM.BackgroundImageSource = bitmapSource;
                        PageVM.BackgroundImageWidth = pw;
                        PageVM.BackgroundImageHeight = ph;
                    }
                    else
                    {
                        PageVM.CachedBackgroundImageSource = bitmapSource;
                    }
                    Host.UpdatePageBackground(this, PageVM);
                }
            }

            // Forces a loading transition, so the host and any waiters hear that the page
            // finished.
            _isLoading = true;
            IsLoading = false;
        }

        /// <summary>
        /// Shows identify results in a floating window over the page. The window, popup view model
        /// and content control are built on first use and reused on later calls. Nothing happens
        /// without a background map, and an empty list closes the popups.
        /// </summary>
        public void ShowPopups(IEnumerable<InfoWindowItemViewModel> popupItems)
        {
            if (MapView == null || MapControl == null) return;

            if (!popupItems.Any())
            {
                ClosePopups();
                return;
            }

            if (IdentifyWindow == null)
            {
                // The window starts at the top left of the overlay grid at 300 by 300, so
                // OverlayWindowGrid must be set first.
                IdentifyWindow = OverlayWindowGrid.CreateWindowControl(new Point(0, 0), new Size(300, 300));
                IdentifyWindow.CloseAction = ClosePopups;
                IdentifyWindow.Unloaded += IdentifyWindow_Unloaded;
            }

            IdentifyWindow.Visibility = Visibility.Visible;

            if (InfoViewModel == null)
            {
                InfoViewModel = new PresentationInfoWindowVM(MapView, popupItems, OnPopupItemRemoved);
                InfoViewModel.Title = PresentationRes.Popup;
                InfoViewModel.Initialize(false);
            }
            else
            {
                // Later calls replace the popup items in the existing view model.
                InfoViewModel.SetPopups(popupItems, null, false);
            }

            if (InfoControl == null)
            {
                InfoControl = new InfoWindowControlBase();
                InfoControl.DataContext = InfoViewModel;
                IdentifyWindow.DataContext = InfoViewModel;
                IdentifyWindow.OnMoveStarted = OnPopupWindowMoveStarted;
                IdentifyWindow.OnMoveFinished = OnPopupWindowMoveFinished;
                IdentifyWindow.AddChild(InfoControl);
            }
            else
            {
                InfoControl.DataContext = InfoViewModel;
            }
        }

        /// <summary>
        /// Hides the window rather than removing it, so it is reused. The view model is disposed
        /// and the control dropped, so the next ShowPopups builds fresh ones.
        /// </summary>
        public void ClosePopups()
        {
            if (IdentifyWindow != null)
            {
                IdentifyWindow.Visibility = Visibility.Hidden;
                if (InfoControl != null)
                {
                    IdentifyWindow.RemoveChild(InfoControl);
                }
            }
            if (InfoViewModel != null)
            {
                InfoViewModel.Dispose();
            }
            InfoControl = null;
            InfoViewModel = null;
        }
        #region Timers Triggers
        // timer triggers
        // in case the IsMapPage page have video layers inside
        public bool CanAdvance { get; set; } = false;
        /// <summary>
        /// Reapplies the definition's time range once the viewer is known. It does nothing before
        /// initialization has resolved the viewer.
        /// </summary>
        public async void SetTimeRangeToView()
        {
            var cimMapView = (Page.Definition as CIMMapPresentationPage)?.MapView?.MapView;
            if (_viewer == null || cimMapView == null)
                return;

            await QueuedTask.Run(() =>
            {
                PresentationUtils.SetTimeRangeToView(_viewer, cimMapView);
            });
        }

        /// <summary>
        /// Receives the time spent on the page and works out whether the page may advance and which
        /// media frame should show.
        /// </summary>
        public void OnTimeElapsed(TimeSpan timeElapsed)
        {
            if (IsTimerPaused)
            {
                CanAdvance = false;
                return;
            }

            var honorHoldTime = Page.Definition.IsAutomaticAdvancement;
            // With automatic advancement, the hold time in seconds must pass first, and only time
            // beyond it counts for playback. For a 5 second hold and 7000 ms elapsed, the hold is
            // over and playback time is 2000 ms; at 3000 ms elapsed it is 0. Without automatic
            // advancement the wait is 0.
            var wait = honorHoldTime ? Page.Definition.HoldTime * 1000.0 : 0;

            var ts = timeElapsed.TotalMilliseconds;
            var isHoldTimeOver = ts >= wait;
            ts = ts > wait ? ts - wait : 0;
            timeElapsed = TimeSpan.FromMilliseconds(ts);

            if (!(PageVM is VideoPageViewModel videoPage))
            {
                // Pages without video may advance only when automatic advancement is on and the
                // hold time is over.
                CanAdvance = honorHoldTime && isHoldTimeOver;
                return;
            }

            // The rest runs on the UI thread because it touches the player and the image. The
            // pause flag is checked again there, since it may have changed before this runs.
            ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
            {
                if (IsTimerPaused)
                {
                    CanAdvance = false;
                    return;
                }
                // Loop is read only from video page definitions; other pages do not loop.
                var alwaysLoop = Page?.Definition is CIMVideoPresentationPage cimVideo && cimVideo.Loop;

                if (GIFPlayer != null)
                {
                    // A GIF without frame delays cannot be played.
                    if (GIFPlayer.FrameDelays == null || GIFPlayer.FrameDelays.Length == 0)
                    {
                        IsVideoStarted = false;
                        return;
                    }
                    IsVideoStarted = true;
                    int i = 0;

                    //Because we still play the Frames until it is 'almost time' to
                    //be advance to the next page and we check if the first frame
                    //is being visible, we need to
                    //a) if a page is close to lasting just one frame, the HoldTime is
                    //always required.
                    for (i = 0; i < GIFPlayer.FrameDelays.Length; ++i)
                    {
                        //See if we should consider the first frame hides the rest of the
                        //giff
                        if (GIFPlayer.StartTime <= GIFPlayer.FrameDelays[i]) break;
                    }
                    //The actual starttime where we will get our initial frame
                    var adjustTime = timeElapsed.TotalSeconds;

                    //the explicitly specified duration
                    double userDurationInSeconds = GIFPlayer.EndTime - GIFPlayer.StartTime;

                    //We ignore invalid settings
                    if (userDurationInSeconds < 0) userDurationInSeconds = 0;
                    // The playback window, EndTime minus StartTime, is clamped to between 0 and
                    // the GIF duration.
                    if (userDurationInSeconds > GIFPlayer.Duration) userDurationInSeconds = GIFPlayer.Duration;

                    //this value will be any value from StartTime/EndTime or the actual length of the scubber, whichver is smaller
                    if (userDurationInSeconds > 0) adjustTime = adjustTime - (int)(adjustTime / userDurationInSeconds) * userDurationInSeconds; //truncate to StartTime and EndTime
                    // Elapsed seconds wrap within the window and are offset by StartTime. With
                    // StartTime 1, EndTime 4 and 7.5 s elapsed, 7.5 minus two 3-second windows is
                    // 1.5, plus 1 gives 2.5 s, or 2500 ms.
                    adjustTime = adjustTime + GIFPlayer.StartTime;

                    //At this point, we ignore the users settings, and just play the next frame based on elapsed time.
                    adjustTime = adjustTime * 1000;
                    // Picks the first frame whose delay entry is at least the target in
                    // milliseconds, or the frame count when no entry is.
                    for (i = 0; i < GIFPlayer.FrameDelays.Length; ++i)
                    {
                        if (adjustTime <= GIFPlayer.FrameDelays[i]) break;
                    }
                    // The frame already shown needs no change.
                    if (i == GIFPlayer.CurrentFrame) { return; }
                    // Wrapping back to frame 0 marks one finished pass. With automatic advancement
                    // the page may advance. Without it and without looping, the GIF stops on its
                    // current frame.
                    if (i == 0 && GIFPlayer.CurrentFrame > 0)
                    {
                        //transition back into the first frame, exit here
                        if (honorHoldTime)
                        {
                            IsVideoStarted = false;
                            CanAdvance = true;
                            return;
                        }
                        else if (!alwaysLoop)
                        {
                            IsVideoStarted = false;
                            return;
                        }
                    }
                    GIFPlayer.SetFrame(i);
                }
                else if (MediaPlayer != null)
                {
                    // Still inside the hold time, so the video stays paused under the background
                    // image.
                    if (ts <= 0)
                    {
                        MediaPlayer.Pause();
                        BackgroundImage.Visibility = Visibility.Visible;
                        return;
                    }

                    var pos = MediaPlayer.Position;
                    var startTs = TimeSpan.FromSeconds(videoPage.StartTime);
                    var endTs = TimeSpan.FromSeconds(videoPage.EndTime);
                    var dur = MediaPlayer.NaturalDuration;

                    // video not started, or user clicked  navigation results in visibility change
                    // OR restart because image is blocking it
                    if (!IsVideoStarted || BackgroundImage.IsVisible || pos < startTs || pos >= endTs || pos >= dur)
                    {
                        // Reaching the end time or the natural duration is one finished pass. The
                        // page advances when hold time applies, stays put when not looping, and
                        // otherwise restarts.
                        if (pos >= endTs || pos >= dur)
                        {
                            // video frames has finished in one pass
                            if (honorHoldTime)
                            {
                                CanAdvance = true;
                                return;
                            }
                            else if (!alwaysLoop)
                            {
                                return;
                            }
                        }

                        MediaPlayer.Pause();
                        // A restart seeks to the start time. A range whose EndTime is not after
                        // StartTime only shows the start frame and does not play.
                        MediaPlayer.Position = TimeSpan.FromSeconds(videoPage.StartTime);
                        if (videoPage.EndTime > videoPage.StartTime)
                        {
                            MediaPlayer.Play();
                        }

                        IsVideoStarted = true;
                        // Hiding the image reveals the video beneath it. If the image becomes
                        // visible again, the next call restarts playback.
                        BackgroundImage.Visibility = Visibility.Hidden;
                    }
                }
            }, DispatcherPriority.Normal, true);
        }

        /// <summary>
        /// Clears the pause flag and resumes the player only if playback had started, so a page
        /// still in its hold time stays paused.
        /// </summary>
        public void Play()
        {
            IsTimerPaused = false;
            if (IsVideoStarted)
                MediaPlayer?.Play();
        }

        /// <summary>
        /// Sets the flag, which keeps OnTimeElapsed from allowing an advance, and pauses any
        /// player.
        /// </summary>
        public void Pause()
        {
            IsTimerPaused = true;
            MediaPlayer?.Pause();
        }
        #endregion Timer Triggers
        #endregion Methods
    }
}
