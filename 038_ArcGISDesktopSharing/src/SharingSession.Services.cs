using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Sharing
{
  // The session's service configurations: one service definition draft a service, keyed by the draft's path (the
  // service key), each with its kind of service and server and its server connection; the current one is the one
  // that the session analyzes, stages and publishes. The drafts are made, updated and checked by the sharing engine.
  internal partial class SharingSession
  {
    private sealed class ServiceConfiguration
    {
      public FacadeManifest Manifest;
      public eSVCServiceType ServiceType;
      public string ServiceSubType;
      public esriSVCServerType ServerType;
      public int ConnectionID;
      public bool ForVectorTileService;
    }

    private readonly Dictionary<string, ServiceConfiguration> _serviceConfigurations = new Dictionary<string, ServiceConfiguration>(StringComparer.OrdinalIgnoreCase);
    private string _currentServiceKey = string.Empty;

    private static int RepositoryID => SharingModule.CurrentProjectID;

    internal string GetCurrentServiceKey() => _currentServiceKey;

    internal void SetCurrentServiceKey(string serviceKey) => _currentServiceKey = serviceKey ?? string.Empty;

    internal eSVCServiceType GetCurrentServiceType(string serviceKey) =>
      serviceKey != null && _serviceConfigurations.TryGetValue(serviceKey, out var configuration) ? configuration.ServiceType : eSVCServiceType.Unknown;

    internal void ResetServiceConfigurations()
    {
      _serviceConfigurations.Clear();
      _currentServiceKey = string.Empty;
    }

    internal void SetCurrentConfiguration(string manifestPath, eSVCServiceType serviceType, string serviceSubType, esriSVCServerType serverType,
      int connectionID, bool forVectorTileService)
    {
      if (string.IsNullOrEmpty(manifestPath))
        return;
      if (!_serviceConfigurations.TryGetValue(manifestPath, out var configuration))
        _serviceConfigurations[manifestPath] = configuration = new ServiceConfiguration { Manifest = ReadManifest(manifestPath) };
      configuration.ServiceType = serviceType;
      configuration.ServiceSubType = serviceSubType ?? string.Empty;
      configuration.ServerType = serverType;
      configuration.ConnectionID = connectionID;
      configuration.ForVectorTileService = forVectorTileService;
      _currentServiceKey = manifestPath;
    }

    internal void RemoveServiceConfig(string manifestPath, esriSVCServerType serverType, eSVCServiceType serviceType, string serviceSubType)
    {
      if (string.IsNullOrEmpty(manifestPath))
        return;
      _serviceConfigurations.Remove(manifestPath);
      if (string.Equals(_currentServiceKey, manifestPath, StringComparison.OrdinalIgnoreCase))
        _currentServiceKey = string.Empty;
    }

    /// <summary>
    /// The service's draft: the given one when the session holds it, else a new one that the engine makes from the
    /// map (or the given data), which becomes the current configuration. Null when no draft could be made.
    /// </summary>
    internal async Task<Tuple<FacadeManifest, string, eSVCServiceType, string>> GetServiceConfiguration(string manifestPath,
      eSVCServiceType serviceType, string serviceSubType, esriSVCServerType serverType, int connectionID, string mapPath,
      string layerList, string tableList, string serviceName, string tilingSchemeFile, bool loadTilingFromBasemapLayer,
      bool makeUniqueFileName, int sharingTemplateID, bool configOnly = false, bool isViewingModeGlobalScene = false,
      bool forVectorTileService = false, bool offlineSD = false, bool saveSD = false)
    {
      if (!string.IsNullOrEmpty(manifestPath) && _serviceConfigurations.TryGetValue(manifestPath, out var held) && held.Manifest != null)
      {
        _currentServiceKey = manifestPath;
        return Tuple.Create(held.Manifest, manifestPath, held.ServiceType, held.ServiceSubType);
      }
      string draftPath = await SharingModule.CreateDefaultManifestAsync(RepositoryID, mapPath ?? string.Empty, serviceName ?? string.Empty,
        GetSessionID(), string.Empty, serviceType, serviceSubType ?? string.Empty, connectionID, manifestPath ?? string.Empty,
        sharingTemplateID, makeUniqueFileName, layerList ?? string.Empty, tableList ?? string.Empty, tilingSchemeFile ?? string.Empty,
        loadTilingFromBasemapLayer, isViewingModeGlobalScene, forVectorTileService, offlineSD, serverType);
      if (string.IsNullOrEmpty(draftPath))
        return null;
      SetCurrentConfiguration(draftPath, serviceType, serviceSubType, serverType, connectionID, forVectorTileService);
      var manifest = _serviceConfigurations[draftPath].Manifest;
      return manifest == null ? null : Tuple.Create(manifest, draftPath, serviceType, serviceSubType ?? string.Empty);
    }

    /// <summary>
    /// Makes the service's draft again for the page's current settings (its name, layers and tables, tiling) in place
    /// of the old one; gives the new draft and its path.
    /// </summary>
    internal async Task<Tuple<FacadeManifest, string>> UpdateServiceConfig(string oldManifestPath, eSVCServiceType serviceType,
      string serviceSubType, int connectionID, string serviceName, string newManifestPath, string mapPath, string layerList,
      string tableList, string tilingSchemeFile, bool loadTilingFromBasemapLayer, bool forVectorTileService, bool offlineSD,
      esriSVCServerType serverType)
    {
      if (!string.IsNullOrEmpty(oldManifestPath))
        _serviceConfigurations.Remove(oldManifestPath);
      var result = await GetServiceConfiguration(newManifestPath, serviceType, serviceSubType, serverType, connectionID, mapPath, layerList,
        tableList, serviceName, tilingSchemeFile, loadTilingFromBasemapLayer, false, -1, false, false, forVectorTileService, offlineSD);
      return result == null ? null : Tuple.Create(result.Item1, result.Item2);
    }

    // The draft of a service moved to another path (its service was renamed).
    internal void UpdateServiceConfigManifestPath(string oldManifestPath, string newManifestPath, eSVCServiceType serviceType,
      string serviceSubType, esriSVCServerType serverType, bool forVectorTileService)
    {
      if (string.IsNullOrEmpty(oldManifestPath) || string.IsNullOrEmpty(newManifestPath))
        return;
      _serviceConfigurations.TryGetValue(oldManifestPath, out var configuration);
      _serviceConfigurations.Remove(oldManifestPath);
      configuration ??= new ServiceConfiguration { Manifest = ReadManifest(newManifestPath) };
      configuration.ServiceType = serviceType;
      configuration.ServiceSubType = serviceSubType ?? string.Empty;
      configuration.ServerType = serverType;
      configuration.ForVectorTileService = forVectorTileService;
      _serviceConfigurations[newManifestPath] = configuration;
      if (string.Equals(_currentServiceKey, oldManifestPath, StringComparison.OrdinalIgnoreCase))
        _currentServiceKey = newManifestPath;
    }

    // The draft's file named after its service: the draft is saved under the new name (the path given back).
    internal string UpdateManifestPathFromServiceName(string manifestPath, ref FacadeManifest manifest)
    {
      if (manifest == null || string.IsNullOrEmpty(manifestPath))
        return manifestPath;
      string serviceName = manifest.GetServiceName();
      if (string.IsNullOrWhiteSpace(serviceName))
        return manifestPath;
      string newPath = Path.Combine(Path.GetDirectoryName(manifestPath) ?? string.Empty, SharingUtilities.UpdateFileName(serviceName) + Path.GetExtension(manifestPath));
      if (string.Equals(newPath, manifestPath, StringComparison.OrdinalIgnoreCase))
        return manifestPath;
      newPath = SharingUtilities.NextAvailableFilename(newPath);
      manifest.SaveManifest(newPath);
      if (File.Exists(manifestPath))
        File.Delete(manifestPath);
      return newPath;
    }

    // Names the current draft after its service.
    internal void UpdateServiceSDDraftFileName()
    {
      if (!_serviceConfigurations.TryGetValue(_currentServiceKey, out var configuration))
        return;
      var manifest = configuration.Manifest;
      string newPath = UpdateManifestPathFromServiceName(_currentServiceKey, ref manifest);
      UpdateServiceConfigManifestPath(_currentServiceKey, newPath, configuration.ServiceType, configuration.ServiceSubType,
        configuration.ServerType, configuration.ForVectorTileService);
    }

    // Writes the held draft to its file (the current one for an empty path).
    internal void SaveAsSDDraft(string manifestPath)
    {
      string key = string.IsNullOrEmpty(manifestPath) ? _currentServiceKey : manifestPath;
      if (key != null && _serviceConfigurations.TryGetValue(key, out var configuration))
        configuration.Manifest?.SaveManifest(key);
    }

    // The sharing job shares the given drafts.
    internal void UpdateSharingInfo(params string[] manifestPaths)
    {
      var info = SharingInfo;
      info.manifestPaths = manifestPaths.Where(p => !string.IsNullOrEmpty(p)).ToArray();
      SharingInfo = info;
    }

    // Points the draft at the service that it overwrites: the engine reads that service's configuration into it.
    internal async Task<FacadeManifest> UpdateOverwriteServiceConfig(string manifestPath, eSVCServiceType serviceType, string serviceSubType,
      string serviceName, string serviceFolder, string serviceItemID, string portalURL, int overwriteFlag, string connectionID)
    {
      bool updated = false;
      await QueuedTask.Run(() =>
      {
        var service = SharingModule.SharingService;
        if (!string.IsNullOrEmpty(serviceItemID))
          updated = service.UpdateConfigurationFromServiceID(manifestPath, serviceItemID, portalURL, overwriteFlag, RepositoryID, connectionID);
        else if (!string.IsNullOrEmpty(portalURL))
          updated = service.UpdateConfigurationFromService(manifestPath, serviceName, serviceType, serviceSubType, portalURL, overwriteFlag, RepositoryID, connectionID);
        else
          updated = service.UpdateConfigurationFromServerService(manifestPath, serviceName, serviceFolder, serviceType, serviceSubType, overwriteFlag, RepositoryID, connectionID);
      });
      if (!updated)
        return null;
      var manifest = ReadManifest(manifestPath);
      if (manifest != null && _serviceConfigurations.TryGetValue(manifestPath, out var configuration))
        configuration.Manifest = manifest;
      return manifest;
    }

    // Loads a tiling scheme (from a file, or from an existing service) into the draft.
    internal async Task<FacadeManifest> LoadTilingScheme(string manifestPath, string mapPath, string tilingSchemeFile, ItemInfoValue iiv,
      bool fromService, bool isServerManifest, eSVCServiceType serviceType, bool forVectorTileService)
    {
      var serverType = isServerManifest ? esriSVCServerType.esriSVCServerType_FullServer : esriSVCServerType.esriSVCServerType_LightweightOnline;
      bool loaded = false;
      await QueuedTask.Run(() =>
      {
        loaded = fromService
          ? SharingModule.SharingService.UpdateTilingSchemaFromService(RepositoryID, serverType, mapPath, manifestPath, ref iiv, forVectorTileService)
          : SharingModule.SharingService.UpdateTilingSchemaFromFile(RepositoryID, serverType, mapPath, manifestPath, tilingSchemeFile, false, forVectorTileService);
      });
      if (!loaded)
        return null;
      var manifest = ReadManifest(manifestPath);
      if (manifest != null && _serviceConfigurations.TryGetValue(manifestPath, out var configuration))
        configuration.Manifest = manifest;
      return manifest;
    }

    // The cache's static estimates written into the draft by the engine.
    internal async Task<FacadeManifest> UpdateStaticEstimates(string manifestPath, string mapPath, bool isMapService, eSVCServiceType serviceType)
    {
      bool updated = false;
      await QueuedTask.Run(() => updated = SharingModule.CacheEstimateSubService.UpdateStaticEstimates(RepositoryID, manifestPath, mapPath, isMapService, serviceType));
      return updated ? ReadManifest(manifestPath) : null;
    }

    // The tile cache's size and tile count for the job's draft, at the given quality and levels.
    internal async Task<Tuple<string, string>> EstimateTileCache(double quality, string levels, Progressor progressor)
    {
      var info = SharingInfo;
      string size = string.Empty, tileCount = string.Empty;
      await QueuedTask.Run(() => SharingModule.CacheEstimateSubService.EstimateTileCache(ref info, quality, levels, out size, out tileCount), progressor);
      return Tuple.Create(size, tileCount);
    }

    internal Task<string> CreateDefaultLayerPublishingProps(int repositoryID, string mapPath, string layerURIs, string tableURIs) =>
      QueuedTask.Run(() => SharingModule.SharingService.CreateDefaultLayerPublishingProps(repositoryID, mapPath, layerURIs, tableURIs));

    // Whether a server's service can be overwritten: the answer, the service's extensions and parameters, the server's
    // reason when it can't, and the service's map.
    internal async Task<(bool, string, string, string, string)> CanOverwriteServerService(string connectionID, string serviceURL)
    {
      bool canOverwrite = false;
      string soes = string.Empty, parameters = string.Empty, reason = string.Empty, mapName = string.Empty;
      await QueuedTask.Run(() => canOverwrite = SharingModule.SharingService.CanOverwriteServerService(RepositoryID, connectionID, serviceURL,
        out soes, out parameters, out reason, out mapName));
      return (canOverwrite, soes, parameters, reason, mapName);
    }

    // A tool service: the answer, its extensions and parameters, and the server's reason when it can't.
    internal async Task<Tuple<bool, string, string, string>> CanOverwriteGPService(string connectionID, string serviceURL)
    {
      var result = await CanOverwriteServerService(connectionID, serviceURL);
      return Tuple.Create(result.Item1, result.Item2, result.Item3, result.Item4);
    }

    // A portal's web layer, by its item's ID or else by its name: the answer, its extensions and parameters, the reason
    // when it can't, and its map.
    internal async Task<Tuple<bool, string, string, string, string>> CanOverwriteWebLayer(string portalURL, string serviceName,
      string serviceItemID, eSVCServiceType serviceType, string serviceSubType = "")
    {
      bool canOverwrite = false;
      string soes = string.Empty, parameters = string.Empty, reason = string.Empty, mapName = string.Empty;
      await QueuedTask.Run(() => canOverwrite = string.IsNullOrEmpty(serviceItemID)
        ? SharingModule.SharingService.CanOverwriteService(portalURL, serviceName, serviceType, serviceSubType ?? string.Empty, out soes, out parameters, out reason, out mapName)
        : SharingModule.SharingService.CanOverwriteServiceID(portalURL, serviceItemID, out soes, out parameters, out reason, out mapName));
      return Tuple.Create(canOverwrite, soes, parameters, reason, mapName);
    }

    // The portal's service item of that ID, as the engine reads it.
    internal async Task<ServiceInfo> GetServiceInfoFromID(string portalURL, string serviceItemID)
    {
      ServiceInfo serviceInfo = null;
      await QueuedTask.Run(() =>
      {
        string properties = SharingModule.SharingService.GetServiceInfoFromID(RepositoryID, portalURL, serviceItemID, out string folderID,
          out string serviceTitle, out string serviceName, out string extractServiceName, out bool isHosted, out bool byRef, out string serviceType,
          out string url, out string privateURL, out string connectionID, out string[] selectedCategories);
        serviceInfo = new ServiceInfo(serviceName ?? string.Empty, extractServiceName ?? string.Empty, serviceTitle, folderID, string.Empty,
          isHosted, byRef, serviceType, url, privateURL, connectionID, properties, selectedCategories);
      });
      return serviceInfo;
    }

    // A server's service of that name and folder, as the engine reads it.
    internal async Task<ServiceInfo> GetServerServiceInfo(string connectionID, string serviceName, string serviceFolder, eSVCServiceType serviceType)
    {
      ServiceInfo serviceInfo = null;
      await QueuedTask.Run(() =>
      {
        string properties = SharingModule.SharingService.GetServerServiceInfo(RepositoryID, connectionID, serviceName, serviceFolder, serviceType,
          out string folderID, out string serviceTitle, out string serviceOutName, out bool isHosted, out bool byRef, out string serviceOutType,
          out string url, out string privateURL);
        string name = string.IsNullOrEmpty(serviceFolder) ? serviceOutName ?? serviceName : serviceFolder + "/" + (serviceOutName ?? serviceName);
        serviceInfo = new ServiceInfo(name, string.Empty, serviceTitle, folderID, serviceFolder ?? string.Empty, isHosted, byRef,
          serviceOutType, url, privateURL, connectionID, properties, new string[0]);
        serviceInfo._serviceFolderName ??= string.Empty;
      });
      return serviceInfo;
    }

    // The engine's analyzer checks the job's drafts; its records come back through the module into the session's results.
    internal async Task Analyze(bool forPackaging, bool performanceOnly, Progressor progressor)
    {
      var results = performanceOnly ? AnalyzeSession.PerformanceAnalyzerResultsCollection : AnalyzeSession.AnalyzerResultsCollection;
      results.Clear();
      AnalyzeSession.AnalyzeStatus = Properties.Resources.AnalyzingProgress;
      var info = SharingInfo;
      await QueuedTask.Run(() => SharingModule.AnalyzingSubService.Analyze(ref info, forPackaging, performanceOnly), progressor);
      SharingInfo = info;
      AnalyzeSession.AnalyzeStatus = string.Empty;
    }

    // The job gets its id and staging folder from the engine before it is published.
    internal async Task InitializeSharingJob()
    {
      var info = SharingInfo;
      await QueuedTask.Run(() => SharingModule.StagingSubService.InitializeStaging(ref info));
      SharingInfo = info;
    }

    // Stages the job's drafts and publishes them; the engine writes the job's id and results back.
    internal async Task PublishAsync(Progressor progressor)
    {
      var info = SharingInfo;
      await QueuedTask.Run(() => SharingModule.PublishingSubService.Publish(ref info), progressor);
      SharingInfo = info;
    }

    private static FacadeManifest ReadManifest(string manifestPath)
    {
      if (string.IsNullOrEmpty(manifestPath) || !File.Exists(manifestPath))
        return null;
      SVCManifest svcManifest;
      using (var reader = new XmlTextReader(manifestPath) { XmlResolver = null })
        svcManifest = new XmlSerializer(typeof(SVCManifest)).Deserialize(reader) as SVCManifest;
      if (svcManifest == null)
        return null;
      var manifest = new FacadeManifest();
      manifest.Initialize(svcManifest);
      return manifest;
    }
  }
}
