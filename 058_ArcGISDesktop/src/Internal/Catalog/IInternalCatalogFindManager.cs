/*
 * Declares the catalog's find and geocoding service. It loads and reloads find providers and
 * locators, runs searches and rematches against a map, and shows, zooms to and removes result
 * graphics. It also reads and writes provider and locator properties, and estimates, checks and
 * runs asynchronous batch geocoding. Most map-scoped calls take the same project ID, viewer ID and
 * map path triple to name their map, and many also take a progressor. Two delegates at the end
 * carry settings-change notices keyed by pane GUID.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public interface IInternalCatalogFindManager
  {
    /// <summary>
    /// Loads the open project's find providers once, on the worker thread before a map is made.
    /// </summary>
    void FinishInitialization();

    /// <summary>
    /// The synchronous and async forms take the same two flags. Both default to false, so a bare
    /// call passes false for activate and refresh.
    /// </summary>
    void ReloadFindProviders(bool activate = false, bool refresh = false);

    System.Threading.Tasks.Task ReloadFindProvidersAsync(bool activate = false, bool refresh = false);

    Task<string> GetFindProviderInfoAsync(int projectId, string path, string name, bool checkNameUniqueness = false);

    Task<bool> RenameLocatorAsync(int projectID, string catalogPath, string oldName, string newName);

    Task<LP> VerifyLocatorAsync(string path, string name);

    Task<CandidateLocation> GetCandidateFromPointAsync(int projectID, int viewerID, string mapPath, double x, double y, bool create, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// When omitted, searchOptionsXml defaults to an empty string and candCount to 500.
    /// </summary>
    Task<int> FindResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string searchText, string searchOptionsXml = "", int candCount = 500);

    /// <summary>
    /// RemoveGraphicsAsync and LoadGraphicsAsync both take the pane GUID, while ZoomToAllAsync and
    /// the map-scoped RemoveResultsAsync do not.
    /// </summary>
    Task RemoveGraphicsAsync(string paneGUID, MapFindResultType resultType, int projectID, int viewerID, string mapPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task LoadGraphicsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string paneGUID, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task ZoomToAllAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task LoadResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string paneGUID, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task RemoveResultsAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// This overload drops the project, viewer and map context and works from find session IDs
    /// alone.
    /// </summary>
    Task RemoveResultsAsync(IEnumerable<int> find_session_ids);

    /// <summary>
    /// startIndex and count select a window of feature IDs for the query. This call has no viewer
    /// ID, unlike most map-scoped calls.
    /// </summary>
    Task<long[]> GetFeatureIDs(int projectID, string mapPath, long startIndex, long count, string query, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string[]> GetRematchSubfields(int projectID, int viewerID, string mapPath, string tablePath, string subFields, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// Returns a named pair: whether a rematch is required, and a credit count typed as uint so it
    /// cannot be negative.
    /// </summary>
    Task<(bool RematchRequired, uint NumCreditsAvailableNeeded)> ProcessCreditsForAddressAsync(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string providerPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task UpdateProvidersAsync(int projectID, int viewerID, string mapPath, string updates, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> QueryFindProviderProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, string locators, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> QueryRematchFindProviderProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, string locators, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// This pair takes a Core BackgroundProgressor instead of the Framework Progressor used
    /// elsewhere, so callers must supply that type.
    /// </summary>
    Task<string> QueryLocatorViewProperties(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName, ArcGIS.Core.Threading.Tasks.BackgroundProgressor progressor);

    Task UpdateLocatorViewProperties(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string xmlProperties, ArcGIS.Core.Threading.Tasks.BackgroundProgressor progressor);

    Task<string> QueryAliasTableProperties(int projectID, int viewerID, string mapPath, string aliasTablePath, string findProviderPath, string findProviderName, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// The capitalized Progressor parameter here and in VerifyExpressionAsync is the same Framework
    /// type the other methods take.
    /// </summary>
    Task SetFindProviderProperties(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string xmlProperties, string addedLocators, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor Progressor);

    Task<string> VerifyExpressionAsync(int projectId, int viewerID, string mapPath, string findProviderPath, string findProviderName, string expression, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor Progressor);

    Task<string> CreateIndexAsync(int projectID, string mapPath, string layerPath, string indexInfo, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// resultType defaults to 0, the enum's zero value, when it is not given.
    /// </summary>
    Task CancelCurrentSearch(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor, MapFindResultType resultType = 0);

    Task CancelCurrentQueryResults(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<bool> IsInterruptSearch(string messageOut, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<bool> KeepConfiguredForSearch(List<string> fpPathes, string caption, string message);

    /// <summary>
    /// The async batch flow spans several calls: service URL, field map, country and category info,
    /// cost and credit queries, the batch itself, cancellation, and removal of uploaded items. The
    /// interface does not enforce any order between them.
    /// </summary>
    Task<string> GetAsyncBatchGeocodingURLAsync(int projectID, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetAsyncBatchGeocodingFieldMapAsync(IGeocodeTableCallback callback, int projectID, string locatorPath, string tablePath, string mapMemberURI, string asyncBaseUrl, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetRematchFieldMapAsync(int projectID, string locatorPath, string mapMemberURI, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// Returns an unnamed Tuple of two bools and a long, read as Item1, Item2 and Item3.
    /// </summary>
    Task<Tuple<bool, bool, long>> VerifyTableAsync(int projectID, string tablePath, string whereClause, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetCountryAndCategoryInfoAsync(int projectID, string locatorPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// The Attached variant takes the same arguments. Both turn numGeocodes into a double estimate.
    /// </summary>
    Task<double> GetEstimatedCostInfoAsync(int projectID, string locatorPath, long numGeocodes, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<double> GetEstimatedCostInfoAttachedAsync(int projectID, string locatorPath, long numGeocodes, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<long> GetFileNumRowsAsync(int projectID, string filePath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetAvailableCreditInfoAsync(int projectID, string locatorPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetResultOrderInfoAsync(int projectID, string locatorPath, string locatorName, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// Inputs arrive as separate strings plus isTable and addToMap flags, and the outcome comes
    /// back as a string.
    /// </summary>
    Task<string> AsyncBatchGeocodeAsync(IGeocodeTableCallback callback, int projectID, string geocodeParameters, string geocodeServiceURL, string inputTable, string country, string category, string outputName, string locationType, string asyncBaseUrl, bool isTable, bool addToMap, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task CancelCurrentAsyncBatch(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetPortalItemURLAsync(string item, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> CheckOutputParameterAsync(string outFCPath, bool autogenerate, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// Turns a string into a Core Geometry, taking no progressor.
    /// </summary>
    Task<Geometry> StringToGeometry(string s);

    Task<string> GetResourceStringAsync(uint resID, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// Pages by start and count for the one provider chosen by providerIdx, and returns no value.
    /// </summary>
    Task VIRQueryResults(int projectID, int viewerID, string mapPath, int providerIdx, int start, int count, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> GetDefaultLocationTypeAsync(int projectID, string findProviderPath, string findProviderName, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task<string> AsyncBatchGeocodingRemoveUploadedItemsAsync(string items, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task CancelCurrentAutoRematch(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task FlashCandidateAsync(int projectID, int viewerID, string mapPath, string findProviderPath, long candidateID, bool showCrosshair);

    /// <summary>
    /// Spatial reference details come back as string-to-string pairs.
    /// </summary>
    Task<Dictionary<string, string>> QueryFindProviderSpatialReferenceAsync(int projectID, int viewerID, string mapPath, string findProviderPath, string findProviderName);

    Task AddLocatorItems(List<ItemInfoValue> locatorIivs);

    /// <summary>
    /// InitializeRematchCache returns a bool, while SaveRematchCache returns nothing. The interface
    /// does not tie the two to an order.
    /// </summary>
    Task<bool> InitializeRematchCache(MapFindResultType resultType, int projectID, int viewerID, string mapPath, string datasetPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    Task SaveRematchCache(MapFindResultType resultType, int projectID, int viewerID, string mapPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

    /// <summary>
    /// The Attached variant takes a table path where this one takes a locator path.
    /// </summary>
    Task<bool> IsAGOWorldLocatorAsync(int projectId, string path);

    Task<bool> IsAGOWorldLocatorAttachedAsync(int projectId, string tablePath);

    Task<Dictionary<string, string>> GetBatchGeocodeServicesAsync();
  }

  /// <summary>
  /// paneGUID defaults to an empty string, so handlers receive "" when the caller names no pane.
  /// </summary>
  public delegate void SettingsChanged(string paneGUID = "");
  /// <summary>
  /// Adds a provider and an action string, which default to null and an empty string.
  /// </summary>
  public delegate void SettingsChanged2(string paneGUID = "", IFindProvider fp = null, string action = "");
}
