using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings
{
    /// <summary>
    /// The switcher's choice as the data source settings that its callers hand on: the local dataset for a
    /// local source and the name the switcher shows for the choice.
    /// </summary>
    internal partial class CountrySwitcherSettings : IDataSourceSettings
    {
        public DatasetItem DatasetItem => SourceType == DataSourceType.Local ? new DatasetItem(DatasetId) : null;

        public string DisplayName { get; set; }
    }
}
