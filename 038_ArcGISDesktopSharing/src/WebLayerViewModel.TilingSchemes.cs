/*
 * Picks, checks and restores the tiling scheme and cache settings of the web layer publishing view
 * model. Tiling schemes come from the selection in TilingSchemaList, which holds built-in files,
 * browsing, suggestion or the basemap, and resolve to a file path and a label. CheckOrphanedCache
 * asks the sharing service for a cache left on the server under the current folder and name and,
 * if one loads, switches to manual caching with that scheme. SetActiveConfig pushes the manifest
 * and service type into the active sharing session. The other methods keep TilingSchemaList, the
 * scene and vector cache options and the bound UI properties in step with the service type and
 * portal version.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;
using GISClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// View model class for publishing Web Layers. 
  /// </summary>
  internal partial class WebLayerViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
	{
    #region Utilities
    /// <summary>
    /// Maps the selected tiling scheme entry to a tuple of scheme file path and a label naming its
    /// source, such as "Customized-AGOL" for the built-in online entry. Returns null when the user
    /// cancels a browse, the chosen file or service gives no usable scheme, "same as basemap" is
    /// chosen without an active map that has a basemap, or the key matches no branch.
    /// </summary>
    private async Task<Tuple<string, string>> GetSelectedTilingSchemFile()
    {
      // The online and WGS84 entries carry their bundled file in FilePath, so no browsing is
      // needed.
      if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeOnline || SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeWGS84)
      {
        return new Tuple<string,string>(SelectedTilingSchema.FilePath, SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeOnline ? "Customized-AGOL" : "Customized-WGS84" );
      }
      if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000)
      {
        return new Tuple<string, string>(SelectedTilingSchema.FilePath, "Customized-CGCS2000");
      }
      if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSelectService)
      {
        // Filled by the browse dialog with the chosen service item; only read when the browse
        // returns true.
        ItemInfoValue iiv = default(ItemInfoValue);
        if (BrowseExistingTilingSchemeService(ref iiv))
        {
          // Try to get the tiling scheme from service.
          string tilingSchemeFile = await SharingModule.GetExistingServiceTilingSchemeFileAsync(iiv);
          // A blank path means the service's scheme could not be retrieved, which is reported and
          // yields null.
          if (!string.IsNullOrWhiteSpace(tilingSchemeFile))
          {
            // Return an import of the file
            return new Tuple<string, string>(tilingSchemeFile, "Customized-ExistService");
          }

          // Message boxes are suppressed in test mode so automated runs don't block; the null
          // result is returned either way.
          if (!FrameworkApplication.TestMode)
          {
            DialogManager.ShowMessageBox(
              String.Format(Properties.Resources.FailedLoadServiceTilingSchemeMsg, iiv.name),
              Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          return null;
        }
      }
      else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSelectFile)
      {
        // Filled by the file browse dialog; a cancelled browse falls through to the final null.
        string fileName = "";
        if (BrowseTilingSchemeFile(ref fileName))
        {
          // The file must pass the tiling scheme format check before it is accepted; a failure is
          // reported and gives null.
          if (!SharingUtilities.IsTilingSchemeFile(fileName))
          {
            if (!FrameworkApplication.TestMode)
            {
              DialogManager.ShowMessageBox(
                String.Format(Properties.Resources.InvalidTilingSchemeFileMsg, fileName),
                Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
          }
          return new Tuple<string, string>(fileName, "Customized-SelectedFile");
        }
      }
      else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest)
      {
        // The suggested scheme depends on the project, the active map (empty URI when there is
        // none), the raster data path and the service type; the service call builds the whole
        // tuple.
        return await SharingModule.GetSuggestedTilingSchemeFileAsync(Project.Current.GetID(), 
          _activeMap != null ? _activeMap.URI : "", _rasterDataPath, GetServiceType());
      }
      else if (SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeSameAsBasemap)
      {
        // Without an active map that has a basemap there is nothing to copy, so this case returns
        // null.
        if (_activeMap != null && DockPaneVM.CurrentMapHasBasemap == true)
        {
          return await SharingModule.GetBasemapTilingSchemeFileAsync(Project.Current.GetID(), 
            _activeMap != null ? _activeMap.URI : "");
        }
      }
      return null;
    }
    /// <summary>
    /// Detects a tile cache left on the selected federated server under the current folder and
    /// service name, and if found adopts its tiling scheme and cache directory with manual cache
    /// building. Results are remembered by folder, name and URL so repeated calls with unchanged
    /// inputs return early. Every path past the retry wait clears CheckingOrphanCache before it
    /// returns.
    /// </summary>
    public async Task CheckOrphanedCache()
    {
      if (SkipCheckingOrphanCache()) return;

      // Only valid when a federated server has been selected
      if (_selectedFederatedServer == null)
        return;

      // Quit for downlaod service definitions
      if (OfflineServiceDefinition)
        return;

      // Wait if another Check Orphan Cache is runnning
      int retries = 0;
      // CheckingOrphanCache acts as a busy flag; this waits at most 10 rounds of 300 ms, about
      // three seconds, and then gives up without checking.
      while (CheckingOrphanCache)
      {
        if (retries >= 10)
        {
          return;
        }
        retries++;
        await Task.Delay(300);
      }

      // Set only after the wait so an overlapping call sees the flag and waits or exits.
      CheckingOrphanCache = true;

      // the service name and directory may have changed, check again.
      string serviceName = new string(Name.Select(x => Char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x).ToArray());
      // The cached result is reused only when folder, name and server URL all match the last
      // check; otherwise the check runs again.
      if (this.ServerFolder == _checkedOrphanedCacheFolder && serviceName == _checkedOrphanedCacheName)
      {
        // The stored URL is the admin URL or, when that is empty, the plain URL, so both the admin
        // and display URLs are accepted as a match.
        if (_selectedFederatedServer.AdminURL == _checkedOrphanedCacheUrl ||
          _selectedFederatedServer.DisplayURL == _checkedOrphanedCacheUrl)
        {
          // A known orphaned cache counts only while the manifest's staged TileCacheSchemaFile
          // still equals the orphaned scheme file; if the user chose another scheme, control falls
          // through and the check runs again.
          if (HasOrphanedCache)
          {
            var manifest = this.GetCurrentManifest();
            object prop = manifest != null ? manifest.GetProperty("TileCacheSchemaFile", ePropertySet.ePropertySetStagingSettings, "") : null;
            if (prop != null && _orphanedCacheTilingSchemeFile == prop.ToString())
            {
              // everything checks out.  
              CheckingOrphanCache = false;
              if (ShowHasOrphanedCache == Visibility.Collapsed)
              {
                ShowHasOrphanedCache = Visibility.Visible;
              }
              return;
            }
          }
          else
          {
            // All good, no orphaned cache
            CheckingOrphanCache = false;
            if (ShowNoOrphanedCache == Visibility.Collapsed)
            {
              ShowNoOrphanedCache = Visibility.Visible;
            }
            return;
          }
        }
      }
      // The current inputs are recorded before the server queries so later calls can compare
      // against them.
      _checkedOrphanedCacheFolder = ServerFolder;
      _checkedOrphanedCacheName = serviceName;
      // Prefers the admin URL and falls back to the plain URL when the admin URL is empty.
      _checkedOrphanedCacheUrl = string.IsNullOrEmpty(_selectedFederatedServer.AdminURL) ? _selectedFederatedServer.URL : _selectedFederatedServer.AdminURL;

      // if this is not a portal or an older portal, don't bother to check orphaned cache
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("4.3"))
      {
        // Below portal version 4.3, or when the target is not a portal, the check is skipped and
        // the layer is treated as having no orphaned cache.
        _hasOrphanedCache = false;
        NotifyConfigUIChange();
        CheckingOrphanCache = false;
        UpdateShareStatus();
        return;
      }

      // don't bother to check orphand cache if the map service name is in use
      string serviceType = ImageService ? "Image Service" : "Map Service";
      try
      {
        int itemId = Project.Current.GetID();
        int serverConnectionId = GetServerConnectionID();
        var isServiceNameInUse = await SharingModule.IsServiceNameInUseAsync(itemId, serverConnectionId.ToString(), GetFullName(DynamicMapService || ImageService), serviceType, false, Progressor.None);
        // Item1 true means a service already uses this name, so any cache under it is not
        // orphaned.
        if (isServiceNameInUse.Item1)
        {
          _hasOrphanedCache = false;
          NotifyConfigUIChange();
          CheckingOrphanCache = false;
          UpdateShareStatus();
          return;
        }
      }
      catch
      {
        // On a failed name lookup the check stops without changing _hasOrphanedCache, but the UI
        // and share status are still refreshed and the busy flag cleared.
        NotifyConfigUIChange();
        CheckingOrphanCache = false;
        UpdateShareStatus();
        return;
      }

      string tilingSchemeFile = null;
      string cacheDirectory = null;
      // The service call runs on the queued task thread and fills the two out locals; the blank
      // file test after the await runs only once the task has finished and those locals are set.
      bool couldExist = await QueuedTask.Run<bool>(() =>
        {
          try
          {
            ServiceContracts.ISharingService harvestingSvc = SharingModule.SharingService;
            int itemId = Project.Current.GetID();
            int serverConnectionId = GetServerConnectionID();
            // The service type argument is MapServer for dynamic map services and ImageServer in
            // every other case.
            return harvestingSvc.GetOrphanedCachedTilingSchemeFile(itemId, serverConnectionId.ToString(),
              _checkedOrphanedCacheFolder, _checkedOrphanedCacheName, DynamicMapService ?
              eSVCServiceType.MapServer : eSVCServiceType.ImageServer,
              out tilingSchemeFile, out cacheDirectory);
          }
          catch
          {
            // Any service error counts as no orphaned cache.
            return false;
          }
        }) && !string.IsNullOrWhiteSpace(tilingSchemeFile);

      if (couldExist)
      {
        // The scheme file must also load into this view model; if loading fails the cache is
        // treated as absent.
        couldExist = await LoadTilingSchemeFromFile(tilingSchemeFile);
      }

      if (couldExist)
      {
        // Reusing an existing cache means tiles are not rebuilt automatically, so the cache option
        // switches to manual building.
        this.CacheOption = ArcGIS.Desktop.Sharing.CacheOption.ManualBuildCache;
        _hasOrphanedCache = true;
        // Kept so the fast path above can confirm the manifest still uses this scheme file.
        _orphanedCacheTilingSchemeFile = tilingSchemeFile;
        SetSelctedServerCacheDir(cacheDirectory);
        // Writes the field directly, skipping the SelectedTilingSchema property setter, and
        // records it as the previous choice so the forced selection is taken as the baseline.
        _selectedTilingSchema = TilingSchemaList.Where(x => x.KeyName == TilingSchemaViewModel.TilingSchemeSelectService).FirstOrDefault();
        _previousSelectedTilingScheme = _selectedTilingSchema;
        ShowHasOrphanedCache = Visibility.Visible;
        ShowNoOrphanedCache = Visibility.Collapsed;
        // Refreshes the displayed scheme name from the manifest that now carries the loaded
        // scheme.
        await SetSelectedTilingSchemaName();
        if (!ServerCacheDirectoryLoaded)
        {
          await CheckServerCacheDirectory();
        }
      }
      else
      {
        _hasOrphanedCache = false;
      }

      // Common exit: refresh the config UI and share status after clearing the busy flag.
      NotifyConfigUIChange();
      CheckingOrphanCache = false;
      UpdateShareStatus();
    }
    /// <summary>
    /// Sends the current manifest path, service type, subtype, server type and connection id to the
    /// active sharing session; does nothing when there is no session. The first service flag that
    /// is true in the if chain decides the type, and reading its manifest property first brings
    /// that manifest up to date.
    /// </summary>
    internal void SetActiveConfig()
    {
      SharingSession ss = SharingModule.GetActiveSharingSession();
      if (ss == null) return;

      eSVCServiceType serviceType = eSVCServiceType.Unknown;
      string subType = "";
      if (HostedTileService)
      {
        var cacheServiceManifest = this.TileManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.MapServer;
      }
      else if (VectorTileService)
      {
        var vectorServiceManifest = this.VectorTileManifest; // side-effect: force to update 
        // Vector tile services by reference publish as MapServer, copies as FeatureServer; the
        // same split is used for scene services below.
        serviceType = VectorTileServiceByRef ? eSVCServiceType.MapServer : eSVCServiceType.FeatureServer;
        this.UpdateVectorServerExtensions();
      }
      else if (FeatureService)
      {
        var featureManifest = this.FeatureManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.FeatureServer;
      }
      else if (SceneService)
      {
        // Scene layers that copy data use the feature manifest, by-reference ones the dynamic
        // manifest.
        if (!SceneServiceByRef)
        {
          var sceneManifest = this.FeatureManifest; // side-effect: force to update 
        }
        else
        {
          var sceneManifest = this.DynamicManifest; // side-effect: force to update 
        }
        serviceType = SceneServiceByRef ? eSVCServiceType.MapServer : eSVCServiceType.FeatureServer;
        subType = ServiceSubType();
        this.UpdateSceneServerExtensions();
      }
      else if (DynamicMapService)
      {
        var cacheServiceManifest = this.DynamicManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.MapServer;
        this.UpdateDynamicServerExtensions();
      }
      else if (ImageService)
      {
        var cacheServiceManifest = this.ImageServiceManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.ImageServer;
      }
      else if (ElevationService)
      {
        var elevationServiceManifest = this.ElevationServiceManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.ImageServer;
        // Elevation layers publish as image services with the "ImageServiceLERC" subtype.
        subType = "ImageServiceLERC";
      }
      else if (SDSFeatureService)
      {
        var sdsFeatureManifest = this.SDSFeatureManifest; // side-effect: force to update 
        serviceType = eSVCServiceType.FeatureServer;
      }
      // Defaults to a hosted online server with connection id 0; only types that publish to a
      // federated server get the full server type and its real connection id.
      GISClient.esriSVCServerType serverType = esriSVCServerType.esriSVCServerType_LightweightOnline;
      int serverConnectionID = 0;
      if (DynamicMapService || ImageService || ElevationService || SceneServiceByRef || VectorTileServiceByRef || SDSFeatureService)
      {
        serverType = esriSVCServerType.esriSVCServerType_FullServer;
        serverConnectionID = GetServerConnectionID();
      }
      ss.SetCurrentConfiguration(_manifestPath, serviceType, subType, serverType, serverConnectionID, VectorTileService);
    }
    /// <summary>
    /// Applies defaults that only offline service definitions need; currently only dynamic map
    /// services are affected.
    /// </summary>
    internal void SetOfflineSDDefaults()
    {
      if (!OfflineServiceDefinition)
        return;

      if (DynamicMapService)
      {
        // Offline service definitions require shared instance
        SharedInstance = true;
      }
    }
    /// <summary>
    /// Sets SelectedTilingSchemaName from the spatial reference in the manifest's cache schema, for
    /// the tiled service types only. A WKID of 0 shows the custom projection label; WKIDs that pair
    /// with a bundled scheme file get that scheme's label only if the manifest matches the file;
    /// anything else falls back to a name lookup. Missing manifest, cache schema, tile cache info
    /// or spatial reference leaves the name unchanged.
    /// </summary>
    private async Task SetSelectedTilingSchemaName()
    {
      if (VectorTileService || HostedTileService || DynamicMapService || ElevationService || ImageService)
      {
        var manifest = GetCurrentManifest();
        if (manifest == null)
          return;

        if (manifest.GetSVCManifest().CacheSchema == null ||
          manifest.GetSVCManifest().CacheSchema.TileCacheInfo == null ||
          manifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference == null)
          return;

        // Both the WKID and the latest WKID are read because either one may carry the code used in
        // the comparisons and lookups below.
        int selectedTilingSchemeWKID = manifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference.WKID;
        int selectedTilingSchemeLatestWKID = manifest.GetSVCManifest().CacheSchema.TileCacheInfo.SpatialReference.LatestWKID;
        string installDir = SharingUtilities.GetInstallDir();
        installDir = Path.Combine(installDir, "Resources\\TilingSchemes");

        // A zero WKID means no coded spatial reference, so no file comparison is attempted.
        if (selectedTilingSchemeWKID == 0)
        {
          SelectedTilingSchemaName = Properties.Resources.CustomProjection;
        }
        else if ((selectedTilingSchemeWKID == 3857 || selectedTilingSchemeWKID == 102100 ||
          selectedTilingSchemeLatestWKID == 3857 || selectedTilingSchemeLatestWKID == 102100) &&
          await IsMatchedTilingScheme(selectedTilingSchemeWKID, Path.Combine(installDir, "ArcGIS_Online_Bing_Maps_Google_Maps.xml")))
        {
          SelectedTilingSchemaName = Properties.Resources.ArcGISOnlineTilingScheme;
        }
        else if (selectedTilingSchemeWKID == 4326 &&
          await IsMatchedTilingScheme(selectedTilingSchemeWKID, Path.Combine(installDir, "WGS84_Geographic_Coordinate_System_V2.xml")))
        {
          SelectedTilingSchemaName = Properties.Resources.WGS84TilingScheme;
        }
        else if (selectedTilingSchemeWKID == 4490 &&
          await IsMatchedTilingScheme(selectedTilingSchemeWKID, Path.Combine(installDir, "CGCS2000_Geographic_Coordinate_System.xml")))
        {
          SelectedTilingSchemaName = Properties.Resources.CGCS2000TilingScheme;
        }
        // See if factory lookup works
        else
        {
          // Looks up a name by WKID, then by latest WKID, and as a last resort uses the latest
          // WKID digits, for example "2193" if both lookups come back blank.
          string name = await SharingModule.MappingInternal.QueryNameFromFactoryCodeAsync(selectedTilingSchemeWKID, null, Progressor.None);
          if (string.IsNullOrWhiteSpace(name))
            name = await SharingModule.MappingInternal.QueryNameFromFactoryCodeAsync(selectedTilingSchemeLatestWKID, null, Progressor.None);
          if (string.IsNullOrWhiteSpace(name))
            name = selectedTilingSchemeLatestWKID.ToString();
          // The resolved name is passed through CleanString before it is shown.
          name = ArcGIS.Desktop.Internal.Mapping.Utilities.CleanString(name, null);
          SelectedTilingSchemaName = name;
        }
      }
    }
    /// <summary>
    /// Asks the sharing service on the queued task thread whether the draft manifest's scheme
    /// matches the given file. The lambda writes its result to the captured local, which is
    /// returned after the await; any exception gives false.
    /// </summary>
    private async Task<bool> IsMatchedTilingScheme(int selectedTilingSchemeWKID, string tilingSchemeFilePath)
    {
      bool isMatchedTilingScheme = false;
      await QueuedTask.Run(() =>
      {
        try
        {
          // need to save the draft manifest so that the maprootpath will be set in the mapserver properties
          SharingModule.GetActiveSharingSession().SaveAsSDDraft(_manifestPath);
          isMatchedTilingScheme = SharingModule.SharingService.IsMatchedTilingScheme(Project.Current.GetID(), _activeMap?.URI, _manifestPath, selectedTilingSchemeWKID,
            tilingSchemeFilePath, GetServiceType());
          return isMatchedTilingScheme;
        }
        catch(Exception)
        {
          return false;
        }
      });
      return isMatchedTilingScheme;
    }
    /// <summary>
    /// Rebuilds TilingSchemaList and the default selection for elevation layers from the scene
    /// default scheme suggestion, and does nothing for other service types or when there is no
    /// suggestion. Item1 of the suggestion is a marker such as "Basemap" or "Suggested-4326" that
    /// decides which entry is selected; Item2 is stored in _initialElevationTilingScheme. Global
    /// and local scenes build the list differently; other viewing modes only get the WGS84
    /// adjustment.
    /// </summary>
    private async Task InitialElevationTilingScheme()
    {
      if (!ElevationService)
        return;

      string installDir = SharingUtilities.GetInstallDir();
      installDir = Path.Combine(installDir, "Resources\\TilingSchemes");

      var suggestedScheme = await SharingModule.GetSceneDefaultTilingSchemeFileAsync(Project.Current.GetID(), _activeMap?.URI, true, true);
      if (suggestedScheme != null)
      {
        string suggestedTilingSchemeFile = suggestedScheme.Item1;
        _initialElevationTilingScheme = suggestedScheme.Item2;

        TilingSchemaViewModel wgsItem = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84);
        // The WGS84 entry is offered only for portal versions above 3.10: it is removed at or
        // below that version and added when missing above it.
        if (wgsItem != null && DockPaneVM.PortalVersion <= new Version("3.10"))
        {
          TilingSchemaList.Remove(wgsItem);
        }
        else if (wgsItem == null && DockPaneVM.PortalVersion > new Version("3.10"))
        {
          // index ends one past the online entry, for example 2 for [auto-suggest, online, file];
          // if there is no online entry, or it is last, index equals Count and the entry is
          // appended.
          int index = 0;
          foreach(TilingSchemaViewModel item in TilingSchemaList)
          {
            index++;
            if (item.KeyName == TilingSchemaViewModel.TilingSchemeOnline)
              break;
          }
          if (index < TilingSchemaList.Count)
          {
            TilingSchemaList.Insert(index, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeWGS84, Properties.Resources.WGS84TilingScheme, Path.Combine(installDir, "WGS84_Geographic_Coordinate_System_V2.xml"), Properties.Resources.WGS84TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeWGS84AutoID));
          }
          else
          {
            TilingSchemaList.Add(new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeWGS84, Properties.Resources.WGS84TilingScheme, Path.Combine(installDir, "WGS84_Geographic_Coordinate_System_V2.xml"), Properties.Resources.WGS84TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeWGS84AutoID));
          }
        }

        var basemapScheme = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeSameAsBasemap);
        var suggestScheme = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest);
        // Global scenes drop the auto-suggest entry and keep CGCS2000 only when
        // IsGlobalSceneDefaultCGCS2000 is set, or, in the non-basemap case, when 4490 is
        // suggested.
        if (DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneGlobal)
        {
          TilingSchemaViewModel cgcs2000Scheme = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
          // cgcs2000Scheme still holds the entry found before removal, so the insert below runs
          // only if the entry was missing from the start.
          if (!IsGlobalSceneDefaultCGCS2000 && cgcs2000Scheme != null)
          {
            TilingSchemaList.Remove(cgcs2000Scheme);
          }
          if (suggestScheme != null)
          {
            TilingSchemaList.Remove(suggestScheme);
          }
          // A "Basemap" suggestion puts the same-as-basemap entry first and selects it.
          if (suggestedTilingSchemeFile == "Basemap")
          {
            // Add basemap as suggested tiling scheme
            if (basemapScheme == null)
            {
              TilingSchemaList.Insert(0, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeSameAsBasemap, Properties.Resources.SameAsBasemapTilingScheme, "", Properties.Resources.SameAsBasemapTilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeSameAsBasemapAutoID));
            }

            SelectedTilingSchema = TilingSchemaList[0];

            if (IsGlobalSceneDefaultCGCS2000 && cgcs2000Scheme == null)
            {
              TilingSchemaList.Insert(3, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeCGCS2000, Properties.Resources.CGCS2000TilingScheme, Path.Combine(installDir, "CGCS2000_Geographic_Coordinate_System.xml"), Properties.Resources.CGCS2000TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeCGCS2000AutoID));
            }
          }
          else
          {
            if (basemapScheme != null)
            {
              TilingSchemaList.Remove(basemapScheme);
            }

            // Looked up again because the removal above may have taken the entry out of the list.
            cgcs2000Scheme = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
            if (IsGlobalSceneDefaultCGCS2000 || suggestedTilingSchemeFile == "Suggested-4490")
            {
              if (cgcs2000Scheme == null)
              {
                TilingSchemaList.Insert(2, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeCGCS2000, Properties.Resources.CGCS2000TilingScheme, Path.Combine(installDir, "CGCS2000_Geographic_Coordinate_System.xml"), Properties.Resources.CGCS2000TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeCGCS2000AutoID));
              }
            }

            // The suggestion marker picks the entry; First requires it to be in the list, and
            // unknown markers fall back to the online scheme.
            if (suggestedTilingSchemeFile == "Suggested-3857" || suggestedTilingSchemeFile == "Suggested-102100")
            {
              SelectedTilingSchema = TilingSchemaList.First(x => x.KeyName == TilingSchemaViewModel.TilingSchemeOnline);
            }
            else if (suggestedTilingSchemeFile == "Suggested-4326")
            {
              SelectedTilingSchema = TilingSchemaList.First(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84);
            }
            else if (suggestedTilingSchemeFile == "Suggested-4490")
            {
              SelectedTilingSchema = TilingSchemaList.First(x => x.KeyName == TilingSchemaViewModel.TilingSchemeCGCS2000);
            }
            else
            {
              // default is to Online Scheme by default
              SelectedTilingSchema = TilingSchemaList.First(x => x.KeyName == TilingSchemaViewModel.TilingSchemeOnline);
            }
          }
        }
        else if (DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal)
        {
          // Local scene
          if (suggestedTilingSchemeFile == "Basemap" && basemapScheme == null)
          {
            // Add basemap as suggested tiling scheme
            TilingSchemaList.Insert(0, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeSameAsBasemap, Properties.Resources.SameAsBasemapTilingScheme, "", Properties.Resources.SameAsBasemapTilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeSameAsBasemapAutoID));
          }
          else if (suggestedTilingSchemeFile != "Basemap" && basemapScheme != null)
          {
            TilingSchemaList.Remove(basemapScheme);
          }
          if (suggestScheme == null)
          {
            TilingSchemaList.Insert( suggestedTilingSchemeFile == "Basemap" ? 1 : 0, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeAutoSuggest, Properties.Resources.AutoSuggestTilingScheme, "", Properties.Resources.AutoSuggestTilingSchemeForSceneTooltip, TilingSchemaViewModel.TilingSchemeAutoSuggestAutoID));
          }
          SelectedTilingSchema = TilingSchemaList[0];
        }
      }
    }
    /// <summary>
    /// Keeps the WGS84 entry consistent with the portal version for elevation layers. If WGS84 is
    /// selected on a portal at or below 3.10, the whole list is rebuilt through
    /// InitialElevationTilingScheme, which also resets the selection, and true is returned.
    /// Otherwise only the entry's presence is adjusted and false is returned.
    /// </summary>
    private async Task<bool> UpdateElevationTilingScheme()
    {
      // return true if update tiling scheme
      bool updateTilngScheme = false;

      if (DockPaneVM.PortalVersion <= new Version("3.10") && SelectedTilingSchema.KeyName == TilingSchemaViewModel.TilingSchemeWGS84)
      {
        await InitialElevationTilingScheme();
        return true;
      }
      else
      {
        TilingSchemaViewModel wgsItem = TilingSchemaList.FirstOrDefault(x => x.KeyName == TilingSchemaViewModel.TilingSchemeWGS84);
        if (wgsItem != null && DockPaneVM.PortalVersion <= new Version("3.10"))
        {
          TilingSchemaList.Remove(wgsItem);
        }
        else if (wgsItem == null && DockPaneVM.PortalVersion > new Version("3.10"))
        {
          string installDir = SharingUtilities.GetInstallDir();
          installDir = Path.Combine(installDir, "Resources\\TilingSchemes");
          // Same placement as in InitialElevationTilingScheme: right after the online entry, or
          // appended when there is none or it is last.
          int index = 0;
          foreach (TilingSchemaViewModel item in TilingSchemaList)
          {
            index++;
            if (item.KeyName == TilingSchemaViewModel.TilingSchemeOnline)
              break;
          }
          if (index < TilingSchemaList.Count)
          {
            TilingSchemaList.Insert(index, new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeWGS84, Properties.Resources.WGS84TilingScheme, Path.Combine(installDir, "WGS84_Geographic_Coordinate_System_V2.xml"), Properties.Resources.WGS84TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeWGS84AutoID));
          }
          else
          {
            TilingSchemaList.Add(new TilingSchemaViewModel(TilingSchemaViewModel.TilingSchemeWGS84, Properties.Resources.WGS84TilingScheme, Path.Combine(installDir, "WGS84_Geographic_Coordinate_System_V2.xml"), Properties.Resources.WGS84TilingSchemeTooltip, TilingSchemaViewModel.TilingSchemeWGS84AutoID));
          }
        }
      }
      return updateTilngScheme;
    }
    #endregion Utilities

    #region Communication from DockPane or ArcGISPublishSettingsViewModel
    /// <summary>
    /// Only vector tile services react to layer changes, by rebuilding the contents tab; being
    /// async void, callers cannot await it or observe its exceptions.
    /// </summary>
    public async void LayerChanged()
    {
      if (!VectorTileService)
        return;

      await RefreshContentsTab();
    }
    #endregion

    #region Layer Contentes Tab
    /// <summary>
    /// Queues SelectedTabChanged on the WPF dispatcher; awaiting the operation returns once it has
    /// run on the UI thread.
    /// </summary>
    internal async Task RefreshContentsTab()
    {
      await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
      {
        SelectedTabChanged();
      }));
    }
    #endregion

    #region Update Extent
    /// <summary>
    /// For hosted tile and vector tile services, clears ExportTilesAllowed when export is not
    /// enabled, then raises change notifications so the bound export controls re-read their state.
    /// </summary>
    private void UpdateExportTilesUI()
    {
      if (!(HostedTileService || VectorTileService))
        return;

      if (!EnableExportTiles)
      {
        ExportTilesAllowed = false;
      }
      this.NotifyPropertyChanged("EnableExportTiles");
      this.NotifyPropertyChanged("AllowExportTileTooltip");
      this.NotifyPropertyChanged("ShowCacheTileOptions");
    }
    #endregion Update Extent

    #region Tiling Scheme and Cache

    /// <summary>
    /// Selects the auto-suggest entry as the default vector tile scheme and records it as the
    /// previous choice; if the list has no such entry, First throws and the empty catch leaves the
    /// selection as it was.
    /// </summary>
    private void GetDefaultVectorTileTilingScheme()
    {
      try
      {
        SelectedTilingSchema = TilingSchemaList.First(x => x.KeyName == TilingSchemaViewModel.TilingSchemeAutoSuggest);
        _previousSelectedTilingScheme = SelectedTilingSchema;
      }
      catch { }
    }
    #endregion Tiling Scheme

    #region Scene Cache
    /// <summary>
    /// Adjusts the scene cache location for scene services and refreshes the related bindings.
    /// Portals below 5.1 force caching on the server. Point clouds, voxels, Gaussian splats, and 3D
    /// buildings on portals below 8.2, then move server caching to the client and reset the config
    /// tab to 0. Because the second check runs after the first, a point cloud on a 5.0 portal ends
    /// up cached on the client.
    /// </summary>
    private void UpdateSceneCacheOption()
    {
      if (!SceneService)
        return;

      if (DockPaneVM.PortalVersion < new Version("5.1"))
      {
        // Client caching is cleared before server caching is set, so both flags are never true at
        // once.
        if (SceneCacheOnClient)
        {
          SceneCacheOnClient = false;
        }
        SceneCacheOnServer = true;
      }
      if (IsPointCloud || Is3DVoxel || IsGaussianSplat || (Is3DBuilding && DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("8.2")))
      {
        // Only switches when server caching is on, so a client choice that is already set keeps
        // the current config tab.
        if (SceneCacheOnServer)
        {
          SceneCacheOnServer = false;
          SceneCacheOnClient = true;
          SceneConfigTabIndex = 0;
        }
      }

      // Notify the UI
      this.NotifyPropertyChanged("EnableSceneCacheOnServer");
      this.NotifyPropertyChanged("ShowSceneCacheOption");
      this.NotifyPropertyChanged("CacheOnServerMessage");
      this.NotifyPropertyChanged("CacheOnServerToolTip");
      this.NotifyPropertyChanged("SceneCacheOnServerInfotip");
      this.NotifyPropertyChanged("EnableFederatedServersList");
      this.NotifyPropertyChanged("FederatedServerTooltip");
      this.NotifyPropertyChanged("ShowConfigSceneLayer");
      this.NotifyPropertyChanged("SupportSceneCacheOption");
      this.NotifyPropertyChanged("SupportCompressTexture");
    }
    #endregion Scene Cache

    #region Vector Tile Cache
    /// <summary>
    /// For vector tile services, raises change notifications so the bound cache-on-server and
    /// federated server controls re-evaluate; no state is changed.
    /// </summary>
    private void UpdateVectorTileCacheOption()
    {
      if (!VectorTileService)
        return;

      // Notify the UI
      this.NotifyPropertyChanged("EnableVectorTileCacheOnServer");
      this.NotifyPropertyChanged("CacheOnServerMessage");
      this.NotifyPropertyChanged("CacheOnServerToolTip");
      this.NotifyPropertyChanged("VectorTileCacheOnServerInfotip");
      this.NotifyPropertyChanged("EnableFederatedServersList");
      this.NotifyPropertyChanged("FederatedServerTooltip");
      this.NotifyPropertyChanged("ShowVectorTileCacheOption");
    }
    #endregion Vector Tile Cache
  }
}
