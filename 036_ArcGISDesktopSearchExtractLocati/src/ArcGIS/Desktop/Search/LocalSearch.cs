/*
 * Runs item-index searches for one set of search options. Each search builds two lists of query
 * parameters, one for local indexes and one for global indexes. The parameters cover type filters,
 * a browse-dialog filter, catalog paths with exclusions, an optional bounding box and the caller's
 * own parameters. A high-priority background task then queues index builds for project content
 * that is not yet indexed, and the searcher runs. If indexing was queued or is still running, a
 * dispatcher timer replays the same search until nothing is left to index. Static fields (start
 * records per token, admin index paths, drive and index-path caches, the global folder map) are
 * shared by every instance.
 */
using ArcGIS.Core.Threading.Tasks;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Search.Utilities;

using ESRI.ArcGIS.ItemIndex;
using ESRI.ArcGIS.Internal.ItemIndex;

using IndexingServiceContract;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;


namespace ArcGIS.Desktop.Search
{
  internal class LocalSearch : IDisposable
  {
    /// <summary>
    /// Shared by all instances and filled lazily by the IndexingConfigurationService property on
    /// its first successful lookup.
    /// </summary>
    static private IIndexingConfigurationService _indexingConfigService = null;

    /// <summary>
    /// One searcher per instance; each SearchAsync resets its target, callback and index folder
    /// arrays before running it.
    /// </summary>
    private ItemIndexSearcher _searcher = new ItemIndexSearcher();
    /// <summary>
    /// Index folders searched as local indexes. GetLocalIndexPaths builds this list, and
    /// GetCatalogPathConstraints can append network and global index folders to it through its ref
    /// parameter.
    /// </summary>
    private List<string> _localIndexPaths;
    /// <summary>
    /// Index folders searched as global indexes. Global query parameters are added only while this
    /// list is non-empty.
    /// </summary>
    private List<string> _globalIndexPaths;

    private bool _disposed = false;
    private ISearchOptions _searchOptions;

    /// <summary>
    /// Search text replayed on each timer tick; it is stored only when SetSearchTimer arms the
    /// timer.
    /// </summary>
    private string _lastSearchText = string.Empty;

    /// <summary>
    /// Null until indexing is first pending; OnSearchCancelled stops it and clears it, while
    /// SetSearchTimer only stops it.
    /// </summary>
    private DispatcherTimer _timer;

    /// <summary>
    /// Rebuilt by every SearchAsync and reused unchanged by the timer's repeated searches.
    /// </summary>
    private List<KeyValuePair<string, string>> _localQueryParameters = new List<KeyValuePair<string, string>>();
    private List<KeyValuePair<string, string>> _globalQueryParameters = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// Pairs of (raw effective path, original input path) collected by PreProcessPath and handed to
    /// the searcher.
    /// </summary>
    private List<KeyValuePair<string, string>> _pathsToBeUpdated = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// Last result of PrepareIndexAsync. True means a build was queued or a target is still being
    /// indexed, which keeps the timer alive and reports the search as not completed.
    /// </summary>
    private bool _somethingToBeIndexed = false;

    /// <summary>
    /// Set in PrepareIndexAsync when searching the current project and passed along in every
    /// refresh event.
    /// </summary>
    private bool _isSearchingProject = false;

    /// <summary>
    /// Set during PrepareIndexAsync but read by GetTypeIDConstraints in SearchAsync before
    /// PrepareIndexAsync runs. A value set during one search therefore shapes the typeid filter of
    /// the next SearchAsync on this instance.
    /// </summary>
    private string[] _includingTypeIDs = new string[] { };

    private string[] _excludingTypeIDs = new string[] { };

    /// <summary>
    /// Comma-split list from the configuration service. It feeds the negated catalog-path parameter
    /// and IsQualifiedCatalogPath.
    /// </summary>
    private string[] _excludedFolders = new string[] { };

    /// <summary>
    /// Keys double as the names of the project containers that PrepareIndexAsync and
    /// GetCatalogPathConstraints handle generically; values are the type IDs a container search is
    /// limited to.
    /// </summary>
    private Dictionary<string, string[]> _includedTypeIDs = new Dictionary<string, string[]>(){{"Map", new string[] {"cim_map_map", "cim_map_scene", "cim_map_globe",
                                                                                                                      "cim_map_basemap", "cim_map_stereo", "cim_map_networkDiagram",
                                                                                                                      "cim_map_linkChart", "cim_layer", "cim_standalonetable"}},
                                                                                              {"Layout", new string[]{"cim_layout"}},
                                                                                              {"Report", new string[]{"cim_report"}},
                                                                                              {"Task", new string[]{"taskItem"}},
                                                                                              {"ServerConnection", new string[]{"serverConnection_ags", "serverConnection_wms",
                                                                                                                                "serverConnection_wmts", "serverConnection_wcs","serverConnection_wfs","serverConnection_ogcapi"}},
                                                                                              {"Notebook", new string[]{"file_ipynb"}},
                                                                                              {"CloudStorageConnection", new string[]{"cloudStorageConnection_acs"}},
                                                                                              {"BimCloudContainer", new string[]{"bimCloud_connection"}},
                                                                                              {"BigDataContainer", new string[]{"file_bigdata", "file_mfc"}}};

    /// <summary>
    /// The only exclusion list, used by every branch that sets ExcludingTypeIDs.
    /// </summary>
    private Dictionary<string, string[]> _excludedTypeIDs = new Dictionary<string, string[]>() { { "default", new string[] {"toolset", "toolset_fgdb", "toolset_egdb",
                                                                                                                              "raster_band_file", "raster_band_fgdb", "raster_band_egdb"} } };

    /// <summary>
    /// Start record per search token, shared across instances. SearchAsync resets the entry to 0,
    /// SearchMoreAsync sets it to the next start, and InternalSearchAsync reads it for the current
    /// token.
    /// </summary>
    static private Dictionary<string, int> _startRecords = new Dictionary<string, int>();
    /// <summary>
    /// Overwritten at the start of each SearchAsync from the catalog module's current selection.
    /// </summary>
    private static ESRI.ArcGIS.ItemIndex.QuerySpatialOperation _spatialOperation = ESRI.ArcGIS.ItemIndex.QuerySpatialOperation.kIntersect;
    /// <summary>
    /// Admin index folders, read at most once per process and reused by every later
    /// GetGlobalIndexFolders call.
    /// </summary>
    private static string _indexPathsFromAdmin = string.Empty;
    private static string _bbox = string.Empty;

    static bool _bAdminSettingsLoaded = false;

    /// <summary>
    /// Cache of drive root to UNC root used by GetAdjustedPath; access is under a lock on the
    /// dictionary.
    /// </summary>
    private static Dictionary<string, string> _driveDict = new Dictionary<string, string>();
    /// <summary>
    /// Cache of UNC path to index path used by PreProcessPath; only non-empty index paths are
    /// stored, so a path with no configured index is looked up again each time.
    /// </summary>
    private static Dictionary<string, string> _indexDict = new Dictionary<string, string>();
    /// <summary>
    /// Global folder mapped to its index folder. Static, so each new instance clears and refills it
    /// for all instances.
    /// </summary>
    private static Dictionary<string, string> _globalFolderDict = new Dictionary<string, string>();

