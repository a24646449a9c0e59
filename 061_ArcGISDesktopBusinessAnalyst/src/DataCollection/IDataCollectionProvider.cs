/*
 * Supplies country info, a countries model, local datasets with lookup by ID, data browser models
 * built from source settings and item type, and a per-dataset street network license check.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal interface IDataCollectionProvider
  {
    IReadOnlyList<IGeoenrichmentCountryInfo> Countries { get; }
    IDataBrowserModel GECountries { get; }
    IEnumerable<DatasetItem> LocalDatasets { get; }
    DatasetItem GetLocalDatasetById(string datasetId);
    IDataBrowserModel GetDataCollections(IDataSourceSettings dataSourceSettings, ItemType itemType);
    bool IsStreetNetworkLicensed(string datasetId);
  }
}
