using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using ServiceContracts;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings
{
    /// <inheritdoc cref="ICountrySwitcherSettings"/>
    internal partial class CountrySwitcherSettings : ICountrySwitcherSettings
    {
        /// <summary>
        /// Creates the <see cref="CountrySwitcherSettings"/> instance using the specified <paramref name="dataSource"/>.
        /// </summary>
        /// <param name="dataSource">The dataSource.</param>
        /// <returns></returns>
        public static CountrySwitcherSettings Create(DataSourceInfo dataSource)
        {
            // Local sources keep only the dataset ID, and online sources keep only the country and
            // hierarchy IDs; the unused IDs are set to empty strings.
            if (dataSource.source == CalcSource.Local)
            {
                return new CountrySwitcherSettings(dataSource.datasetID);
            }
            else
            {
                return new CountrySwitcherSettings(dataSource.countryID, dataSource.countryHierarchy);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CountrySwitcherSettings"/> class.
        /// </summary>
        /// <param name="datasetId">The dataset identifier.</param>
        public CountrySwitcherSettings(string datasetId)
        {
            DatasetId = datasetId;
            CountryId = string.Empty;
            CountryHierarchyId = string.Empty;
            SourceType = DataSourceType.Local;
            // A local source always loads local datasets, so callers cannot turn this off.
            LoadLocalDataSets = true; // Local geodatabase is loaded
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CountrySwitcherSettings"/> class.
        /// </summary>
        /// <param name="countryId">The country identifier.</param>
        /// <param name="countryHierarchyId">The country hierarchy identifier e.g. ACS, Core.</param>
        /// <param name="loadLocalDataSets">If <see langword="true"/>, then loads local datasets (were added to ArcGIS).</param>
        public CountrySwitcherSettings(string countryId, string countryHierarchyId, bool loadLocalDataSets = true)
        {
            CountryId = countryId;
            CountryHierarchyId = countryHierarchyId;
            // DatasetId is empty, never null, so consumers can compare it without a null check.
            DatasetId = string.Empty;
            SourceType = DataSourceType.Online;
            // Defaults to true; pass false to show only online countries.
            LoadLocalDataSets = loadLocalDataSets;
        }

        /// <inheritdoc cref="ICountrySwitcherSettings.SourceType"/>
        public DataSourceType SourceType { get; }

        /// <inheritdoc cref="ICountrySwitcherSettings.CountryId"/>
        public string CountryId { get; }

        /// <inheritdoc cref="ICountrySwitcherSettings.CountryHierarchyId"/>
        public string CountryHierarchyId { get; }

        /// <inheritdoc cref="ICountrySwitcherSettings.DatasetId"/>
        public string DatasetId { get; }

        /// <inheritdoc cref="ICountrySwitcherSettings.LoadLocalDataSets"/>
        public bool LoadLocalDataSets { get; }
    }
}
