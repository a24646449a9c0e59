using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The countries, local datasets and data browser models of the data source service. Read it on
  /// the queued task, as the service asks.
  /// </summary>
  internal sealed partial class DataCollections : IDataCollectionProvider
  {
    public static DataCollections Instance { get; } = new DataCollections();

    private IDataBrowserModel _geCountries;

    private DataCollections()
    {
    }

    public IReadOnlyList<IGeoenrichmentCountryInfo> Countries
    {
      get
      {
        ICountries countries = BAServicesManager.Instance.DataSourceService.Countries;
        return EnumerableTools.MakeList(countries.Count, countries.GetCountry)
          .Select(country => (IGeoenrichmentCountryInfo)new GeoenrichmentCountryInfo(country)).ToList();
      }
    }

    public IDataBrowserModel GECountries => _geCountries ?? (_geCountries = new CountriesModel());

    public IEnumerable<DatasetItem> LocalDatasets => GetLocalDatasets().Select(dataset => new DatasetItem(dataset.id));

    public DatasetItem GetLocalDatasetById(string datasetId)
    {
      return LocalDatasets.FirstOrDefault(item => string.Equals(item.DatasetID, datasetId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The data browser model of the variables or survey profiles of a data source: a local dataset's
    /// standard collections, an online country's geoenrichment collections, each with the custom data
    /// collections, as the data collection service gives them.
    /// </summary>
    public IDataBrowserModel GetDataCollections(IDataSourceSettings dataSourceSettings, ItemType itemType)
    {
      DataSourceInfo? info = DataSourceSettingsTools.GetInfoFromSettings(dataSourceSettings);
      if (itemType == ItemType.Profile)
        return new DataCollectionsModel<ISurveyProfile>(new SurveyProfilesSource(info.GetValueOrDefault()));
      IDataCollectionService service = BAServicesManager.Instance.DataCollectionService;
      var collections = new List<IDataCollections>();
      if (info.HasValue && info.Value.source == CalcSource.Online)
        collections.Add(service.GetGeoenrichmentCollections(info.Value.countryID, info.Value.countryHierarchy));
      else if (info.HasValue && info.Value.source == CalcSource.Local)
        collections.Add(service.GetStandardCollections(info.Value.datasetID));
      collections.Add(service.GetCustomCollections(info?.datasetID));
      return new DataCollectionsModel<DCField>(new DataCollectionsSource(collections, info));
    }

    public bool IsStreetNetworkLicensed(string datasetId)
    {
      return GetLocalDatasets().Any(dataset => string.Equals(dataset.id, datasetId, StringComparison.OrdinalIgnoreCase) && dataset.isStreetMapLicensed);
    }

    private static IEnumerable<LocalDataset> GetLocalDatasets()
    {
      ILocalDatasets datasets = BAServicesManager.Instance.DataSourceService.GetLocalDatasets();
      return EnumerableTools.MakeSequence(datasets.Count, datasets.GetLocalDataset);
    }
  }
}
