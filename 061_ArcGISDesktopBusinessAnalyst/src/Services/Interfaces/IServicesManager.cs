using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces
{
  /// <summary>
  /// The engine's analyst services that models reach through their services manager.
  /// </summary>
  internal interface IServicesManager
  {
    IDatabaseSupportService DatabaseSupportService { get; }

    IDataSourceService DataSourceService { get; }

    IDataCollectionService DataCollectionService { get; }
  }
}