    /// <summary>
    /// GetLocalIndexPaths must run before GetGlobalIndexFolders, which skips entries already in the
    /// local list. The global folder loop below relies on both lists existing.
    /// </summary>
    internal LocalSearch(ISearchOptions searchOptions)
    {
      _searchOptions = searchOptions;

      GetLocalIndexPaths();
      GetGlobalIndexFolders();

      // Global Folders (if any)
      _globalFolderDict.Clear();
      // Format is comma-separated "folder|indexfolder" entries. "A|B,C|D" maps A to B and C to D
      // and adds B and D to the global index list. An entry without '|' is ignored, and a repeated
      // folder keeps its last index folder.
      string globalFolders = ArcGIS.Desktop.Search.Properties.Settings.Default.GlobalFolders;
      if (!string.IsNullOrEmpty(globalFolders))
      {
        char[] delimiters = { ',' };
        string[] surrogates = globalFolders.Split(delimiters);
        foreach (string surrogate in surrogates)
        {
          char[] surrogate_delimiters = { '|' };
          string[] pairs = surrogate.Split(surrogate_delimiters);
          if (pairs.Length > 1)
          {
            // The folder is mapped even when its index folder is empty; only non-empty index
            // folders not already in either list become global index paths.
            _globalFolderDict[pairs[0]] = pairs[1];
            if (!_globalIndexPaths.Contains(pairs[1]) && !_localIndexPaths.Contains(pairs[1]) && !string.IsNullOrEmpty(pairs[1]))
              _globalIndexPaths.Add(pairs[1]);
          }
        }
      }

      // Excluded Folders (if any)
      string folders = IndexingConfigurationService.GetExcludedFoldersFromUser("*");
      // An empty or null result leaves the exclusion array empty.
      if (!string.IsNullOrEmpty(folders))
      {
        char[] delimiters = { ',' };
        _excludedFolders = folders.Split(delimiters);
      }

      // Lets a cancellation stop pending timer replays; only an explicit Dispose removes this
      // subscription.
      SearchCancelledEvent.Subscribe(OnSearchCancelled);
    }


    /// <summary>
    /// Dispose(false) only sets the disposed flag, so a finalized instance never unsubscribes.
    /// </summary>
    ~LocalSearch()
    {
      // Finalizer calls Dispose(false)
      Dispose(false);
    }


    // Implement IDisposable.
    public void Dispose()
    {
      Dispose(true);
    }


