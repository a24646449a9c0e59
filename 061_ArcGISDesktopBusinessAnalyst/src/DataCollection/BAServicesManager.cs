/*
 * Gives one shared entry point to the analyst's services. A single instance is created eagerly,
 * and its properties look each service up through ServiceManager.Find on every read rather than
 * caching it. The partial's CreateDataSourceInfo and ReadCCLProperties keep one lookup in a local
 * and fall back to defaults when it yields null.
 */
using ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The analyst's services as the application's service manager finds them (the native engine's,
  /// or ones registered in the process); null where there is none.
  /// </summary>
  internal sealed partial class BAServicesManager : IServicesManager
  {
    /// <summary>
    /// Initialised together with the type, and the constructor is private, so every caller shares
    /// this instance.
    /// </summary>
    public static BAServicesManager Instance { get; } = new BAServicesManager();

    private BAServicesManager()
    {
    }

    public IDatabaseSupportService DatabaseSupportService => ServiceManager.Find<IDatabaseSupportService>();

    public IDataSourceService DataSourceService => ServiceManager.Find<IDataSourceService>();

    public IDataCollectionService DataCollectionService => ServiceManager.Find<IDataCollectionService>();

    public IStandardGeographiesService StandardGeographiesService => ServiceManager.Find<IStandardGeographiesService>();

    public ITargetMarketingService TargetMarketingService => ServiceManager.Find<ITargetMarketingService>();

    public ISurveyProfileService SurveyProfileService => ServiceManager.Find<ISurveyProfileService>();

    public IColorCodedLayerService ColorCodedLayerService => ServiceManager.Find<IColorCodedLayerService>();

    public IGPEnvironmentService GPEnvironmentService => ServiceManager.Find<IGPEnvironmentService>();
  }
}
