using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource
{
  /// <summary>
  /// Reads the analyst's data source environment ("baDataSource") through the engine's data source
  /// service and turns it into <see cref="IDataSourceSettings"/> and back.
  /// </summary>
  internal static class DataSourceSettingsTools
  {
    /// <summary>
    /// Whether the active portal is signed on; online sources need it. Call it on the queued task.
    /// </summary>
    public static bool IsPortalSignedOn()
    {
      ArcGISPortal portal = ArcGISPortalManager.Current.GetActivePortal();
      return portal != null && portal.IsSignedOn();
    }

    /// <summary>
    /// The settings of the data source that the project's environment names now.
    /// </summary>
    public static Task<IDataSourceSettings> GetDatasourceSettings()
    {
      return QueuedTask.Run(() =>
      {
        IDataSourceService service = BAServicesManager.Instance.DataSourceService;
        return CreateFromDataSourceInfo(service.GetDataSource(service.GetDataSourceEnvironmentValue()));
      });
    }

    public static IDataSourceSettings CreateFromDataSourceInfo(DataSourceInfo info)
    {
      return new DataSourceInfoSettings(info);
    }

    /// <summary>
    /// The settings that an environment string names, or null where the service can't read it.
    /// </summary>
    public static DataSourceInfoSettings GetDataSourceSettingsFromEnvironmentsString(string environment, bool checkLocalDatasets)
    {
      DataSourceInfo? info = Deserialize(environment, checkLocalDatasets);
      return info.HasValue ? new DataSourceInfoSettings(info.Value) : null;
    }

    /// <summary>
    /// The engine's data source info for the settings, or null where the settings name no source
    /// that the info can hold.
    /// </summary>
    public static DataSourceInfo? GetInfoFromSettings(IDataSourceSettings settings)
    {
      switch (settings)
      {
        case DataSourceInfoSettings infoSettings:
          return infoSettings.Info;
        case ICountrySwitcherSettings countrySwitcherSettings:
          return new DataSourceInfo
          {
            source = countrySwitcherSettings.SourceType == DataSourceType.Local ? CalcSource.Local : CalcSource.Online,
            datasetID = countrySwitcherSettings.DatasetId,
            countryID = countrySwitcherSettings.CountryId,
            countryHierarchy = countrySwitcherSettings.CountryHierarchyId,
            alias = settings.DisplayName
          };
      }
      if (settings == null)
        return null;
      switch (settings.SourceType)
      {
        case DataSourceType.Local:
          return new DataSourceInfo { source = CalcSource.Local, datasetID = settings.DatasetItem?.DatasetID, alias = settings.DisplayName };
        case DataSourceType.NoDataset:
          return new DataSourceInfo { source = CalcSource.CustomData, alias = settings.DisplayName };
        default:
          return null;
      }
    }

    /// <summary>
    /// The alias that an environment string carries, or null where it has none or can't be read.
    /// </summary>
    public static string ParseAlias(string environment)
    {
      DataSourceInfo? info = Deserialize(environment, false);
      return info.HasValue && !string.IsNullOrEmpty(info.Value.alias) ? info.Value.alias : null;
    }

    /// <summary>
    /// The data source in the short form the experience log keeps: the kind of source and its IDs
    /// (the dataset for a local source, the country and hierarchy for an online one).
    /// </summary>
    public static string EnvironmentStringToEUEIString(string environment)
    {
      DataSourceInfo? info = Deserialize(environment, false);
      if (!info.HasValue)
        return string.Empty;
      DataSourceInfo value = info.Value;
      switch (value.source)
      {
        case CalcSource.Local:
          return "Local:" + value.datasetID;
        case CalcSource.Online:
          return "Online:" + value.countryID + ":" + value.countryHierarchy;
        default:
          return value.source.ToString();
      }
    }

    private static DataSourceInfo? Deserialize(string environment, bool checkLocalDatasets)
    {
      IDataSourceService service = BAServicesManager.Instance.DataSourceService;
      if (service == null || string.IsNullOrEmpty(environment))
        return null;
      try
      {
        return service.DeserializeDataSource(environment, checkLocalDatasets);
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
