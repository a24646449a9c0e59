using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The core module's services and managers: the engine's services are looked up when first asked
  /// for (and again while none is registered); the licence manager, the sign-on model, the HTTP
  /// manager and the project's undo stack are made when first asked for.
  /// </summary>
  public sealed partial class CoreModule
  {
    internal static IProjectService ProjectService
    {
      get
      {
        if (_projectService == null)
          _projectService = ServiceManager.Find<IProjectService>();
        return _projectService;
      }
    }

    internal static IAGOBrowseService AGOBrowseService
    {
      get
      {
        if (_agoBrowseService == null)
          _agoBrowseService = ServiceManager.Find<IAGOBrowseService>();
        return _agoBrowseService;
      }
    }

    IAGOBrowseService IInternalAGOBrowseServiceProvider.AGOBrowseService => AGOBrowseService;

    internal static IPackagingService PackagingService
    {
      get
      {
        if (_packagingService == null)
          _packagingService = ServiceManager.Find<IPackagingService>();
        return _packagingService;
      }
    }

    IPackagingService IInternalPackagingServiceProvider.PackagingService => PackagingService;

    internal IDeviceLocationListenerService DeviceLocationListenerService
    {
      get
      {
        if (_deviceLocationListenerService == null)
          _deviceLocationListenerService = ServiceManager.Find<IDeviceLocationListenerService>();
        return _deviceLocationListenerService;
      }
    }

    /// <summary>The project's undo stack; a new one after each project closes.</summary>
    internal static OperationManager OperationManager => _projectOperationManager ?? (_projectOperationManager = new OperationManager());

    OperationManager IInternalCoreModule.OperationManager => OperationManager;

    internal static LicenseManager GetLicenseManager() => _licenseMgr ?? (_licenseMgr = LicenseManager.CreateLicenseManager(null));

    SignOn IInternalCoreModule.GetSignOn() => _signOnModel ?? (_signOnModel = new SignOn());

    EsriHttpManager IInternalCoreModule.GetEsriHttpManager() => _esriHttpMgr ?? (_esriHttpMgr = new EsriHttpManager());

    FavoritesManager IInternalCoreModule.GetFavoritesManager() => _favoritesManager;

    SystemFavoritesManager IInternalCoreModule.GetSystemFavoritesManager() => _systemFavoritesManager;

    LivingAtlasManager IInternalCoreModule.GetLivingAtlasManager() => _livingAtlasManager;

    private CIMPayloadUtil _cimPayloadUtil;

    CIMPayloadUtil IInternalCoreModule.CIMPayloadUtil => _cimPayloadUtil ?? (_cimPayloadUtil = new CIMPayloadUtil());

    /// <summary>The context menu the configuration declares under the id.</summary>
    System.Windows.Controls.ContextMenu IInternalCoreModule.GetContextMenu(string menuID) =>
      ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(menuID);

    /// <summary>The core module opens projects, not templates.</summary>
    bool IBackStageProjectController.IsTemplate() => false;

    /// <summary>The engine's id of the open project, -1 while none is open.</summary>
    internal int GetCurrentProjectID() => _project?.ID ?? -1;

    internal static bool IsProjectOpening
    {
      get => s_isProjectIsOpening;
      set => s_isProjectIsOpening = value;
    }

    internal bool ShowItemPopups
    {
      get => _showTooltips;
      set => _showTooltips = value;
    }

    internal bool ShowAdvancedItemPopups
    {
      get => _showAdvancedTooltips;
      set => _showAdvancedTooltips = value;
    }
  }
}
