using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The module's start and the engine services it talks to.
  /// </summary>
  public sealed partial class DataSourcesRasterModule : Module
  {
    // Portal item types handed to the remote task processor when it checks or creates a service.
    private const string c_serviceTypeImage = "Image Service";
    private const string c_serviceTypeImageTilesOnly = "Tiled Imagery";
    private const string c_serviceTypeImageCollection = "Image Collection";

    private static DataSourcesRasterModule _this;
    private static IRasterService _rasterService;
    private static IRasterTypeService _rasterTypeService;
    private static IRasterPropertiesService _rasterPropertiesService;
    private static IImageClassificationService _imageClassificationService;
    private static IRasterFunctionEditorService _rasterFunctionEditorService;
    private static IRemoteTaskProcessorService _remoteTaskProcessorService;

    // Answers for the active portal; OnActivePortalChanged clears them.
    private static bool? _canDoRemoteRasterAnalysis;
    private static bool? _canDoRemoteOrthoMapping;
    private static INativePropertySet _portalSharingPrivileges;

    /// <summary>The module as the framework loaded it (id esri_datasourcesraster).</summary>
    internal static DataSourcesRasterModule Current =>
      _this ?? (_this = (DataSourcesRasterModule)FrameworkApplication.FindModule("esri_datasourcesraster"));

    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IInternalCoreModule CoreModuleInternal => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    // The layer last selected in the active contents, and the same when it is a raster layer.
    internal static Layer MapTOC_MostRecentlySelectedLayer => MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;

    internal static IInternalBasicRasterLayer MapTOC_MostRecentlySelectedRasterLayer => MapTOC_MostRecentlySelectedLayer as IInternalBasicRasterLayer;

    protected override bool Initialize()
    {
      _this = this;
      SubscribeToPortalChange();
      ImageSpace.ImageSpaceManager.Instance.Initialize();
      return true;
    }

    // The remote task piece clears its portal answers on a portal change (DataSourcesRasterModule.Portal.cs).
    partial void SubscribeToPortalChange();
    partial void UnsubscribeFromPortalChange();

    protected override void Uninitialize()
    {
      UnsubscribeFromPortalChange();
      ImageSpace.ImageSpaceManager.Instance.Uninitialize();
      _this = null;
    }

    #region Engine services

    // Each service is looked up on first use, and the module registers once for its callbacks.
    private static T FindService<T>(ref T service) where T : class
    {
      if (service == null)
      {
        service = ServiceManager.Find<T>();
        (service as IDesktopServiceRegisterSync)?.Advise(Current);
      }
      return service;
    }

    internal static IRasterService RasterService => FindService(ref _rasterService);

    internal static IRasterPropertiesService RasterPropertiesService => FindService(ref _rasterPropertiesService);

    /// <summary>
    /// Looked up lazily on first use. At that point the module is registered once with the service
    /// through Advise, and the same instance is returned afterwards.
    /// </summary>
    internal static IRasterTypeService RasterTypeService
    {
      get
      {
        if (_rasterTypeService == null)
        {
          _rasterTypeService = ServiceManager.Find<IRasterTypeService>();
          ((_rasterTypeService) as IDesktopServiceRegisterSync).Advise(DataSourcesRasterModule.Current);
        }
        return _rasterTypeService;
      }
    }

    /// <summary>A new, empty engine property set, made on the engine's thread.</summary>
    internal static Task<INativePropertySet> CreatePropertySetAsync() =>
      ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => RasterTypeService.CreateNativePropertySet());

    /// <summary>Whether the address is in a cloud store (a connection file's path or a cloud address).</summary>
    internal static Task<bool> IsCloudStorage(string uri) =>
      BackgroundTask.Run(() => RasterTypeService.IsCloudStorage(uri), BackgroundProgressor.None);

    internal static IImageClassificationService ImageClassificationService => FindService(ref _imageClassificationService);

    internal static IRasterFunctionEditorService RasterFunctionEditorService => FindService(ref _rasterFunctionEditorService);

    internal static Task<string> GetImageSupportDataNodeDetails(string nodePath, string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportDataNodeDetails(nodePath, dataConnectionXml), BackgroundProgressor.None);

    #endregion
  }
}
