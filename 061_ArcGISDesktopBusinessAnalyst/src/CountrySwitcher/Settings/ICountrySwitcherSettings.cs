/*
 * Read-only country switcher settings: data source type, country, hierarchy and dataset IDs, and
 * whether local datasets load.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings
{
  public interface ICountrySwitcherSettings
  {
    DataSourceType SourceType { get; }
    string CountryId { get; }
    string CountryHierarchyId { get; }
    string DatasetId { get; }
    bool LoadLocalDataSets { get; }
  }
}