    /// <summary>
    /// Only the first Dispose(true) call unsubscribes and suppresses finalization; later calls just
    /// set the flag again.
    /// </summary>
    private void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!this._disposed)
      {
        // If disposing equals true, dispose all managed 
        // and unmanaged resources.
        if (disposing)
        {
          // Dispose managed resources.
          SearchCancelledEvent.Unsubscribe(OnSearchCancelled);
          // Finalization is suppressed only after the event subscription has been removed.
          GC.SuppressFinalize(this);
        }
      }
      _disposed = true;
    }


    /// <summary>
    /// Acts only while a timer exists. It stops and drops the timer and reports completion so
    /// listeners stop waiting for further replays.
    /// </summary>
    private void OnSearchCancelled(SearchCancelledEventArgs obj)
    {
      if (_timer != null)
      {
        _timer.Stop();
        _timer = null;
        RefreshSearchResultsEvent.Publish(new RefreshSearchResultsEventArgs() { SearchCompleted = true, IsSearchingProject = _isSearchingProject });
      }
    }


    /// <summary>
    /// Looks up the service once, then reloads its saved configuration on every access. If the
    /// reload throws, this access returns null while the cached field keeps the service, so the
    /// next access retries the reload.
    /// </summary>
    static internal IIndexingConfigurationService IndexingConfigurationService
    {
      get
      {
        if (_indexingConfigService == null)
          _indexingConfigService = ServiceManager.Find<IIndexingConfigurationService>();
        if (_indexingConfigService != null)
        {
          try
          {
            _indexingConfigService.LoadSavedConfiguration();
          }
          catch (Exception e)
          {
            System.Diagnostics.Trace.WriteLine(e.Message);
            return null;
          }
        }
        return _indexingConfigService;
      }
    }


    private void FireSearchCompletedEvent()
    {
      // Completion is reported as false while indexing is pending, true otherwise.
      RefreshSearchResultsEvent.Publish(new RefreshSearchResultsEventArgs() { SearchCompleted = _somethingToBeIndexed ? false : true, IsSearchingProject = _isSearchingProject });
    }


    /// <summary>
    /// Called after every searcher run. If nothing is pending, it stops any timer, reports
    /// completion and returns. Otherwise it reports not completed and ticks after 1 s the first
    /// time, then every 3 s. For example, a first search queues a build and a tick 1 s later
    /// replays it. While indexing continues the replays come every 3 s, and the run where
    /// PrepareIndexAsync returns false stops the timer.
    /// </summary>
    private void SetSearchTimer(string searchText)
    {
      if (_timer != null && _somethingToBeIndexed == false)
        _timer.Stop();

      FireSearchCompletedEvent();

      if (_somethingToBeIndexed == false)
        return;

      if (_timer == null)
      {
        _timer = new DispatcherTimer();
        _timer.Interval = TimeSpan.FromSeconds(1);
        _timer.Tick += OnTimeTick;
        _timer.Start();
      }
      else
      {
        // A stopped timer left from an earlier search is also restarted here with the 3 s
        // interval.
        _timer.Interval = TimeSpan.FromSeconds(3);
        _timer.Start();
      }

      _lastSearchText = searchText;
    }


    /// <summary>
    /// Replays with fromTimer true, so PrepareIndexAsync only re-checks indexing status and does
    /// not start builds again. InternalSearchAsync catches its own exceptions.
    /// </summary>
    private async void OnTimeTick(object sender, EventArgs e) // async void: Fire and Forget!!!
    {
      await InternalSearchAsync(_lastSearchText, true);
    }


    public string[] IncludingTypeIDs
    {
      get { return _includingTypeIDs; }
      set { _includingTypeIDs = value; }
    }


    public string[] ExcludingTypeIDs
    {
      get { return _excludingTypeIDs; }
      set { _excludingTypeIDs = value; }
    }


    /// <summary>
    /// Builds the parameter lists in a fixed order (typeid, browsedialogonly, catalog path and
    /// exclusions, spatial filter, caller parameters), points the searcher at the index folders and
    /// then runs the search.
    /// </summary>
    public async Task SearchAsync(string searchText)
    {
      // Prefine some passed-in variables
      _bbox = ArcGIS.Desktop.Internal.Catalog.GeoDatabaseModule.Current.GetSelectedBoundingBox();
      _spatialOperation = ArcGIS.Desktop.Internal.Catalog.GeoDatabaseModule.Current.GetSelectedSpatialOperation();

      // Starts paging for this token from the first record.
      _startRecords[_searchOptions.Token] = 0;
      _searcher.TargetURI = _searchOptions.TargetURI;
      _searcher.Callback = _searchOptions.Callback;

      try
      {
        // Cleared in place because the timer replay reuses these same list instances.
        _localQueryParameters.Clear();
        _globalQueryParameters.Clear();
        _pathsToBeUpdated.Clear();

        GetTypeIDConstraints(searchText, ref _localQueryParameters, ref _globalQueryParameters);

        GetExtentionShowOptionConstraints(false, ref _localQueryParameters, ref _globalQueryParameters);

        // Returns false when no catalog path could be formed, for example a current-container
        // search with an unrecognised target. Any index folders found for the targets are appended
        // to this instance's local list and stay there.
        if (!GetCatalogPathConstraints(ref _localQueryParameters, ref _globalQueryParameters, ref _pathsToBeUpdated, ref _localIndexPaths))
        {
          // Reports completion without searching, so the UI does not wait for results.
          FireSearchCompletedEvent();
          return;
        }

        // Spatial filtering applies only when a box is selected and the operation is not kNone;
        // the global list gets it only when global indexes exist.
        if (!string.IsNullOrEmpty(_bbox) && _spatialOperation != ESRI.ArcGIS.ItemIndex.QuerySpatialOperation.kNone)
        {
          _localQueryParameters.Add(new KeyValuePair<string, string>("bbox", _bbox));
          _localQueryParameters.Add(new KeyValuePair<string, string>("spatialOperation", _spatialOperation.ToString()));
          if (_globalIndexPaths.Count > 0)
          {
            _globalQueryParameters.Add(new KeyValuePair<string, string>("bbox", _bbox));
            _globalQueryParameters.Add(new KeyValuePair<string, string>("spatialOperation", _spatialOperation.ToString()));
          }
        }
        // Taken after GetCatalogPathConstraints so that network and global index folders found for
        // the targets are searched too.
        _searcher.LocalIndexesFolders = _localIndexPaths.ToArray();
        _searcher.GlobalIndexesFolders = _globalIndexPaths.ToArray();

        AddQueryParamsFromSearchOptions(ref _localQueryParameters, ref _globalQueryParameters);
      }
      catch (Exception e)
      {
        // A failure is only traced; the search still runs with whatever parameters were collected
        // before it.
        System.Diagnostics.Trace.WriteLine(e.Message);
      }

      LogQuery(searchText, _localQueryParameters, _globalQueryParameters);

      await InternalSearchAsync(searchText);
    }


    /// <summary>
    /// Continues paging with the searcher as SearchAsync last configured it. Fetching all uses
    /// int.MaxValue as the count, and the new start is stored under the given token so later reads
    /// for that token see it.
    /// </summary>
    public async Task SearchMoreAsync(ISearchOptions searchOptions)
    {
      int nextCount = searchOptions.PageSize;
      if (searchOptions.IsFetchingAll)
        nextCount = int.MaxValue;

      _startRecords[searchOptions.Token] = searchOptions.NextStart;

      await _searcher.SearchMoreAsync(searchOptions.NextStart, nextCount, searchOptions.Token);
    }


    /// <summary>
    /// Returns without searching when there is no index folder at all or the configuration service
    /// is unavailable. Otherwise it prepares indexing, searches, then arms or stops the timer from
    /// the preparation result.
    /// </summary>
    private async Task InternalSearchAsync(string searchText, bool fromTimer = false)
    {
      try
      {
        if (_localIndexPaths.Count == 0 && _globalIndexPaths.Count == 0)
          return;

        if (IndexingConfigurationService == null)
          return; // Don't bother if the service is unavailable

        _somethingToBeIndexed = await PrepareIndexAsync(fromTimer);

        // The start record comes from the shared per-token map that SearchAsync or SearchMoreAsync
        // last set.
        await _searcher.SearchAsync(searchText, _searchOptions.IsPreBuiltQuery, _searchOptions.IsPaging, _startRecords[_searchOptions.Token],
                                _searchOptions.PageSize, _localQueryParameters, _globalQueryParameters, _pathsToBeUpdated, fromTimer, _searchOptions.Token);
        // Skipped when the search throws, so the timer state stays as it was.
        SetSearchTimer(searchText);
      }
      catch (Exception e)
      {
        // All failures are traced and swallowed, which the async void timer handler depends on.
        System.Diagnostics.Trace.WriteLine(e.Message);
      }
    }


    /// <summary>
    /// Runs only when logging is enabled with a log path. It appends a block such as "SearchText
    /// (sent): roads", then "Local Parameters:" followed by one "key: value" line per parameter,
    /// creating the log's directory first if needed.
    /// </summary>
    private void LogQuery(string searchText, List<KeyValuePair<string, string>> localParameters, List<KeyValuePair<string, string>> globalParameters)
    {
      if (localParameters == null || globalParameters == null || !_searchOptions.IsLoggingEnabled || string.IsNullOrEmpty(_searchOptions.LogPath))
        return;

      string log = "\n" + "SearchText (sent): " + searchText + "\n";

      if (localParameters.Count > 0)
      {
        log += "Local Parameters: \n";
        foreach (KeyValuePair<string, string> pair in localParameters)
        {
          log += pair.Key + ": " + pair.Value + "\n";
        }
      }

      if (globalParameters.Count > 0)
      {
        log += "Global Parameters: \n";
        foreach (KeyValuePair<string, string> pair in globalParameters)
        {
          log += pair.Key + ": " + pair.Value + "\n";
        }
      }

      string logPath = Path.GetDirectoryName(_searchOptions.LogPath);

      if (!Directory.Exists(logPath))
        Directory.CreateDirectory(logPath);

      using (StreamWriter sw = new StreamWriter(_searchOptions.LogPath, true))
        sw.WriteLine(log);
    }


    /// <summary>
    /// Caller parameters go last; the global list gets them only when global indexes exist.
    /// </summary>
    private void AddQueryParamsFromSearchOptions(ref List<KeyValuePair<string, string>> localParameters, ref List<KeyValuePair<string, string>> globalParameters)
    {
      localParameters.AddRange(_searchOptions.QueryParameters);
      if (_globalIndexPaths.Count > 0)
        globalParameters.AddRange(_searchOptions.QueryParameters);
    }


    /// <summary>
    /// Falls back to the resources index when the configuration names no index for the path.
    /// </summary>
    private string GetIndexPath(string inputUri)
    {
      string indexPath = IndexingConfigurationService.GetIndexPath(inputUri);
      if (string.IsNullOrEmpty(indexPath))
        indexPath = IndexingManager.ResourcesIndexPath;
      return indexPath;
    }


    /// <summary>
    /// Phase one, with indexing disabled: it only sets the type filters for the container and
    /// returns false, so no timer runs. Phase two, on a high-priority background task: it gathers
    /// index targets for the current project or container, queues builds unless this is a timer
    /// replay, and reports whether anything is pending.
    /// </summary>
    private async Task<bool> PrepareIndexAsync(bool bRepeated = false)
    {
      if (_searchOptions != null && !IndexingManager.IsIndexingEnabled(true)) // bring up the Indexing Manager dialog if not yet
      {
        if (_searchOptions.SearchContainer == SearchContainer.CurrentContainer)
        {
          if (_searchOptions.TargetURI == "Map" || _searchOptions.TargetURI == "Layout" ||
              _searchOptions.TargetURI == "Task" || _searchOptions.TargetURI == "Report")
          {
            // Map, Layout, Task and Report limit results to their item types. FolderConnection,
            // GDB and GP exclude the default types, and other known container keys limit to their
            // own types; an unknown target leaves both filters unchanged.
            IncludingTypeIDs = _includedTypeIDs[_searchOptions.TargetURI];
          }
          else if (_searchOptions.TargetURI == "FolderConnection")
          {
            ExcludingTypeIDs = _excludedTypeIDs["default"];
          }
          else if (_searchOptions.TargetURI == "GDB")
          {
            // Exclude page for stand-alone tables in a file gdb
            ExcludingTypeIDs = _excludedTypeIDs["default"];
          }
          else if (_searchOptions.TargetURI == "GP")
          {
            // Exclude page for raster inside gp toolboxes
            ExcludingTypeIDs = _excludedTypeIDs["default"];
          }
          else if (_includedTypeIDs.ContainsKey(_searchOptions.TargetURI))
          {
            IncludingTypeIDs = _includedTypeIDs[_searchOptions.TargetURI];
          }
        }
        else if (_searchOptions.SearchContainer == SearchContainer.CurrentProject)
        {
          ExcludingTypeIDs = _excludedTypeIDs["default"];
        }
        else if (_searchOptions.SearchContainer == SearchContainer.AbsolutePath)
        {
          // For an absolute path, the default exclusions apply only while that path has not yet
          // been indexed.
          if (!string.IsNullOrEmpty(_searchOptions.TargetURI) && !IndexingManager.HasBeenIndexed(_searchOptions.TargetURI))
          {
            ExcludingTypeIDs = _excludedTypeIDs["default"];
          }
        }
        // Nothing is reported pending, so SetSearchTimer will stop any timer.
        return false;
      }

      return await BackgroundTask.Run(TaskPriority.high, new Func<bool>(() =>
      {
        // Without an open project nothing is prepared and no timer runs.
        if (Project.Current == null)
          return false;

        IndexingManager.ProjectHasBeenAccessedBySearcher = true;

        // Clears the "option changed" setting when the service reports that server connections are
        // not skipped.
        if (Search.Properties.Settings.Default != null &&
            Search.Properties.Settings.Default.SkipServerConnectionOptionChanged &&
            !IndexingConfigurationService.GetSkipServerConnections())
        {
          ArcGIS.Desktop.Search.Properties.Settings.Default.SkipServerConnectionOptionChanged = false;
        }

        // The targets are joined and built only if some step reports pending work.
        bool bNeedToReindex = false;
        string projectPathTobeIndexed = string.Empty;
        List<string> targetsToBeIndexed = new List<string>();
        try
        {
          if (_searchOptions.SearchContainer == SearchContainer.CurrentProject)
          {
            _isSearchingProject = true;

            // Exclude page for raster inside gp toolboxes
            ExcludingTypeIDs = _excludedTypeIDs["default"];

            // This pattern ORs each step's result into the flag while still running every step for
            // the targets it adds.
            bool bSubResult = PrepareProjectIndex(ref targetsToBeIndexed, ref projectPathTobeIndexed);
            if (!bNeedToReindex)
              bNeedToReindex = bSubResult;

            // The home folder is queued when ShouldIndex says so. Otherwise, if it is not paused
            // and no step has found work yet, an indexing run still in progress for it keeps the
            // flag true.
            string indexFolder = GetIndexPath(Project.Current.HomeFolderPath);
            if (ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent)
            {
              if (ShouldIndex(Project.Current.HomeFolderPath, indexFolder, string.Empty))
              {
                bNeedToReindex = true;
                string entry = SearchUtils.GetPotentialEntry(Project.Current.HomeFolderPath, Project.Current.PhysicalPath, indexFolder);
                if (!targetsToBeIndexed.Contains(entry))
                  targetsToBeIndexed.Add(entry);
              }
              else if (!bNeedToReindex && !IndexingManager.IsPaused(Project.Current.HomeFolderPath))
                bNeedToReindex = IndexingConfigurationService.GetIsBeingIndexed(Project.Current.HomeFolderPath);
            }

            // Indexing toolboxes inside gp placeholder
            bSubResult = PrepareToolboxesIndex(ref targetsToBeIndexed);
            if (!bNeedToReindex)
              bNeedToReindex = bSubResult;

            // Each project container adds its valid, non-ignorable item paths to the targets as
            // plain paths, not through GetPotentialEntry.
            if (PrepareProjectContainerIndex("ServerConnection", ref targetsToBeIndexed))
              bNeedToReindex = true;

            if (PrepareProjectContainerIndex("Notebook", ref targetsToBeIndexed))
              bNeedToReindex = true;

            if (PrepareProjectContainerIndex("CloudStorageConnection", ref targetsToBeIndexed))
              bNeedToReindex = true;

            if (PrepareProjectContainerIndex("BimCloudContainer", ref targetsToBeIndexed))
              bNeedToReindex = true;

            if (PrepareProjectContainerIndex("BigDataContainer", ref targetsToBeIndexed))
              bNeedToReindex = true;

            // Indexing Folders placeholder
            bSubResult = PrepareFolderConnectionIndex(ref targetsToBeIndexed);
            if (!bNeedToReindex)
              bNeedToReindex = bSubResult;

            bSubResult = PrepareGlobalContentIndex(ref targetsToBeIndexed);
            if (!bNeedToReindex)
              bNeedToReindex = bSubResult;

            // Indexing Databases placeholder
            bSubResult = PrepareGDBConnectionIndex(ref targetsToBeIndexed);
            if (!bNeedToReindex)
              bNeedToReindex = bSubResult;

          }
          else if (_searchOptions.SearchContainer == SearchContainer.CurrentContainer)
          {
            // The current-container branch runs only the steps for the target type, with GDB and
            // GP also checking the project home folder.
            if (_searchOptions.TargetURI == "Map" || _searchOptions.TargetURI == "Layout" ||
                _searchOptions.TargetURI == "Task" || _searchOptions.TargetURI == "Report")
            {
              IncludingTypeIDs = _includedTypeIDs[_searchOptions.TargetURI];

              bool bSubResult = PrepareProjectIndex(ref targetsToBeIndexed, ref projectPathTobeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;
            }
            else if (_searchOptions.TargetURI == "FolderConnection")
            {
              ExcludingTypeIDs = _excludedTypeIDs["default"];

              bool bSubResult = PrepareFolderConnectionIndex(ref targetsToBeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;
            }
            else if (_searchOptions.TargetURI == "GDB")
            {
              string indexFolder = GetIndexPath(Project.Current.HomeFolderPath);
              if (ShouldIndex(Project.Current.HomeFolderPath, indexFolder, string.Empty))
              {
                bNeedToReindex = true;
                string entry = SearchUtils.GetPotentialEntry(Project.Current.HomeFolderPath, Project.Current.PhysicalPath, indexFolder);
                if (!targetsToBeIndexed.Contains(entry))
                  targetsToBeIndexed.Add(entry);
              }

              bool bSubResult = PrepareFolderConnectionIndex(ref targetsToBeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;

              // Exclude page for stand-alone tables in a file gdb
              ExcludingTypeIDs = _excludedTypeIDs["default"];

              bSubResult = PrepareGDBConnectionIndex(ref targetsToBeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;
            }
            else if (_searchOptions.TargetURI == "GP")
            {
              string indexFolder = GetIndexPath(Project.Current.HomeFolderPath);
              if (ShouldIndex(Project.Current.HomeFolderPath, indexFolder, string.Empty))
              {
                bNeedToReindex = true;
                string entry = SearchUtils.GetPotentialEntry(Project.Current.HomeFolderPath, Project.Current.PhysicalPath, indexFolder);
                if (!targetsToBeIndexed.Contains(entry))
                  targetsToBeIndexed.Add(entry);
              }

              bool bSubResult = PrepareFolderConnectionIndex(ref targetsToBeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;

              // Exclude page for raster inside gp toolboxes
              ExcludingTypeIDs = _excludedTypeIDs["default"];

              bSubResult = PrepareToolboxesIndex(ref targetsToBeIndexed);
              if (!bNeedToReindex)
                bNeedToReindex = bSubResult;
            }
            else if (_includedTypeIDs.ContainsKey(_searchOptions.TargetURI))
            {
              IncludingTypeIDs = _includedTypeIDs[_searchOptions.TargetURI];

              if (PrepareProjectContainerIndex(_searchOptions.TargetURI, ref targetsToBeIndexed))
                bNeedToReindex = true;
            }
          }
          else if (_searchOptions.SearchContainer == SearchContainer.AbsolutePath)
          {
            // Only a rooted, not yet indexed absolute path becomes a target itself; a non-rooted
            // target such as a CIMPATH value queues nothing.
            if (!string.IsNullOrEmpty(_searchOptions.TargetURI) && !IndexingManager.HasBeenIndexed(_searchOptions.TargetURI))
            {
              if (Path.IsPathRooted(_searchOptions.TargetURI))
              {
                ExcludingTypeIDs = _excludedTypeIDs["default"];
                bNeedToReindex = true;
                if (!targetsToBeIndexed.Contains(_searchOptions.TargetURI))
                  targetsToBeIndexed.Add(_searchOptions.TargetURI);
              }
            }
          }

          if (bNeedToReindex)
          {
            // Targets are joined with '|'; for example, ["A", "B"] becomes "A|B".
            string targetsToBeIndexedStr = string.Empty;
            foreach (string target in targetsToBeIndexed)
            {
              if (!string.IsNullOrEmpty(targetsToBeIndexedStr))
                targetsToBeIndexedStr += "|";
              targetsToBeIndexedStr += target;
            }

            // The targets with a projectPath won't be indexed (again) in re-index-when-activate scenario
            // so that the searcher will have a chance to take a look at the current index right-away, or
            // the user will be held back a second ...
            if (!bRepeated)
            {
              // Index project content first, admin/global paths follow
              if (!string.IsNullOrEmpty(projectPathTobeIndexed) && ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent)
              {
                // The project is built from its physical path first, then the managed-side-only
                // containers are indexed, and only then is the temporary project index copied over
                // the project index path.
                IndexingManager.BuildIndex(projectPathTobeIndexed, Project.Current.PhysicalPath, false, true, false); // now bCalledFromSearcher is false
                IndexingManager.IndexManagedSideOnlyProjectContainers(Project.Current);
                IndexingManager.CopyIndex(IndexingManager.TempProjectIndexPath, IndexingManager.ProjectIndexPath);
              }

              // All other targets go to the indexer in one combined build request.
              if (!string.IsNullOrEmpty(targetsToBeIndexedStr))
                IndexingManager.BuildIndex(targetsToBeIndexedStr, Project.Current.PhysicalPath, false, false, false);
            }
          }
        }
        catch (Exception e)
        {
          // A failure during preparation is traced, and whatever flag value was reached is still
          // returned.
          System.Diagnostics.Trace.WriteLine(e.Message);
        }

        return bNeedToReindex;
      }), BackgroundProgressor.None, TaskContinuationOptions.None);
    }


    /// <summary>
    /// Queues the project only when local content indexing is on, local indexing is not paused, the
    /// project is not on OneDrive, and neither the temporary nor the final project index exists. It
    /// also sets projectPathTobeIndexed, which triggers the separate project build in
    /// PrepareIndexAsync.
    /// </summary>
    private bool PrepareProjectIndex(ref List<string> targetsToBeIndexed, ref string projectPathTobeIndexed)
    {
      if (Project.Current == null || IndexingManager.IsPaused(SearchUtils.LOCAL))
        return false;

      if (Util.IsOneDrivePath(Project.Current.PhysicalPath))
        return false;   // ignore OneDrive content

      bool bResult = false;
      if (string.IsNullOrEmpty(IndexingManager.TempProjectIndexPath))
        IndexingManager.GetDefaultIndexingSettings(Project.Current);

      if (ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent && 
          !IndexingManager.IndexExists(IndexingManager.TempProjectIndexPath) && !IndexingManager.IndexExists(IndexingManager.ProjectIndexPath))
      {
        projectPathTobeIndexed = Project.Current.PhysicalPath;
        {
          // The entry is rooted at the folder that contains the project file.
          string grandParentPath = System.IO.Directory.GetParent(Project.Current.PhysicalPath).FullName;
          string indexFolder = GetIndexPath(Project.Current.HomeFolderPath);
          string entry = SearchUtils.GetPotentialEntry(grandParentPath, Project.Current.PhysicalPath, indexFolder);
          if (!targetsToBeIndexed.Contains(entry))
            targetsToBeIndexed.Add(entry);
          bResult = true;
        }
      }

      return bResult;
    }


    /// <summary>
    /// Considers each valid, non-ignored folder connection. It returns true if any folder needs
    /// indexing or, until one is found, if any non-paused folder is still being indexed. The home
    /// folder is passed to ShouldIndex so that folders under it are left to the home folder's own
    /// index.
    /// </summary>
    private bool PrepareFolderConnectionIndex(ref List<string> targetsToBeIndexed)
    {
      if (Project.Current == null)
        return false;

      bool bResult = false;
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("FolderConnection"))
      {
        foreach (FolderConnectionProjectItem folderItem in Project.Current.GetFolders())
        {
          if (folderItem.Type == "FolderConnection" &&
              !IndexingManager.IsIgnoredFolder(Project.Current, folderItem.Path) && !folderItem.IsInvalid)
          {
            string indexFolder = GetIndexPath(folderItem.Path);
            if (ShouldIndex(folderItem.Path, indexFolder, Project.Current.HomeFolderPath))
            {
              bResult = true;
              string entry = SearchUtils.GetPotentialEntry(folderItem.Path, Project.Current.PhysicalPath, indexFolder);
              if (!targetsToBeIndexed.Contains(entry))
                targetsToBeIndexed.Add(entry);
            }
            else if (!bResult && !IndexingManager.IsPaused(folderItem.Path))
              bResult = IndexingConfigurationService.GetIsBeingIndexed(folderItem.Path);
          }
        }
      }

      return bResult;
    }


    /// <summary>
    /// Global folders use "Admin" in place of the project path and their mapped index folder, so
    /// their entries are independent of the open project.
    /// </summary>
    private bool PrepareGlobalContentIndex(ref List<string> targetsToBeIndexed)
    {
      if (Project.Current == null)
        return false;

      bool bResult = false;
      foreach (KeyValuePair<string, string> folder in _globalFolderDict)
      {
        if (IndexingManager.IsIgnoredFolder(Project.Current, folder.Key))
          continue;

        if (ShouldIndex(folder.Key, folder.Value, Project.Current.HomeFolderPath))
        {
          bResult = true;
          string entry = SearchUtils.GetPotentialEntry(folder.Key, "Admin", folder.Value);
          if (!targetsToBeIndexed.Contains(entry))
            targetsToBeIndexed.Add(entry);
        }
        else if (!bResult && !IndexingManager.IsPaused(folder.Key))
          bResult = IndexingConfigurationService.GetIsBeingIndexed(folder.Key);
      }

      return bResult;
    }


    /// <summary>
    /// Considers only items whose type ID contains "toolbox". Toolboxes under the project home
    /// folder are skipped because the home folder is indexed on its own.
    /// </summary>
    private bool PrepareToolboxesIndex(ref List<string> targetsToBeIndexed)
    {
      if (Project.Current == null)
        return false;

      bool bResult = false;
      FolderConnectionContainer folderContainer = Project.Current.GetFolders();
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("GP"))
      {
        foreach (Item toolboxItem in (Project.Current as IInternalProject).GetProjectItemContainer("GP"))
        {
          if (!toolboxItem.TypeID.Contains("toolbox"))
            continue;

          if (!IsIgnorable(toolboxItem.Path, folderContainer) && !Path.GetFullPath(toolboxItem.Path).StartsWith(Project.Current.HomeFolderPath) && !toolboxItem.IsInvalid)
          {
            string indexFolder = GetIndexPath(toolboxItem.Path);
            if (ShouldIndex(toolboxItem.Path, indexFolder, Project.Current.HomeFolderPath))
            {
              bResult = true;
              string entry = SearchUtils.GetPotentialEntry(toolboxItem.Path, Project.Current.PhysicalPath, indexFolder);
              if (!targetsToBeIndexed.Contains(entry))
                targetsToBeIndexed.Add(entry);
            }
            else if (!bResult && !IndexingManager.IsPaused(toolboxItem.Path))
              bResult = IndexingConfigurationService.GetIsBeingIndexed(toolboxItem.Path);
          }
        }
      }

      return bResult;
    }

    
    /// <summary>
    /// Considers only items whose type ID starts with "database_"; each must be valid and not
    /// ignorable.
    /// </summary>
    private bool PrepareGDBConnectionIndex(ref List<string> targetsToBeIndexed)
    {
      if (Project.Current == null)
        return false;

      bool bResult = false;
      FolderConnectionContainer folderContainer = Project.Current.GetFolders();
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("GDB"))
      {
        foreach (GDBProjectItem gdbItem in Project.Current.GetGeodatabases())
        {
          if (gdbItem.TypeID.StartsWith("database_") && !IsIgnorable(gdbItem.Path, folderContainer) && !gdbItem.IsInvalid)
          {
            string indexFolder = GetIndexPath(gdbItem.Path);
            if (ShouldIndex(gdbItem.Path, indexFolder, Project.Current.HomeFolderPath))
            {
              bResult = true;
              string entry = SearchUtils.GetPotentialEntry(gdbItem.Path, Project.Current.PhysicalPath, indexFolder);
              if (!targetsToBeIndexed.Contains(entry))
                targetsToBeIndexed.Add(entry);
            }
            else if (!bResult && !IndexingManager.IsPaused(gdbItem.Path))
              bResult = IndexingConfigurationService.GetIsBeingIndexed(gdbItem.Path);
          }
        }
      }

      return bResult;
    }


    /// <summary>
    /// Adds raw item paths without checking ShouldIndex; only ignorable and invalid items are
    /// skipped.
    /// </summary>
    private bool PrepareProjectContainerIndex(string containerType, ref List<string> targetsToBeIndexed)
    {
      if (Project.Current == null || IndexingManager.IsPaused(SearchUtils.LOCAL))
        return false;

      bool bResult = false;
      FolderConnectionContainer folderContainer = Project.Current.GetFolders();
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer(containerType))
      {
        foreach (Item iiItem in (Project.Current as IInternalProject).GetProjectItemContainer(containerType))
        {
          if (IsIgnorable(iiItem.Path, folderContainer) || iiItem.IsInvalid)
            continue;

          if (!targetsToBeIndexed.Contains(iiItem.Path))
            targetsToBeIndexed.Add(iiItem.Path);
        }
      }

      return bResult;
    }


    /// <summary>
    /// Matches a global folder itself or anything beneath it, ignoring case. For a key "D:\Share",
    /// "d:\share" and "D:\Share\x" match while "D:\ShareX" does not.
    /// </summary>
    private bool IsGlobalContent(string targetPath)
    {
      foreach (KeyValuePair<string, string> surrogate in _globalFolderDict)
      {
        if (targetPath.Equals(surrogate.Key, StringComparison.InvariantCultureIgnoreCase))
          return true;

        string targetChildPath = surrogate.Key + "\\";
        if (targetPath.StartsWith(targetChildPath, StringComparison.InvariantCultureIgnoreCase))
          return true;
      }
      return false;
    }


    /// <summary>
    /// For non-global paths it rejects empty, OneDrive and disabled or paused categories (local,
    /// .sde, UNC), returns true if the index file is missing, and rejects paths under the home
    /// folder. For every path it rejects configured exclusions. It then returns true for a file
    /// path not yet indexed, or for a .sde path whose index holds no children.
    /// </summary>
    private bool ShouldIndex(string targetPath, string indexPath, string homeHolderPath)
    {
      bool bGlobalContent = IsGlobalContent(targetPath);
      if (bGlobalContent && IndexingManager.IsPaused(targetPath))
        return false;

      string adjustedPath = GetAdjustedPath(targetPath);
      if (!bGlobalContent)
      {
        // Suspended folders
        if (string.IsNullOrEmpty(adjustedPath) || Util.IsOneDrivePath(targetPath))
          return false;

        if (ArcGIS.Desktop.Search.Properties.Settings.Default != null)
        {
          try
          {
            // A relative path makes the Uri constructor throw, which is caught below and treated
            // as "do not index".
            if (!new Uri(adjustedPath).IsUnc)
            {
              if (targetPath.EndsWith(".sde", StringComparison.InvariantCultureIgnoreCase))
              {
                if (ArcGIS.Desktop.Search.Properties.Settings.Default.SkipServerConnections || IndexingManager.IsPaused(SearchUtils.SDE))
                  return false;
              }
              else
              {
                if (!ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent || IndexingManager.IsPaused(SearchUtils.LOCAL))
                  return false;
              }
            }
            else
            {
              if (!ArcGIS.Desktop.Search.Properties.Settings.Default.IndexNetworkConnections || IndexingManager.IsPaused(SearchUtils.UNC))
                return false;

            }
          }
          catch (Exception e)
          {
            System.Diagnostics.Trace.WriteLine(e.Message);
            return false;
          }
        }

        // A missing index file forces indexing before the home folder rule can skip the path.
        if (IndexingConfigurationService.GetIsIndexFileMissing(targetPath, indexPath))
          return true;

        if (!string.IsNullOrEmpty(homeHolderPath) && !targetPath.EndsWith(".sde"))
        {
          // The trailing backslash keeps "C:\Proj" from matching "C:\Projects\x"; only
          // "C:\Proj\..." counts as inside the home folder.
          if (homeHolderPath.LastIndexOf('\\') != homeHolderPath.Length - 1)
            homeHolderPath += "\\";

          if (targetPath.IndexOf(homeHolderPath, StringComparison.InvariantCultureIgnoreCase) == 0)
            return false;
        }
      }

      // Check configuration file for interests
      if (IndexingConfigurationService.GetIsExcluded(targetPath))
        return false;

      if (!targetPath.EndsWith(".sde", StringComparison.InvariantCultureIgnoreCase))
      {
        if (new Uri(adjustedPath).IsUnc)
        {
          if (!ArcGIS.Desktop.Search.Properties.Settings.Default.IndexNetworkConnections)
            return false;
          else
            return !IndexingManager.HasBeenIndexed(adjustedPath);
        }
        else
        {
          if (!ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent)
            return false;
          else
            return !IndexingManager.HasBeenIndexed(adjustedPath);
        }
      }
      else
      {
        // A .sde path counts as indexed once the index holds any child of it.
        if (!ArcGIS.Desktop.Search.Properties.Settings.Default.SkipServerConnections)
          return IndexingManager.ChildrenCount(indexPath, adjustedPath) == 0;
        else
          return false;
      }
    }


    /// <summary>
    /// A configured index for the target URI takes precedence. Otherwise the list is the resources
    /// index plus the final project index when it exists and the temporary one does not, and the
    /// temporary project index in every other case.
    /// </summary>
    private void GetLocalIndexPaths()
    {
      _localIndexPaths = new List<string>();

      bool bAdded = false;
      // Add index path from configuration
      if (_searchOptions != null && !string.IsNullOrEmpty(_searchOptions.TargetURI) && IndexingConfigurationService != null)
      {
        string indexPath = IndexingConfigurationService.GetIndexPath(_searchOptions.TargetURI);
        if (!string.IsNullOrEmpty(indexPath) && !_localIndexPaths.Contains(indexPath))
        {
          _localIndexPaths.Add(indexPath);
          bAdded = true;
        }
      }

      // Add index file(s) in use, in the order of
      // +: resource 
      // +: project (same name form as that of the .aprx file)
      // +: project (temporary indexing file unless the previous two are available)
      if (!bAdded)
      {
        if (!_localIndexPaths.Contains(IndexingManager.ResourcesIndexPath))
          _localIndexPaths.Add(IndexingManager.ResourcesIndexPath);

        if (!_localIndexPaths.Contains(IndexingManager.ProjectIndexPath) && 
            IndexingManager.IndexExists(IndexingManager.TempProjectIndexPath) == false &&
             IndexingManager.IndexExists(IndexingManager.ProjectIndexPath) == true)
        {
          _localIndexPaths.Add(IndexingManager.ProjectIndexPath);
        }
        else if (!_localIndexPaths.Contains(IndexingManager.TempProjectIndexPath))
          _localIndexPaths.Add(IndexingManager.TempProjectIndexPath);
      }
    }


    /// <summary>
    /// Uses the preset folders from settings, or else the admin setting, which is read once per
    /// process and cached statically. Each comma-separated entry is converted by
    /// SearchUtils.GetIndexFolder before it is added.
    /// </summary>
    private void GetGlobalIndexFolders()
    {
      _globalIndexPaths = new List<string>();

      // Add preset path from the settings file
      string indexFolders = ArcGIS.Desktop.Search.Properties.Settings.Default.PresetIndexFolders;
      if (string.IsNullOrEmpty(indexFolders))
      {
        // Backward compatible for the prior resreated (via build041546 and the earlier) .settings files
        if (!_bAdminSettingsLoaded)
        {
          AdministratorSetting<string> command = CatalogSettings.SearchIndexes;
          if (command != null)
            _indexPathsFromAdmin = command.GetValue();

          _bAdminSettingsLoaded = true;
        }

        indexFolders = _indexPathsFromAdmin;

      }

      if (!string.IsNullOrEmpty(indexFolders))
      {
        char[] delimiters = { ',' };
        string[] surrogates = indexFolders.Split(delimiters);
        foreach (string surrogate in surrogates)
        {
          if (!_globalIndexPaths.Contains(surrogate) && !_localIndexPaths.Contains(surrogate))
            _globalIndexPaths.Add(SearchUtils.GetIndexFolder(surrogate));
        }
      }
    }


    private void GetExtentionShowOptionConstraints(bool bFromDialog,
                                                          ref List<KeyValuePair<string, string>> localParameters,
                                                          ref List<KeyValuePair<string, string>> globalParameters)
    {
      // Every search here passes false, so results are always limited by the "* -TRUE"
      // browse-dialog value.
      if (!bFromDialog)
      {
        localParameters.Add(new KeyValuePair<string, string>("browsedialogonly", "* -TRUE"));
        if (_globalIndexPaths.Count > 0)
          globalParameters.Add(new KeyValuePair<string, string>("browsedialogonly", "* -TRUE"));
      }
    }


    /// <summary>
    /// Excluded IDs give "* -a -b". Included IDs are OR-ed, and after exclusions they are joined
    /// with " OR ". For example, excluding ["toolset"] and including ["cim_layout"] gives "*
    /// -toolset OR cim_layout", while including ["cim_report", "x"] alone gives "cim_report OR x".
    /// Empty filters add no parameter.
    /// </summary>
    private void GetTypeIDConstraints(string searchText, ref List<KeyValuePair<string, string>> localParameters,
                                                         ref List<KeyValuePair<string, string>> globalParameters)
    {
      string filter = string.Empty;
      if (ExcludingTypeIDs.Count() > 0)
      {
        foreach (string typeID in ExcludingTypeIDs)
        {
          if (string.IsNullOrEmpty(filter))
            filter = "*";
          filter += " -";
          filter += typeID;
        }
      }

      if (IncludingTypeIDs.Count() > 0)
      {
        foreach (string typeID in IncludingTypeIDs)
        {
          if (!string.IsNullOrEmpty(filter))
            filter += " OR ";
          filter += typeID;
        }
      }

      if (!string.IsNullOrEmpty(filter))
      {
        localParameters.Add(new KeyValuePair<string, string>("typeid", filter));
        if (_globalIndexPaths.Count > 0)
          globalParameters.Add(new KeyValuePair<string, string>("typeid", filter));
      }
    }


    /// <summary>
    /// Keeps only the most general paths. With ["C:\A"], adding "C:\A\B" changes nothing; with
    /// ["C:\A\B"], adding "C:\A" replaces the first such entry in place. Exact duplicates and
    /// OneDrive paths are not added.
    /// </summary>
    private void AddRecord(ref List<string> catalogPaths, string newPath)
    {
      int i = 0;
      foreach (string catalogPath in catalogPaths)
      {
        if (newPath.StartsWith(catalogPath + Path.DirectorySeparatorChar))
          return;
        if (catalogPath.StartsWith(newPath + Path.DirectorySeparatorChar))
        {
          catalogPaths[i] = newPath;
          return;
        }
        i++;
      }

      // Exclude OneDrive paths
      if (!catalogPaths.Contains(newPath) && !Util.IsOneDrivePath(newPath))
        catalogPaths.Add(newPath);
    }
   

    /// <summary>
    /// Collects catalog paths for the container and turns the qualified ones into one parameter. It
    /// returns false only when no path was collected; the exclusion parameter is added for both
    /// index kinds.
    /// </summary>
    private bool GetCatalogPathConstraints(ref List<KeyValuePair<string, string>> localParameters,
                                                  ref List<KeyValuePair<string, string>> globalParameters,
                                                  ref List<KeyValuePair<string, string>> pathsToBeUpdated,
                                                  ref List<string> indexPaths)
    {
      // There will be three cases in catalogPath searching (note: may have duplicate overlapped paths)
      //  1: project related: Resources, 3 project containers
      //  2: container related: catalogpath in Task, Layout, FolderConnection or Toolbox
      //  3: feature-cache-layer path (cpkey)
      List<string> catalogPaths = new List<string>();

      if (_searchOptions.SearchContainer == SearchContainer.CurrentProject)
      {
        // The folder containing the project file plus the literal "CIMPATH" record cover the
        // project's own items.
        string grandParentFolderPath = Directory.GetParent(Project.Current.PhysicalPath).ToString();
        AddRecord(ref catalogPaths, grandParentFolderPath);
        AddRecord(ref catalogPaths, "CIMPATH"); //   To cover up all (as from the previous versions of Pro and situations where types of invalid project items changed)

        // Global folders
        foreach (KeyValuePair<string, string> pair in _globalFolderDict)
          PreProcessPath(pair.Key, true, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);

        AddFolders(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddGDB(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddGP(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddProjectContainer("ServerConnection", ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddProjectContainer("Notebook", ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddProjectContainer("CloudStorageConnection", ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddProjectContainer("BimCloudContainer", ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        AddProjectContainer("BigDataContainer", ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
      }
      else if (_searchOptions.SearchContainer == SearchContainer.CurrentContainer)
      {
        if (_searchOptions.TargetURI == "Map" || _searchOptions.TargetURI == "Layout" || 
            _searchOptions.TargetURI == "Task" || _searchOptions.TargetURI == "Report")
        {
          AddRecord(ref catalogPaths, "CIMPATH"); //   To cover up all (as from the previous versions of Pro and situations where types of invalid project items changed)
        }
        else if (_searchOptions.TargetURI == "FolderConnection")
        {
          AddFolders(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
        else if (_searchOptions.TargetURI == "GP")
        {
          AddGP(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
        else if (_searchOptions.TargetURI == "GDB")
        {
          AddGDB(ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
        else if (_includedTypeIDs.ContainsKey(_searchOptions.TargetURI))
        {
          AddProjectContainer(_searchOptions.TargetURI, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
        else
          return false;
      }
      else if (_searchOptions.SearchContainer == SearchContainer.AbsolutePath)
      {
        // A TargetURI without a leading "CIMPATH=" is a ';'-separated list with empty entries
        // dropped, so "C:\A;C:\B;" gives two paths. A CIMPATH value is kept whole as a single
        // record.
        if (!_searchOptions.TargetURI.StartsWith("CIMPATH=", StringComparison.InvariantCultureIgnoreCase))
        {
          char[] delimiters = { ';' };
          string[] entries = _searchOptions.TargetURI.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
          foreach (string targetUri in entries)
            PreProcessPath(targetUri, true, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
        else
          AddRecord(ref catalogPaths, _searchOptions.TargetURI);
      }

      // With no path there is nothing to constrain, and SearchAsync ends the search as completed.
      if (catalogPaths.Count == 0)
        return false;

      // Paths under excluded folders are dropped. If every path is excluded, no catalog parameter
      // is added but the method still returns true.
      string qualifiedPaths = string.Empty;
      if (catalogPaths.Count > 0)
      {
        foreach (string path in catalogPaths)
        {
          if (IsQualifiedCatalogPath(path))
          {
            if (!string.IsNullOrWhiteSpace(qualifiedPaths))
              qualifiedPaths += "|";
            qualifiedPaths += path;
          }
        }
      }

      // Absolute-path searches use the "cpkey" key. Exclusions use the same key with a leading
      // "-", for example "-catalogpath".
      string keyName = _searchOptions.SearchContainer == SearchContainer.AbsolutePath ? "cpkey" : "catalogpath";
      if (!string.IsNullOrEmpty(qualifiedPaths))
        localParameters.Add(new KeyValuePair<string, string>(keyName, qualifiedPaths));

      string excludedPaths = string.Empty; //  Possible constraints
      foreach (string path in _excludedFolders)
      {
        if (!string.IsNullOrWhiteSpace(excludedPaths))
          excludedPaths += "|";
        excludedPaths += path;
      }
      if (!string.IsNullOrEmpty(excludedPaths))
      {
        localParameters.Add(new KeyValuePair<string, string>("-" + keyName, excludedPaths));
        if (_globalIndexPaths.Count > 0)
          globalParameters.Add(new KeyValuePair<string, string>("-" + keyName, excludedPaths));
      }

      return true;
    }


    // Check with default constraints
    private bool IsQualifiedCatalogPath(string catalogPath)
    {
      // Universal checking for Folders, Toolboxes and Databases
      if (string.IsNullOrEmpty(catalogPath))
        return false;

      // Rejects an exact match or any path under an excluded folder. For "C:\Temp", "c:\temp\x" is
      // rejected while "C:\Temporary" is kept.
      foreach (string string1 in _excludedFolders)
      {
        if (string1 == catalogPath)
          return false;

        string string2 = string1 + "\\";
        if (catalogPath.StartsWith(string2, StringComparison.OrdinalIgnoreCase))
          return false;
      }

      return true;
    }



    /// <summary>
    /// Only general and well-known-child folders count. They are recorded as given, without
    /// effective-path resolution unless they end in ".sde".
    /// </summary>
    private void AddFolders(ref List<string> catalogPaths, ref List<KeyValuePair<string, string>> pathsToBeUpdated, ref List<string> indexPaths)
    {
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("FolderConnection"))
      {
        foreach (FolderConnectionProjectItem folderItem in Project.Current.GetFolders())
        {
          if (folderItem.TypeID == "folder_general" ||
              folderItem.TypeID == "folder_wellknownchild")
          {
            if (!folderItem.IsInvalid)
              PreProcessPath(folderItem.Path, false, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
          }
        }
      }
    }


    /// <summary>
    /// Valid toolboxes are recorded as given; PreProcessPath still resolves ".sde" paths.
    /// </summary>
    private void AddGP(ref List<string> catalogPaths, ref List<KeyValuePair<string, string>> pathsToBeUpdated, ref List<string> indexPaths)
    {
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("GP"))
      {
        foreach (Item toolboxItem in (Project.Current as IInternalProject).GetProjectItemContainer("GP"))
        {
          if (toolboxItem.TypeID.Contains("toolbox") && !toolboxItem.IsInvalid)
            PreProcessPath(toolboxItem.Path, false, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
      }
    }


    /// <summary>
    /// Geodatabase paths are resolved through the configuration service's effective path before
    /// recording.
    /// </summary>
    private void AddGDB(ref List<string> catalogPaths, ref List<KeyValuePair<string, string>> pathsToBeUpdated, ref List<string> indexPaths)
    {
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer("GDB"))
      {
        foreach (GDBProjectItem gdbItem in Project.Current.GetGeodatabases())
        {
          if (gdbItem.TypeID.StartsWith("database_") && !gdbItem.IsInvalid)
            PreProcessPath(gdbItem.Path, true, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
      }
    }


    /// <summary>
    /// Every valid item of the container is recorded with effective-path resolution.
    /// </summary>
    private void AddProjectContainer(string containerType, ref List<string> catalogPaths, ref List<KeyValuePair<string, string>> pathsToBeUpdated, ref List<string> indexPaths)
    {
      if (((IInternalProject)Project.Current).ExistsProjectItemContainer(containerType))
      {
        foreach (Item item in ((IInternalProject)Project.Current).GetProjectItemContainer(containerType))
        {
          if (!item.IsInvalid)
            PreProcessPath(item.Path, true, ref catalogPaths, ref pathsToBeUpdated, ref indexPaths);
        }
      }
    }


    /// <summary>
    /// Records the adjusted effective path, and the original input too when the raw effective path
    /// differs from it. If the adjusted path differs from the input, the pair goes into
    /// pathsToBeUpdated. It then adds the index folder of a matching global folder, or for a UNC
    /// path the index path configured for that target.
    /// </summary>
    private void PreProcessPath(string input, bool bTryEffectivePath, ref List<string> catalogPaths, ref List<KeyValuePair<string, string>> pathsToBeUpdated, ref List<string> indexPaths)
    {
      try
      {
        string effectivePath = input;
        string rawPath = input;
        if (bTryEffectivePath || input.EndsWith(".sde"))
        {
          effectivePath = IndexingConfigurationService.GetEffectivePath(input, false, true);
          rawPath = IndexingConfigurationService.GetEffectivePath(input, false, false);
        }
        string adjustedPath = GetAdjustedPath(effectivePath);

        AddRecord(ref catalogPaths, adjustedPath);

        // Keeps the path as the project stores it searchable alongside the resolved one.
        if (!rawPath.Equals(input, StringComparison.InvariantCultureIgnoreCase))
          AddRecord(ref catalogPaths, input);

        if (adjustedPath != input && !string.IsNullOrEmpty(input) && !string.IsNullOrEmpty(rawPath))
          pathsToBeUpdated.Add(new KeyValuePair<string, string>(rawPath, input));

        // Add index file path if it's network path based
        if (!_globalFolderDict.ContainsKey(adjustedPath))
        {
          // A relative path makes the Uri constructor throw here after the records were already
          // added; the catch traces it and skips only the index lookup.
          if (new Uri(adjustedPath).IsUnc)
          {
            string indexPath = string.Empty;
            // The lock guards the shared static cache; a target with no index path is not cached.
            lock (_indexDict)
            {
              if (!_indexDict.ContainsKey(adjustedPath) && !_globalFolderDict.ContainsKey(adjustedPath))
              {
                IndexingTargetInfo targetInfo = IndexingConfigurationService.GetIndexingTargetByPath(adjustedPath);
                if (!string.IsNullOrEmpty(targetInfo.IndexPath))
                {
                  indexPath = targetInfo.IndexPath;
                  _indexDict.Add(adjustedPath, indexPath);
                }
              }
              else
                indexPath = _indexDict[adjustedPath];
            }

            if (!string.IsNullOrEmpty(indexPath) && !indexPaths.Contains(indexPath))
              indexPaths.Add(indexPath);
          }
        }
        else if (!string.IsNullOrEmpty(_globalFolderDict[adjustedPath]) && !indexPaths.Contains(_globalFolderDict[adjustedPath]))
          indexPaths.Add(_globalFolderDict[adjustedPath]);

      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.Message);
      }
    }


    /// <summary>
    /// Replaces a mapped drive root with its UNC root, caching the result per root, then resolves
    /// ".sde" paths through the configuration service. If "Z:\" maps to a UNC root, "Z:\data\a"
    /// becomes that root plus "\data\a", while "Z:\" alone becomes the bare UNC root with no
    /// trailing backslash.
    /// </summary>
    private string GetAdjustedPath(string inputPath, bool getRelative = false)
    {
      string adjustedPath = inputPath;

      string root = Path.GetPathRoot(inputPath);
      if (root.EndsWith(":\\"))
      {
        string uncRoot = string.Empty;
        lock (_driveDict)
        {
          if (!_driveDict.ContainsKey(root))
          {
            uncRoot = SearchUtils.GetUNCPath(root);
            _driveDict.Add(root, uncRoot);
          }
          else
            uncRoot = _driveDict[root];
        }

        // A root that resolves to itself leaves the path unchanged.
        if (uncRoot != root)
        {
          if (!inputPath.EndsWith(":\\") && !uncRoot.EndsWith("\\"))
            uncRoot += "\\";

          adjustedPath = inputPath.Replace(root, uncRoot);
        }
      }

      if (adjustedPath.EndsWith(".sde", StringComparison.InvariantCultureIgnoreCase))
        adjustedPath = IndexingConfigurationService.GetEffectivePath(adjustedPath, false, getRelative);

      return adjustedPath;
    }


    /// <summary>
    /// Items under the project home folder are never ignorable. Outside it, ".sde" connections are
    /// ignorable only while the SkipServerConnections setting is on.
    /// </summary>
    private bool IsIgnorable(string input, FolderConnectionContainer folderContainer)
    {
      // Part One. Give priority to task-opened-from-local folder
      if (input.StartsWith(Project.Current.HomeFolderPath))
        return false;

      if (Properties.Settings.Default.SkipServerConnections && input.EndsWith(".sde", StringComparison.OrdinalIgnoreCase))
        return true;

      return false;
    }
  }
}
