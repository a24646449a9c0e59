/*
 * Wraps the engine's map find service for the catalog and mapping code: most methods look the
 * service up, move the call onto the worker thread with QueuedTask.Run (two use
 * BackgroundTask.Run), and turn a missing service into null, false, 0, -1 or an empty result. The
 * static _loadedProjectID remembers which project's find providers have been loaded, so
 * FinishInitialization, RefreshProjectItem and the ReloadFindProviders methods all funnel into
 * Reload and load a project's providers once unless a refresh is forced. The instance field
 * _currentFindSessionID links searches to cancellation: FindResultsAsync and VIRQueryResults
 * record the session they start, and the Cancel methods later drop that session's results. Viewer
 * ids are turned into the id of the map pane that shows them before most calls, since the service
 * keys its sessions by pane.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The catalog's find manager: find providers (locators) and their find sessions, searches and
  /// geocoding, each through the engine's map find service. GeoDatabaseModule registers it with the
  /// ServiceManager, where the mapping module finds it (IInternalCatalogFindManager).
  /// </summary>
  public sealed class CatalogFindManager : IInternalCatalogFindManager
  {
    /// <summary>
    /// Name of the application state that Reload activates when it is called with activate set;
    /// this class activates it but never deactivates it.
    /// </summary>
    private const string FindProvidersLoadedState = "esri_mapping_findproviders_loaded";

    /// <summary>
    /// Static, so every instance and the static entry points share it; -1 means nothing loaded.
    /// CurrentProjectID is also -1 with no project open, so with no project FinishInitialization
    /// sees -1 == -1 and loads nothing.
    /// </summary>
    private static int _loadedProjectID = -1;
    /// <summary>
    /// Per instance; -1 means there is no search to cancel. FindResultsAsync and VIRQueryResults
    /// set it, and CancelCurrentQueryResults reads it and resets it.
    /// </summary>
    private int _currentFindSessionID = -1;

    /// <summary>
    /// Looked up on every access rather than cached, so a service registered later is still found;
    /// it is null while unregistered, which every caller handles with ?. or an early return.
    /// </summary>
    private static IMapFindService MapFindService => ServiceManager.Find<IMapFindService>();

    /// <summary>
    /// Falls back to -1 without an open project, the same value _loadedProjectID uses for nothing
    /// loaded.
    /// </summary>
    private static int CurrentProjectID => Project.Current?.GetID() ?? -1;

    /// <summary>The instance id of the map pane that shows the viewer, as the find service keys its sessions.</summary>
    private static string ViewerPaneGUID(int viewerID) =>
      FrameworkApplication.Panes?.OfType<IMapPane>().FirstOrDefault(pane => pane.MapView?.ViewerID == viewerID) is ArcGIS.Desktop.Framework.Contracts.Pane pane
        ? pane.InstanceID.ToString() : string.Empty;

    #region Called by type

    /// <summary>
    /// Loads the open project's find providers once (on the worker thread, before a map is made) and
    /// reports them loaded through the application state.
    /// </summary>
    public static void FinishInitialization()
    {
      // Example: if providers were loaded for project 7 and project 7 is still open, the call
      // returns here and nothing is reloaded.
      int projectID = CurrentProjectID;
      if (projectID == _loadedProjectID)
        return;
      // Activates the loaded state but does not force a refresh; the project id differs, so Reload
      // loads the providers anyway.
      Reload(true, false);
    }

    /// <summary>The engine's detail type of the local locator file at the path; null without the engine.</summary>
    public static string GetLocalLocatorType(string path) => MapFindService?.GetLocalLocatorType(path);

    /// <summary>
    /// The locator's folder moved: the item takes the new path, the engine drops the provider at the old
    /// one and, with reload, the find providers are loaded again so the provider is found at the new path.
    /// </summary>
    public static void RefreshProjectItem(Item item, string newPath, bool reload)
    {
      // A null item or an empty path leaves both the item and the engine untouched.
      if (item == null || string.IsNullOrEmpty(newPath))
        return;
      // Must run before InternalSetPath, because item.Path still holds the old location that the
      // engine knows the provider by.
      MapFindService?.RemoveLocalFindProvider(CurrentProjectID, item.Path);
      item.InternalSetPath(newPath);
      // The project id has not changed, so refresh is forced; without it Reload would skip
      // LoadProjectFindProviders and the provider would not be found at the new path.
      if (reload)
        Reload(false, true);
    }

    /// <summary>
    /// Shared by every reload path: loads the project's providers when needed, initializes them for
    /// the active map view if there is one, then optionally activates the loaded state.
    /// </summary>
    private static void Reload(bool activate, bool refresh)
    {
      var service = MapFindService;
      // Without the service nothing changes: _loadedProjectID keeps its value and the state stays
      // inactive, so a later FinishInitialization tries again.
      if (service == null)
        return;
      int projectID = CurrentProjectID;
      // Example: with _loadedProjectID 7, project 7 open and refresh false, the load is skipped,
      // but the active map still gets InitFindProviders below.
      if (refresh || projectID != _loadedProjectID)
        service.LoadProjectFindProviders(projectID);
      // Recorded even when the load was skipped, and also when it is -1 because no project is
      // open.
      _loadedProjectID = projectID;
      var mapView = MapView.Active;
      // Only the active map view is initialized; with no active map the providers are loaded but
      // left uninitialized for any map.
      if (mapView?.Map != null)
      {
        var portal = ArcGISPortalManager.Current?.GetActivePortal();
        // With no active portal the sign-on user name and portal URL go to the engine as empty
        // strings, and the pane id is empty if no open pane shows the viewer.
        service.InitFindProviders(projectID, mapView.ViewerID, mapView.Map.URI, portal?.GetSignOnUsername() ?? string.Empty,
          portal?.PortalUri?.ToString() ?? string.Empty, ViewerPaneGUID(mapView.ViewerID), refresh);
      }
      if (activate)
        FrameworkApplication.State.Activate(FindProvidersLoadedState);
    }

    #endregion

    #region Find providers

    /// <summary>
    /// Explicit interface member so callers through IInternalCatalogFindManager reach the same
    /// static method and share _loadedProjectID.
    /// </summary>
    void IInternalCatalogFindManager.FinishInitialization() => FinishInitialization();

    /// <summary>
    /// Runs Reload on the calling thread; the Async form below queues it on the worker thread
    /// instead.
    /// </summary>
    public void ReloadFindProviders(bool activate = false, bool refresh = false) => Reload(activate, refresh);

    public Task ReloadFindProvidersAsync(bool activate = false, bool refresh = false) =>
      QueuedTask.Run(() => Reload(activate, refresh));

    public Task<string> GetFindProviderInfoAsync(int projectId, string path, string name, bool checkNameUniqueness = false) =>
      QueuedTask.Run(() => MapFindService?.GetFindProviderInfo(projectId, path, name, checkNameUniqueness));

    /// <summary>
    /// False both when the service is missing and when the engine reports the rename failed.
    /// </summary>
    public Task<bool> RenameLocatorAsync(int projectID, string catalogPath, string oldName, string newName) =>
      QueuedTask.Run(() => MapFindService?.RenameLocalFindProvider(projectID, catalogPath, oldName, newName) ?? false);

    /// <summary>The engine answers what is wrong with the locator; nothing means it is valid.</summary>
    public Task<LP> VerifyLocatorAsync(string path, string name) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        // Valid only when the service exists and VerifyLocator returns null or an empty string;
        // without the service the locator is reported invalid.
        return new LP { _isValid = service != null && string.IsNullOrEmpty(service.VerifyLocator(CurrentProjectID, path, name)) };
      });

    /// <summary>
    /// The viewer id is turned into its pane id first, so an update for a viewer no open pane shows
    /// goes out with an empty pane id.
    /// </summary>
    public Task UpdateProvidersAsync(int projectID, int viewerID, string mapPath, string updates, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.UpdateProviders(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, updates), progressor);

    public Task<string> QueryFindProviderProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, string locators, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.QueryFindProviderProperties(projectID, viewerID, mapPath, findProviderPath, findProviderName, locators), progressor);

    public Task<string> QueryRematchFindProviderProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, string locators, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.QueryRematchFindProviderProperties(projectID, viewerID, mapPath, findProviderPath, findProviderName, locators), progressor);

    /// <summary>
    /// Runs on a background task with its own progressor type rather than on the queued worker
    /// thread; the update method below does the same.
    /// </summary>
    public Task<string> QueryLocatorViewProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, BackgroundProgressor progressor) =>
      BackgroundTask.Run(() => MapFindService?.QueryLocatorViewProperties(projectID, viewerID, mapPath, findProviderPath, findProviderName), progressor);

    public Task UpdateLocatorViewProperties(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string xmlProperties, BackgroundProgressor progressor) =>
      BackgroundTask.Run(() => MapFindService?.UpdateLocatorViewProperties(projectId, viewerID, mapPath, findProviderPath, findProviderName, xmlProperties), progressor);

    public Task<string> QueryAliasTableProperties(int projectID, int viewerID, string mapPath, string aliasTablePath, string findProviderPath, string findProviderName, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.QueryAliasTableProperties(projectID, viewerID, mapPath, aliasTablePath, findProviderPath, findProviderName), progressor);

    public Task SetFindProviderProperties(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string xmlProperties, string addedLocators, Progressor Progressor) =>
      QueuedTask.Run(() => MapFindService?.SetFindProviderProperties(projectId, viewerID, mapPath, findProviderPath, findProviderName, xmlProperties, addedLocators), Progressor);

    public Task<string> VerifyExpressionAsync(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string expression, Progressor Progressor) =>
      QueuedTask.Run(() => MapFindService?.VerifyExpression(projectId, viewerID, mapPath, findProviderPath, findProviderName, expression), Progressor);

    public Task<string> CreateIndexAsync(int projectID, string mapPath, string layerPath, string indexInfo, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.CreateIndex(projectID, mapPath, layerPath, indexInfo), progressor);

    public Task<string> GetDefaultLocationTypeAsync(int projectID, string findProviderPath, string findProviderName, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetDefaultLocationType(projectID, findProviderPath, findProviderName), progressor);

    /// <summary>
    /// ToDictionary turns a null property set, as when the service is missing, into an empty
    /// dictionary rather than null.
    /// </summary>
    public Task<Dictionary<string, string>> QueryFindProviderSpatialReferenceAsync(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName) =>
      QueuedTask.Run(() => ToDictionary(MapFindService?.QueryFindProviderSpatialReference(projectID, viewerID, mapPath, findProviderPath, findProviderName)));

    /// <summary>Adds the locators (added with data to a map) to the project's locators.</summary>
    public Task AddLocatorItems(List<ItemInfoValue> locatorIivs) =>
      QueuedTask.Run(() =>
      {
        // Nothing is added without an open project or with a null list.
        if (Project.Current == null || locatorIivs == null)
          return;
        foreach (var iiv in locatorIivs)
          Project.Current.InternalAddProjectItem("LocatorsConnection", iiv.catalogPath, iiv.name, null);
      });

    /// <summary>
    /// Of the given find providers, those the engine has configured for search are named to the user, who
    /// says whether they are kept; false when none is configured.
    /// </summary>
    public async Task<bool> KeepConfiguredForSearch(List<string> fpPathes, string caption, string message)
    {
      var service = MapFindService;
      if (service == null || fpPathes == null)
        return false;
      // Only the filtering runs on the worker thread; the message box below appears after the
      // await, back on the calling context.
      var configured = await QueuedTask.Run(() => fpPathes.Where(service.IsConfiguredForSearch).ToList());
      if (configured.Count == 0)
        return false;
      // Each configured provider is listed by file name alone, one per line under the message; for
      // example, ".../Streets.loc" shows as "Streets.loc".
      string text = message + Environment.NewLine + string.Join(Environment.NewLine, configured.Select(Path.GetFileName));
      return DialogManager.ShowMessageBox(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
    }

    public Task<bool> IsAGOWorldLocatorAsync(int projectId, string path) =>
      QueuedTask.Run(() => MapFindService?.IsAGOWorldLocator(projectId, path) ?? false);

    public Task<bool> IsAGOWorldLocatorAttachedAsync(int projectId, string tablePath) =>
      QueuedTask.Run(() => MapFindService?.IsAGOWorldLocatorAttached(projectId, tablePath) ?? false);

    #endregion

    #region Find sessions and results

    /// <summary>
    /// The candidate carries none of the engine's answer: an empty CandidateLocation stands for any
    /// non-empty answer, and null for an empty one or a missing service.
    /// </summary>
    public Task<CandidateLocation> GetCandidateFromPointAsync(int projectID, int viewerID, string mapPath, double x, double y, bool create, Progressor progressor) =>
      QueuedTask.Run(() => string.IsNullOrEmpty(MapFindService?.CreateCandidateFromMapPoint(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, x, y, create)) ? null : new CandidateLocation(), progressor);

    public Task<int> FindResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string searchText, string searchOptionsXml = "", int candCount = 500) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        // -1 stands for no search when the service is missing; _currentFindSessionID is then left
        // unchanged.
        if (service == null)
          return -1;
        string paneGUID = ViewerPaneGUID(viewerID);
        // The session id is recorded before searching so that CancelCurrentSearch can drop this
        // search's results while FindResults is still running.
        _currentFindSessionID = service.GetFindSessionID(paneGUID, resultType, projectID, viewerID, mapPath);
        return service.FindResults(paneGUID, resultType, projectID, viewerID, mapPath, searchText, searchOptionsXml, candCount);
      });

    /// <summary>
    /// Unlike most methods here, these two take the pane id from the caller instead of deriving it
    /// from the viewer id.
    /// </summary>
    public Task RemoveGraphicsAsync(string paneGUID, MapFindResultType resultType, int projectID, int viewerID, string mapPath, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.RemoveGraphics(paneGUID, resultType, projectID, viewerID, mapPath), progressor);

    public Task LoadGraphicsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string paneGUID, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.LoadGraphics(paneGUID, resultType, projectID, viewerID, mapPath), progressor);

    public Task ZoomToAllAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.ZoomToAll(ViewerPaneGUID(viewerID), resultType, projectID, viewerID, mapPath), progressor);

    public Task LoadResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string paneGUID, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.LoadResults(paneGUID, resultType, projectID, viewerID, mapPath), progressor);

    public Task RemoveResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        // Finds the session for this pane and result type and drops its results;
        // _currentFindSessionID is not touched, so a later cancel may still act on the same
        // session.
        service?.RemoveResults(service.GetFindSessionID(ViewerPaneGUID(viewerID), resultType, projectID, viewerID, mapPath));
      }, progressor);

    public Task RemoveResultsAsync(IEnumerable<int> find_session_ids) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        // A missing service or a null list removes nothing; duplicate ids are passed to the engine
        // as given.
        if (service == null || find_session_ids == null)
          return;
        foreach (int id in find_session_ids)
          service.RemoveResults(id);
      });

    /// <summary>
    /// An empty array, never null, when the service is missing.
    /// </summary>
    public Task<long[]> GetFeatureIDs(int projectID, string mapPath, long startIndex, long count, string query, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetFeatureIDs(projectID, mapPath, startIndex, count, query) ?? Array.Empty<long>(), progressor);

    public Task VIRQueryResults(int projectID, int viewerID, string mapPath, int providerIdx, int start, int count, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        string paneGUID = ViewerPaneGUID(viewerID);
        if (service == null)
          return;
        // Always the candidate locations session, whatever kind of search the caller ran; recorded
        // so the cancel methods can drop it.
        _currentFindSessionID = service.GetFindSessionID(paneGUID, MapFindResultType.CandidateLocations, projectID, viewerID, mapPath);
        service.VIRQueryResults(projectID, paneGUID, MapFindResultType.CandidateLocations, viewerID, mapPath, providerIdx, start, count);
      }, progressor);

    /// <summary>The results of the search last started are dropped; the engine ends the session's search with them.</summary>
    public Task CancelCurrentSearch(Progressor progressor, MapFindResultType resultType = 0) => CancelCurrentQueryResults(progressor);

    public Task CancelCurrentQueryResults(Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        // The id is read and reset before removal, so a second cancel finds -1 and does nothing;
        // example: session 12 is removed once, then the next call sees -1.
        int sessionID = _currentFindSessionID;
        _currentFindSessionID = -1;
        if (sessionID >= 0)
          MapFindService?.RemoveResults(sessionID);
      }, progressor);

    /// <summary>Asks the user whether the running search is interrupted.</summary>
    public Task<bool> IsInterruptSearch(string messageOut, Progressor progressor) =>
      Task.FromResult(DialogManager.ShowMessageBox(messageOut, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);

    public Task FlashCandidateAsync(int projectID, int viewerID, string mapPath, string findProviderPath, long candidateID, bool showCrosshair) =>
      QueuedTask.Run(() => MapFindService?.FlashCandidates(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, findProviderPath, candidateID, showCrosshair));

    #endregion

    #region Rematch

    public Task<string[]> GetRematchSubfields(int projectID, int viewerID, string mapPath, string tablePath, string subFields, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetRematchSubfields(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, tablePath, subFields), progressor);

    /// <summary>The engine says whether a rematch is required; it gives no count of the credits needed.</summary>
    public Task<(bool RematchRequired, uint NumCreditsAvailableNeeded)> ProcessCreditsForAddressAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string providerPath, Progressor progressor) =>
      QueuedTask.Run(() => (MapFindService?.ProcessCreditsForAddress(ViewerPaneGUID(viewerID), resultType, projectID, viewerID, mapPath, providerPath) ?? false, 0u), progressor);

    public Task<bool> InitializeRematchCache(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string datasetPath, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        if (service == null)
          return false;
        // Returns true whenever the service exists; the engine's outcome of initializing the cache
        // is not reported.
        service.InitializeRematchCache(service.GetFindSessionID(ViewerPaneGUID(viewerID), resultType, projectID, viewerID, mapPath), datasetPath);
        return true;
      }, progressor);

    public Task SaveRematchCache(MapFindResultType resultType, int projectID, int viewerID, string mapPath, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        var service = MapFindService;
        // Saves the cache of the session found for this pane and result type, which is the same
        // lookup InitializeRematchCache used.
        service?.SaveRematchCache(service.GetFindSessionID(ViewerPaneGUID(viewerID), resultType, projectID, viewerID, mapPath));
      }, progressor);

    /// <summary>An automatic rematch runs within one engine call; its results of the search last started are dropped.</summary>
    public Task CancelCurrentAutoRematch(Progressor progressor) => CancelCurrentQueryResults(progressor);

    #endregion

    #region Batch geocoding

    public Task<string> GetAsyncBatchGeocodingURLAsync(int projectID, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetAsyncBatchGeocodingURL(projectID), progressor);

    public Task<string> GetAsyncBatchGeocodingFieldMapAsync(IGeocodeTableCallback callback, int projectID, string locatorPath, string tablePath, string mapMemberURI, string asyncBaseUrl, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetAsyncBatchGeocodingFieldMap(projectID, locatorPath, tablePath, mapMemberURI, asyncBaseUrl, callback), progressor);

    public Task<string> GetRematchFieldMapAsync(int projectID, string locatorPath, string mapMemberURI, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetRematchFieldMap(projectID, locatorPath, mapMemberURI), progressor);

    /// <summary>The engine's answer lists the two flags and the row count, in that order.</summary>
    public Task<Tuple<bool, bool, long>> VerifyTableAsync(int projectID, string tablePath, string whereClause, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        // Splits on commas, semicolons or bars with entries trimmed; with no service the empty
        // answer splits into one empty part.
        string[] parts = (MapFindService?.VerifyTable(projectID, tablePath, whereClause) ?? string.Empty).Split(new[] { ',', ';', '|' }, StringSplitOptions.TrimEntries);
        // Missing or unparsable parts fall back to false and 0: "True, false, 120" gives (true,
        // false, 120), while "" gives (false, false, 0).
        bool first = parts.Length > 0 && bool.TryParse(parts[0], out bool a) && a;
        bool second = parts.Length > 1 && bool.TryParse(parts[1], out bool b) && b;
        long rows = parts.Length > 2 && long.TryParse(parts[2], out long n) ? n : 0;
        return Tuple.Create(first, second, rows);
      }, progressor);

    public Task<string> GetCountryAndCategoryInfoAsync(int projectID, string locatorPath, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetCountryAndCategoryInfo(projectID, locatorPath), progressor);

    /// <summary>
    /// Estimated costs fall back to 0 without the service, as do the attached cost and the file row
    /// count below.
    /// </summary>
    public Task<double> GetEstimatedCostInfoAsync(int projectID, string locatorPath, long numGeocodes, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetEstimatedCostInfo(projectID, locatorPath, numGeocodes) ?? 0, progressor);

    public Task<double> GetEstimatedCostInfoAttachedAsync(int projectID, string locatorPath, long numGeocodes, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetEstimatedCostInfoAttached(projectID, locatorPath, numGeocodes) ?? 0, progressor);

    public Task<long> GetFileNumRowsAsync(int projectID, string filePath, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetFileNumRows(projectID, filePath) ?? 0, progressor);

    public Task<string> GetAvailableCreditInfoAsync(int projectID, string locatorPath, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetAvailableCreditsInfo(projectID, locatorPath), progressor);

    public Task<string> GetResultOrderInfoAsync(int projectID, string locatorPath, string locatorName, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetResultOrderInfo(projectID, locatorPath, locatorName), progressor);

    public Task<string> AsyncBatchGeocodeAsync(IGeocodeTableCallback callback, int projectID, string geocodeParameters, string geocodeServiceURL, string inputTable, string country, string category, string outputName, string locationType, string asyncBaseUrl, bool isTable, bool addToMap, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.AsyncBatchGeocode(projectID, geocodeParameters, geocodeServiceURL, inputTable, country, category, outputName, locationType, asyncBaseUrl, isTable, addToMap, callback), progressor);

    /// <summary>The batch job reports through its callback, which ends it; nothing is left here to stop.</summary>
    public Task CancelCurrentAsyncBatch(Progressor progressor) => Task.CompletedTask;

    public Task<string> AsyncBatchGeocodingRemoveUploadedItemsAsync(string items, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.AsyncBatchGeocodingRemoveUploadedItems(items), progressor);

    /// <summary>The engine lists the batch geocode services as a JSON object of names and URLs.</summary>
    public Task<Dictionary<string, string>> GetBatchGeocodeServicesAsync() =>
      QueuedTask.Run(() =>
      {
        string json = MapFindService?.GetBatchGeocodeServices();
        var services = new Dictionary<string, string>();
        // With no service or an empty answer the dictionary stays empty; a nested value comes out
        // as its JSON text and a string value as the bare string.
        if (!string.IsNullOrEmpty(json))
          foreach (var property in JObject.Parse(json).Properties())
            services[property.Name] = property.Value.ToString();
        return services;
      });

    #endregion

    #region Helpers

    public Task<string> GetPortalItemURLAsync(string item, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetPortalItemURL(item), progressor);

    public Task<string> CheckOutputParameterAsync(string outFCPath, bool autogenerate, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.CheckOutputParameter(outFCPath, autogenerate), progressor);

    public Task<Geometry> StringToGeometry(string s) =>
      QueuedTask.Run(() =>
      {
        // A zero handle, from the engine or from a missing service, gives null instead of a
        // geometry.
        IntPtr geometry = MapFindService?.StringToGeometry(s) ?? IntPtr.Zero;
        // The geometry is built from the native handle with no spatial reference passed.
        return geometry == IntPtr.Zero ? null : Geometry.GeometryFromAOHandle(geometry, null);
      });

    public Task<string> GetResourceStringAsync(uint resID, Progressor progressor) =>
      QueuedTask.Run(() => MapFindService?.GetResourceString(resID), progressor);

    /// <summary>
    /// Copies a native property set into a dictionary of strings; null values stay null and, if a
    /// key repeats, the later index wins.
    /// </summary>
    private static Dictionary<string, string> ToDictionary(INativePropertySet propertySet)
    {
      var values = new Dictionary<string, string>();
      if (propertySet == null)
        return values;
      // Count() is evaluated again on each pass, and entries are read by index from 0 up to the
      // count.
      for (int i = 0; i < propertySet.Count(); i++)
      {
        propertySet.GetKeyValue(i, out string key, out object value);
        values[key] = value?.ToString();
      }
      return values;
    }

    #endregion
  }
}
