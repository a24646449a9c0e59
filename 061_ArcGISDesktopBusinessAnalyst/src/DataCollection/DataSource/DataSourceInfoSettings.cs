using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource
{
  /// <summary>
  /// The data source settings made from the engine's <see cref="DataSourceInfo"/>: the kind of source
  /// read off the info, the local dataset for a local source and the alias (or the IDs) as its name.
  /// </summary>
  internal class DataSourceInfoSettings : IDataSourceSettings
  {
    public DataSourceInfoSettings(DataSourceInfo info)
    {
      Info = info;
      SourceType = GetSourceType(info);
      DatasetItem = SourceType == DataSourceType.Local ? new DatasetItem(info.datasetID) : null;
    }

    public DataSourceInfo Info { get; }

    /// <summary>
    /// The country that an online source names (null for other sources).
    /// </summary>
    public DataSourceCountrySettings CountrySettings => SourceType == DataSourceType.Online ? new DataSourceCountrySettings(Info.countryID) : null;

    public DataSourceType SourceType { get; }

    public DatasetItem DatasetItem { get; }

    public string DisplayName
    {
      get
      {
        if (!string.IsNullOrEmpty(Info.alias))
          return Info.alias;
        switch (SourceType)
        {
          case DataSourceType.Local:
            return Info.datasetID;
          case DataSourceType.Online:
            return string.IsNullOrEmpty(Info.countryHierarchy) ? Info.countryID : Info.countryID + " (" + Info.countryHierarchy + ")";
          default:
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// A local source without a dataset is the default source (none chosen yet); custom data has no
    /// analyst dataset.
    /// </summary>
    private static DataSourceType GetSourceType(DataSourceInfo info)
    {
      switch (info.source)
      {
        case CalcSource.Local:
          return string.IsNullOrEmpty(info.datasetID) ? DataSourceType.Default : DataSourceType.Local;
        case CalcSource.Online:
          return DataSourceType.Online;
        default:
          return DataSourceType.NoDataset;
      }
    }
  }
}
