/*
 * Backs a dock pane that searches videos by place and time and opens or clips what it finds. The
 * user builds a list of input paths, then picks either the current map extent, a drawn box, or
 * feature shapes, plus an optional date range. The search button moves between searching and
 * canceling through SearchState and fills Results one tuple at a time from the IVideoSearch. A
 * chosen result can then be opened on the active map and cued to its time span, or sliced to a new
 * file on a background task. Drawing a box uses a search-box tool whose events are subscribed and
 * unsubscribed as tools change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using AvDLL;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
    /// <summary>
    /// Both constructors check for the Image Analyst license first and throw if it is missing, so
    /// no tool-change subscription is made without a license.
    /// </summary>
    internal class VideoSearchDockPaneViewModel : DockPane
    {
        /// <summary>
        /// Set once in a constructor and used for every search, cancel, and result fetch.
        /// </summary>
        private readonly IVideoSearch _videoSearch = null;

        public ObservableCollection<string> InputFiles { get; } = new ObservableCollection<string>();
       
        private string _inputFilename;

        private bool _searchByExtent = false;
        private bool _currentMapExtent = true;
        private bool _boundingBox = false;
        private Internal.DesktopService.WKSPoint _ul;
        private Internal.DesktopService.WKSPoint _lr;
        private bool _featureLayer = false;
        private ObservableCollection<BasicFeatureLayer> _featureLayeres;
        private BasicFeatureLayer _selectedFeatureLayer;

        /// <summary>
        /// Defaults to 365 days before the pane model was built, and is applied only when
        /// SearchByDate is true.
        /// </summary>
        public DateTime StartDate { get; set; } = DateTime.Now - new TimeSpan(365, 0, 0, 0);
        public DateTime EndDate { get; set; } = DateTime.Now;
        /// <summary>
        /// Each result holds a video path, then the begin and end offsets of the matching span
        /// within that video.
        /// </summary>
        public ObservableCollection<Tuple<string, TimeSpan /* Begin */, TimeSpan /* End */>> Results { get; } = new ObservableCollection<Tuple<string, TimeSpan /* Begin */, TimeSpan /* End */>>();

        private SearchState _searchState;

        public VideoSearchDockPaneViewModel()
        {
            if (!FullMotionVideoModule.HasImageAnalystLicense)
                throw new InvalidOperationException(LocalResources.FMVNotificationResources.NoIAELicenseShort);

            // Subscrie to ActiveToolChange events
            ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);

            _videoSearch = new VideoSearch();
        }

        /// <summary>
        /// Takes the search implementation from the caller instead of creating a VideoSearch.
        /// </summary>
        public VideoSearchDockPaneViewModel(IVideoSearch videoSearch)
        {
            if (!FullMotionVideoModule.HasImageAnalystLicense)
                throw new InvalidOperationException(LocalResources.FMVNotificationResources.NoIAELicenseShort);

            // Subscrie to ActiveToolChange events
            ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);

            _videoSearch = videoSearch;
        }

        /// <summary>
        /// The index is bounds-checked on removal, so -1 or a stale index after a removal does
        /// nothing.
        /// </summary>
        public int SelectedFileIndex { get; set; }
        /// <summary>
        /// Read by AddData only when no path is typed: 0 opens a folder browser, 1 a video browser,
        /// 2 a feature class browser, and any other value adds nothing.
        /// </summary>
        public int FolderOrVideoSelector { get; set; }

        public string InputFilename
        {
            get => _inputFilename;
            set => SetProperty(ref _inputFilename, value, () => InputFilename);
        }

        public ICommand AddDataCmd => new RelayCommand(AddData);
        private void AddData()
        {
            // A typed path wins over the browser choice, and InputFilename is cleared afterwards
            // on either branch.
            if (InputFilename != null && InputFilename.Length > 0)
                AddPath(InputFilename);
            else
                switch (FolderOrVideoSelector)
                {
                    case 0:
                        AddFolders();
                        break;
                    case 1:
                        AddVideos();
                        break;
                    case 2:
                        AddFeatureClasses();
                        break;
                    default:
                        break;
                }

            InputFilename = null;
        }

        /// <summary>
        /// Drops duplicates by exact, case-sensitive string match, and swallows any exception the
        /// add raises.
        /// </summary>
        private void AddPath(string s)
        {
            try
            {
                foreach (string ss in InputFiles)
                    if (s == ss)
                        return;
                InputFiles.Add(s);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Paths are added only when the dialog returns true, and each goes through AddPath, so
        /// items already in the list are skipped.
        /// </summary>
        private void AddVideos()
        {
            BrowseEnvironment be = new BrowseEnvironment(ItemFilters.Videos) { Title = LocalResources.FMVVideoSearchResources.AddVideos, IsSaveMode = false, IsMultipleSelect = true };
            if (BrowseDialog.ShowDialog(be).Value)
                foreach (IItemInternal ib in be.SelectedItems)
                    if (ib != null)
                        AddPath(ib.ItemInfoValue.catalogPath);
        }

        private void AddFolders()
        {
            BrowseEnvironment be = new BrowseEnvironment(ItemFilters.Folders) { Title = LocalResources.FMVVideoSearchResources.AddFolders, IsSaveMode = false, IsMultipleSelect = true };
            if (BrowseDialog.ShowDialog(be).Value)
                foreach (IItemInternal ib in be.SelectedItems)
                    if (ib != null)
                        AddPath(ib.ItemInfoValue.catalogPath);
        }

        private void AddFeatureClasses()
        {
            BrowseEnvironment be = new BrowseEnvironment(ItemFilters.FeatureClasses_All) { Title = LocalResources.FMVVideoSearchResources.AddFeatureClasses, IsSaveMode = false, IsMultipleSelect = true };
            if (BrowseDialog.ShowDialog(be).Value)
                foreach (IItemInternal ib in be.SelectedItems)
                    if (ib != null)
                        AddPath(ib.ItemInfoValue.catalogPath);
        }

        public ICommand RemoveCmd => new RelayCommand(RemoveFilesOrFolders);
        private void RemoveFilesOrFolders()
        {
            // For example, with three inputs and SelectedFileIndex 3, nothing is removed.
            if (0 <= SelectedFileIndex && SelectedFileIndex < InputFiles.Count)
                InputFiles.RemoveAt(SelectedFileIndex);
        }

        public bool SearchByExtent
        {
            get => _searchByExtent;
            set => SetProperty(ref _searchByExtent, value, () => SearchByExtent);
        }

        /// <summary>
        /// Search reads CurrentMapExtent, then BoundingBox, then FeatureLayer, so the first true
        /// flag decides the geometry when more than one is set.
        /// </summary>
        public bool CurrentMapExtent
        {
            get => _currentMapExtent;
            set => SetProperty(ref _currentMapExtent, value, () => CurrentMapExtent);
        }

        public bool BoundingBox
        {
            get => _boundingBox;
            set => SetProperty(ref _boundingBox, value, () => BoundingBox);
        }

        public Internal.DesktopService.WKSPoint ExtentUpperLeft
        {
            get => _ul;
            set => SetProperty(ref _ul, value, () => ExtentUpperLeft);
        }

        public Internal.DesktopService.WKSPoint ExtentLowerRight
        {
            get => _lr;
            set => SetProperty(ref _lr, value, () => ExtentLowerRight);
        }

        public bool FeatureLayer
        {
            get => _featureLayer;
            set
            {
                SetProperty(ref _featureLayer, value, () => FeatureLayer);
                // Only turning the flag on rebuilds the list from the active map. With no active
                // map view or map, the earlier list stays.
                if (_featureLayer)
                {
                    IReadOnlyList<Layer> IRL = FullMotionVideoModule.InternalMappingModule.ActiveMapView?.Map?.GetLayersAsFlattenedList();
                    if (IRL != null)
                    {
                        // Only FeatureLayer instances are kept, and a NullFeatureLayer is placed
                        // at index 0 to stand for the current selection on every feature layer.
                        FeatureLayers = new ObservableCollection<BasicFeatureLayer>(IRL.OfType<FeatureLayer>().Cast<BasicFeatureLayer>());
                        FeatureLayers.Insert(0, new NullFeatureLayer());
                    }
                }
                // A selection is only filled in when none exists, so an earlier choice stays even
                // after the list is rebuilt.
                SelectedFeatureLayer ??= FeatureLayers?.FirstOrDefault();
            }
        }

        public ObservableCollection<BasicFeatureLayer> FeatureLayers
        {
            get => _featureLayeres;
            set => SetProperty(ref _featureLayeres, value, () => FeatureLayers);
        }

        public BasicFeatureLayer SelectedFeatureLayer
        {
            get => _selectedFeatureLayer;
            set => SetProperty(ref _selectedFeatureLayer, value, () => SelectedFeatureLayer);
        }

        public bool SearchByDate { get; set; }

        public int ResultsIndex { get; set; }

        public ICommand SearchCmd => new RelayCommand(SearchButton);

        /// <summary>
        /// The button does one of two things: from Idle it runs a search, and from Searching it
        /// requests a cancel. Exceptions are caught here because this method is async void.
        /// </summary>
        private async void SearchButton()
        {
            try
            {
                switch (SearchState)
                {
                    case SearchState.Idle:
                        await Search();
                        break;
                    case SearchState.Searching:
                        await Cancel();
                        break;
                    case SearchState.Canceling:
                        break;
                }
            }
            catch (Exception ex)
            {
                GeneralUtil.NotifyOnException(ex);
            }
            finally
            {
                // Runs on every branch, including the Canceling no-op, so each click ends with the
                // state set back to Idle.
                SearchState = SearchState.Idle;
            }
        }

        /// <summary>
        /// Canceling is set before awaiting, so a further click while the cancel is in flight does
        /// nothing.
        /// </summary>
        private async Task Cancel()
        {
            SearchState = SearchState.Canceling;
            await _videoSearch.CancelSearch();
        }

        /// <summary>
        /// Clears old results, sets geometry and time filters on the search object, starts it over
        /// InputFiles, then pulls results until GetNextResult returns null.
        /// </summary>
        private async Task Search()
        {
            SearchState = SearchState.Searching;
            Results.Clear();

            // Reset first so a geometry from an earlier search does not carry over when the extent
            // option is off or yields nothing.
            _videoSearch.Geometry = null;
            if (SearchByExtent)
            {
                if (CurrentMapExtent)
                    _videoSearch.Geometry = FullMotionVideoModule.InternalMappingModule.ActiveMapView?.GetExtent();
                else if (BoundingBox)
                    _videoSearch.Geometry = await QueuedTask.Run(async () =>
                    {
                        // Builds xmin and xmax from the two X values and ymin and ymax from the
                        // two Y values. For example, upper left (10,50) and lower right (20,40)
                        // give the envelope 10,40 to 20,50, in the map's spatial reference or
                        // WGS84 when there is no map view.
                        double x1 = ExtentUpperLeft.X;
                        double y1 = ExtentLowerRight.Y;
                        double x2 = ExtentLowerRight.X;
                        double y2 = ExtentUpperLeft.Y;
                        SpatialReference mapSR = FullMotionVideoModule.InternalMappingModule.ActiveMapView?.SpatialReference;
                        mapSR ??= await VideoUtil.GetWGS84SpatialReferenceAsync();
                        return EnvelopeBuilder.CreateEnvelope(x1, y1, x2, y2, mapSR);
                    });
                else if (FeatureLayer)
                    _videoSearch.Geometry = await QueuedTask.Run(async () =>
                     {
                         // Starts empty and grows by union with each feature shape the cursor
                         // yields.
                         Geometry g = null;

                         // just use the shape (a geometry).  Don't use the full feature, because it contains all the attributes.  That's a waste
                         // of data.  If rc.Current returns something else, then it's either something that doesn't have a shape (not expected with 
                         // a feature
                         void AddShapes(ArcGIS.Core.Data.RowCursor cursor)
                         {
                             while (cursor.MoveNext())
                             {
                                 // Rows that are not features, or that have no geometry, are
                                 // skipped.
                                 if (cursor.Current is ArcGIS.Core.Data.Feature f && f.GetShape() is Geometry ga)
                                 {
                                     try
                                     {
                                         // If a union throws, the shape is dropped and the
                                         // geometry built so far is kept.
                                         g = g is null ? ga : GeometryEngine.Instance.Union(g, ga);
                                     }
                                     catch (Exception) { }
                                 }
                             }
                         }

                         // The NullFeatureLayer choice unions the selected features of every
                         // feature layer in the active map. A real layer unions all of its
                         // features.
                         if (SelectedFeatureLayer is NullFeatureLayer)
                         {
                             var IEFL = FullMotionVideoModule.InternalMappingModule.ActiveMapView?.Map?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();
                             if (IEFL != null)
                                 foreach (var FL in IEFL)
                                 {
                                     // Passing true requests a recycling cursor, and each
                                     // selection and cursor is disposed once its shapes are read.
                                     using (var sel = FL.GetSelection())
                                     using (var rc = sel.Search(null, true))
                                         AddShapes(rc);
                                 }
                         }
                         else if (SelectedFeatureLayer is FeatureLayer FL)
                         {
                             using (var rc = FL.Search())
                                 AddShapes(rc);
                         }
                         else g = null;

                         // With no shapes found, the search gets a null geometry and no projection
                         // is tried.
                         if (g is null)
                             return g;
                         
                         // The union is projected into the map's spatial reference, falling back
                         // to WGS84 when no map view is active.
                         SpatialReference mapSR = FullMotionVideoModule.InternalMappingModule.ActiveMapView?.SpatialReference;
                         mapSR ??= await VideoUtil.GetWGS84SpatialReferenceAsync();

                         return GeometryEngine.Instance.Project(g, mapSR);
                     });
            }

            // With the date filter off, both times are set to null so an earlier range is not
            // reused.
            if (SearchByDate)
            {
                _videoSearch.StartTime = StartDate;
                _videoSearch.EndTime = EndDate;
            }
            else
            {
                _videoSearch.StartTime = null;
                _videoSearch.EndTime = null;
            }

            await _videoSearch.BeginSearch(InputFiles);

            // Each result is added as soon as it arrives, so the list fills while the search is
            // still running.
            var IAVI = await _videoSearch.GetNextResult();
            while (IAVI != null)
            {
                Results.Add(IAVI);
                IAVI = await _videoSearch.GetNextResult();
            }
        }

        public SearchState SearchState
        {
            get => _searchState;
            set => SetProperty(ref _searchState, value, () => SearchState);
        }

        public ICommand AddToCurrentMapCmd => new RelayCommand(AddToCurrentMap);

        private void AddToCurrentMap()
        {
            if (0 <= ResultsIndex && ResultsIndex < Results.Count)
                AddToCurrentMap(Results[ResultsIndex]);
        }

        /// <summary>
        /// Opens a result's video on the active map, or adds it to the map first, then waits for
        /// its playback view model so it can cue the begin and end span. Does nothing when there is
        /// no active map.
        /// </summary>
        public static async void AddToCurrentMap(Tuple<string, TimeSpan /* Begin */, TimeSpan /* End */> result)
        {
            if (FullMotionVideoModule.InternalMappingModule?.ActiveMapView?.Map is Map m)
            {
                string path = result.Item1;
                TimeSpan begin = result.Item2;
                TimeSpan end = result.Item3;

                // The pair's Key is the Video and its Value is the pane view model, which may be
                // null when the video is known but its pane is closed.
                var v = FullMotionVideoModule.Current.FindVideoItem(path, m.URI);

                // NOTE:  We check for a null Video object rather than a null Vpevm object.  The Video object lives longer than the Vpevm object.  
                // This was causing an error when we import a video we had previously had open but closed on an earlier map.  This is a memory/forgotten
                // actions failure -- in general, we shouldn't be trying to use an old Vpevm object -- but we've likely left references to it all over the
                // place and we don't want to take the time to go through everything and have it get missing or stale

                if (v.Key is Video V)
                {
                    // An existing pane is reused as is. A pane is created only when the video is
                    // known but has none.
                    if (v.Value is null)
                        VideoPaneViewModel.CreatePane(V);
                }
                else
                {
                    // Item info is looked up from the path, and the item is added to the map with
                    // -1 as its position. When no info is found, a message is shown and the method
                    // ends.
                    ESRI.ArcGIS.ItemIndex.ItemInfoValue? IIV = await ItemInfoHelper.GetItemInfoValueAsync(path);

                    // if map doesn't have this video, try to add it
                    if (IIV != null)
                        await ((IInternalMap)m).AddItemInfosAsync(new ItemInfoValue[] { IIV.GetValueOrDefault() }, -1);
                    else
                    {
                        // Something I hate to have to do -- we can't load the file, and we haven't thought of a more specific error message
                        DialogManager.ShowMessageBox(LocalResources.FMVNotificationResources.LoadingErrorMessageGeneral,
                            LocalResources.FMVNotificationResources.LoadingErrorMessageTitle,
                            MessageBoxButton.OK, MessageBoxImage.Information);

                        return;
                    }
                }

                // delay and see if it has shown up
                for (int i = 0; i < 30; i++)
                {
                    // Polls up to 30 times with a 500 ms pause, about 15 seconds in all. It stops
                    // at the first match, sets the viewport to the span and seeks to its start. If
                    // the video never appears, nothing else happens.
                    v = FullMotionVideoModule.Current.FindVideoItem(path, m.URI);
                    if (v.Key is Video V2 && v.Value?.VideoPlaybackVM is VideoPlaybackViewModel VPVM)
                    {
                        VPVM.SetViewport(begin, end);
                        V2.SeekTo(begin, true);
                        break;
                    }
                    await Task.Delay(500);
                }
            }
        }

        public ICommand ExportClipCmd => new RelayCommand(ExportClip);

        /// <summary>
        /// Writes the selected result's span to a new file, with the output name taken from
        /// VideoUtil and the work done on a background task.
        /// </summary>
        private async void ExportClip()
        {
            if (ResultsIndex < 0 || ResultsIndex >= Results.Count)
                return;

            string inputPath = Results[ResultsIndex].Item1;
            TimeSpan begin = Results[ResultsIndex].Item2;
            TimeSpan end   = Results[ResultsIndex].Item3;
            string outputPath = null;
            try
            {
                // If naming throws, outputPath stays null and the check below ends the export.
                outputPath = VideoUtil.GetFilenameForSlice(inputPath, begin, end);
            }
            catch(Exception ex)
            {
                GeneralUtil.NotifyOnException(ex);
            }
            // A null, empty, or whitespace name stops the export before any player is created.
            if (string.IsNullOrWhiteSpace(outputPath))
                return;

            await BackgroundTask.Run(() =>
            {
                AvDLL.Player PlayerOne = null;
                try
                {
                    // The player is built with no video receiver, so the file is loaded only to be
                    // sliced. Load gets a 5000 timeout argument, and a failed load ends the task
                    // quietly.
                    PlayerOne = new Player(Video.License, (IVideoReceiver)null, null);
                    if (!PlayerOne.Load(inputPath, false, false, 5000))
                        return;
                    // Offsets are converted to whole milliseconds with rounding to nearest, ties
                    // to even. For example, 12.5 ms becomes 12 and 13.5 ms becomes 14.
                    PlayerOne.Slice(outputPath, Convert.ToInt64(begin.TotalMilliseconds), Convert.ToInt64(end.TotalMilliseconds), false);
                }
                catch (Exception ex)
                {
                    GeneralUtil.NotifyOnException(ex);
                }
                finally
                {
                    // Destroy runs whether the load, the slice, or neither failed.
                    PlayerOne?.Destroy();
                }
            });
        }

        public ICommand ActivateSearchBoxCmd => new RelayCommand(ActivateSearchBox);

        /// <summary>
        /// Makes the search-box tool current. Leaving it later causes OnActiveToolChanged to
        /// unsubscribe from its box events.
        /// </summary>
        internal void ActivateSearchBox()
        {
            FrameworkApplication.SetCurrentToolAsync("esri_fullmotionvideo_searchBox");
        }

        internal void DeactivateSearchBox()
        {
            FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
        }

        private VideoSearchBoxTool _searchTool;

        /// <summary>
        /// Stores the tool and subscribes to its box selection. A null tool clears the field and
        /// subscribes to nothing.
        /// </summary>
        internal void OnSearchBoxToolActivate(VideoSearchBoxTool tool)
        {
            if ((_searchTool = tool) != null)
                _searchTool.VideoSearchBoxSelected += OnSearchBoxSelected;
        }

        /// <summary>
        /// Turns a drawn box into the bounding-box extent, switches the extent mode to it, and
        /// returns to the explore tool.
        /// </summary>
        internal void OnSearchBoxSelected(object sender, Tuple<Internal.DesktopService.WKSPoint, Internal.DesktopService.WKSPoint> points)
        {
            if (_searchTool != null)
            {
                // Corners are normalized so any drag direction works. For example, points (20,40)
                // and (10,50) give upper left (10,50) and lower right (20,40).
                ExtentUpperLeft = new Internal.DesktopService.WKSPoint() { X = Math.Min(points.Item1.X, points.Item2.X), Y = Math.Max(points.Item1.Y, points.Item2.Y) };
                ExtentLowerRight = new Internal.DesktopService.WKSPoint() { X = Math.Max(points.Item1.X, points.Item2.X), Y = Math.Min(points.Item1.Y, points.Item2.Y) };
                // FeatureLayer is left as it is, but BoundingBox is checked before it in Search,
                // so the drawn box is used.
                SearchByExtent = true;
                CurrentMapExtent = false;
                BoundingBox = true;
                DeactivateSearchBox();
            }
        }

        /// <summary>
        /// Any other tool becoming current drops the handler and the tool reference, so each
        /// activation adds one handler and not more.
        /// </summary>
        private void OnActiveToolChanged(ToolEventArgs e)
        {
            if (e.CurrentID != "esri_fullmotionvideo_searchBox" && _searchTool != null)
            {
                _searchTool.VideoSearchBoxSelected -= OnSearchBoxSelected;
                _searchTool = null;
            }
        }

        /// <summary>
        /// A placeholder entry that Search treats as "use the selected features of every feature
        /// layer". Its Name hides the base member to show a localized label.
        /// </summary>
        private class NullFeatureLayer : BasicFeatureLayer
        {
            new public string Name => LocalResources.FMVVideoSearchResources.SelectedFeatures;
        }
    }
}
