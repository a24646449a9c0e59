/*
 * Loads, validates, defaults and stores the report player's area settings, which are kept as a
 * JSON string in the application's InfographicWebAppOptions user setting. GetReportPlayerSettings
 * deserializes the stored string. If the string is blank or fails the local checks, it builds
 * defaults with CreateDefaultSettings and writes them back. TrySaveReportPlayerSettings runs the
 * fuller ValidateAsync checks before writing. Both hold the same AsyncLock, so a read-and-repair
 * cannot interleave with a save, and country and collection lookups go through the data source
 * services on QueuedTask.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl;
using ArcGIS.Desktop.BusinessAnalyst.ReportEditor;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration
{
    internal static class ReportPlayerSettingsManager
    {
        /// <summary>
        /// Shared by GetReportPlayerSettings and TrySaveReportPlayerSettings; each holds it across
        /// its whole read, validate and write sequence.
        /// </summary>
        private static readonly AsyncLock GetSaveLock = new AsyncLock();

        private static string SettingsProperty {
            get => ArcGIS.Desktop.Internal.Mapping.Properties.Settings.Default.InfographicWebAppOptions;
            // Every assignment saves the settings at once, so callers need no separate save step.
            set {
                ArcGIS.Desktop.Internal.Mapping.Properties.Settings.Default.InfographicWebAppOptions = value;
                ArcGIS.Desktop.Internal.Mapping.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Adds service-backed checks to ValidateNonPortalSettings: the points travel mode ID must
        /// resolve through TravelModesCache, and the country ID must match an available country,
        /// ignoring case. These checks run first and the local checks last, and any failure returns
        /// false rather than throwing.
        /// </summary>
        public static async Task<bool> ValidateAsync(IAreaSettings settings)
        {
            if (settings == null)
                return false;

            // check if travel mode id exists
            var travelMode = await TravelModesCache.GetTravelModeByIdAsync(settings.pointsTravelModeId);
            if (travelMode == null)
                return false;

            //check if country exists
            var hasCountry = (await QueuedTask.Run(GetCountries)).Any(
                x => string.Equals(x.ID, settings.countryId, System.StringComparison.InvariantCultureIgnoreCase));
            // An empty country list also ends here with false.
            if (!hasCountry)
                return false;


            return ValidateNonPortalSettings(settings);
        }

        /// <summary>
        /// Checks that need no service call: the points unit may be any known impedance unit, the
        /// lines unit must be a distance unit, both distances must be strictly positive, and the
        /// country and travel mode IDs must be non-empty. Null input gives false.
        /// </summary>
        private static bool ValidateNonPortalSettings(IAreaSettings settings)
        {
            if (settings == null)
                return false;

            //check travel units
            if (!ImpedanceUnit.AllUnits.Any(x => x.Id == settings.pointsUnitId))
                return false;

            if (!ImpedanceUnit.GetUnitsByType(ImpedanceUnitType.Distance).Any(x => x.Id == settings.linesUnitId))
                return false;

            // check that lines and points distances are positive
            if (settings.linesDistance <= 0 || settings.pointsDistanceOrTime <= 0)
                return false;

            // True only when neither ID is null or empty.
            return !(new List<string> { settings.countryId, settings.pointsTravelModeId })
                .Any(string.IsNullOrEmpty);
        }


        /// <summary>
        /// Stored settings get only the local checks, so a stored country or travel mode that no
        /// longer exists is still returned. When the string is blank or invalid, the deserialized
        /// object, if any, is passed to CreateDefaultSettings. Its other fields are kept while the
        /// defaulted ones are overwritten, and the result is written back so the next call reads it
        /// directly.
        /// </summary>
        public static async Task<ReportPlayerSettings> GetReportPlayerSettings()
        {
            using (await GetSaveLock.Lock())
            {
                ReportPlayerSettings settings = null;
                var settingsString = SettingsProperty;
                if (!string.IsNullOrWhiteSpace(settingsString))
                {
                    settings = JsonTools.Deserialize<ReportPlayerSettings>(settingsString);
                    if (ValidateNonPortalSettings(settings))
                        return settings;
                }

                settings = await CreateDefaultSettings(settings);

                SettingsProperty = JsonTools.Serialize(settings);
                return settings;
            }
        }

        /// <summary>
        /// Returns false and writes nothing when ValidateAsync fails; validation runs inside the
        /// lock, so the checked value is the one stored.
        /// </summary>
        public static async Task<bool> TrySaveReportPlayerSettings(ReportPlayerSettings settings)
        {
            using (await GetSaveLock.Lock())
            {
                // validate BA settings
                if (!await ValidateAsync(settings))
                    return false;

                SettingsProperty = JsonTools.Serialize(settings);
                return true;
            }
        }

        #region Helpers

        /// <summary>
        /// Distance maps to miles; every other unit type maps to minutes.
        /// </summary>
        public static ImpedanceUnit GetDefaultUnitByType(ImpedanceUnitType unitType)
        {
            switch (unitType)
            {
                case ImpedanceUnitType.Distance:
                    return ImpedanceUnit.Miles;
                default:
                    return ImpedanceUnit.Minutes;
            }
        }
        /// <summary>
        /// Pairs with GetDefaultUnitByType: 1 for distance, meaning one mile, and 5 for any other
        /// type, meaning five minutes.
        /// </summary>
        public static double GetDefaultUnitValueByType(ImpedanceUnitType unitType)
        {
            switch (unitType)
            {
                case ImpedanceUnitType.Distance:
                    return 1;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Builds online data source settings for the country from the ID of its default
        /// hierarchy's description.
        /// </summary>
        private static IDataSourceSettings GetOnlineDataSource(ICountry country)
        {
            return DataSourceSettingsTools.CreateFromDataSourceInfo(new DataSourceInfo
            {
                source = CalcSource.Online,
                countryID = country.ID,
                countryHierarchy = country.Hierarchies.GetDefaultHierarchy().Description.ID
            });
        }
        /// <summary>
        /// Yields lazily in priority order, and the environment country is offered only when the
        /// environment string parses to an online source. Candidates can repeat: a current region
        /// of US yields "US" twice, which does no harm because the caller takes the first match.
        /// </summary>
        private static IEnumerable<string> GetDefaultCountryIds()
        {

            var env = DataSourceSettingsTools.GetDataSourceSettingsFromEnvironmentsString(
                BAServicesManager.Instance.DataSourceService.GetDataSourceEnvironmentValue(), true);

            if (env != null && env.SourceType == DataSourceType.Online)
                yield return env.CountrySettings.CountryInfo.ID;

            // Uppercased because the caller compares country IDs with case-sensitive equality.
            yield return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpperInvariant();
            yield return @"US";
            yield return @"CA";
        }

        /// <summary>
        /// Copies the service's countries into a list by index, from 0 up to Count.
        /// </summary>
        internal static IReadOnlyList<ICountry> GetCountries()
        {
            var countries = BAServicesManager.Instance.DataSourceService.Countries;
            return EnumerableTools.MakeList(
                countries.Count,
                countries.GetCountry);
        }

        #endregion

        /// <summary>
        /// With null input a new object is created; otherwise the given object is changed and
        /// returned. Country and selected variables are filled inside the QueuedTask block, then
        /// the straight-line travel and line buffer defaults are set unconditionally. If the block
        /// throws, selectedVariables becomes empty but any country already set is kept.
        /// </summary>
        public static async Task<ReportPlayerSettings> CreateDefaultSettings(ReportPlayerSettings sourceSettings = null)
        {
            var result = sourceSettings ?? new ReportPlayerSettings();
            try
            {
                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                {
                    #region Set Country, data source, and variables from first country with data and variables AND have description ID (possibly data is no longer available)

                    var countries = GetCountries();
                    if (countries == null)
                        return; // nothing to do

                    // Candidates are tried in the order GetDefaultCountryIds yields them, so an
                    // online environment country wins over the current region, then "US", then
                    // "CA". If none matches an available country ID, the first country in the
                    // list is used, which throws if the list is empty.
                    var c = GetDefaultCountryIds().SelectMany(countryId => countries,
                            (countryId, country) => new { countryId, country })
                        .Where(a => a.country.ID == a.countryId).Select(a => a.country).FirstOrDefault() ?? countries[0];

                    result.countryId = c.ID;

                    // set default data source
                    var dataSource = GetOnlineDataSource(c);

                    // set first collection
                    var collections =
                        BAServicesManager.Instance.DataCollectionService.GetGeoenrichmentCollections(c.ID,
                            c.Hierarchies.GetDefaultHierarchy().Description.ID);
                    IDataCollection dc = null;
                    try
                    {
                        // Prefers the collection with ID KeyGlobalFacts and falls back to the
                        // first collection only if that lookup throws. With no collections, dc
                        // stays null and selectedVariables is left untouched.
                        dc = collections.GetDataCollectionById(@"KeyGlobalFacts");
                    }
                    catch
                    {
                        if (collections.Count > 0)
                            dc = collections.GetDataCollection(0);
                    }

                    if (dc != null)
                    {
                        // set variables
                        var fields = EnumerableTools.MakeSequence(dc.Fields.Count, dc.Fields.GetField, null);
                        var variableAttributes = new List<string>();
                        foreach (var field in fields)
                        {
                            // Every field is tagged with the collection's first category; a
                            // collection with no categories throws here, and the outer catch
                            // clears selectedVariables.
                            var categoryId = new CollectionID(new CollectionsGroup.CollectionsGroupID(dc.Categories.GetCategory(0).Id), dc.Description.id);
                            var field1 = new DataCollectionInfo.FieldItem(field, Enumerable.Empty<IFilteredValue>(), categoryId);
                            // One entry per supported presentation type: a field offering two
                            // types contributes two strings, each its full ID followed by that
                            // type's suffix from ValueRow.Suffix.
                            var variables = DataBrowserControlBase.GetSupportedPresentationTypes(field1).Select(supType => new { supType, suffix = ValueRow.Suffix[supType] })
                                    .Select(a => field1.ID.FullId + a.suffix);

                            variableAttributes.AddRange(variables);
                        }

                        // Entries from all fields are joined with semicolons into one string.
                        result.selectedVariables = string.Join(@";", variableAttributes);
                    }

                    #endregion
                });
            }
            catch
            {
                result.selectedVariables = string.Empty;
            }

      
            // find a compatible straight line travel mode and units
            var straightLine = TravelMode.StraightLine;
            // The travel mode is always straight line, so points get the default unit and value
            // for its unit type, for example 1 mile if that type is distance.
            result.pointsTravelModeId = straightLine.Id;
            result.pointsUnitId = GetDefaultUnitByType(straightLine.UnitType).Id;
            result.pointsDistanceOrTime = GetDefaultUnitValueByType(straightLine.UnitType);

            // Lines always default to 1 mile, whatever the points travel mode uses.
            result.linesUnitId = GetDefaultUnitByType(ImpedanceUnitType.Distance).Id;
            result.linesDistance = GetDefaultUnitValueByType(ImpedanceUnitType.Distance);

            return result;

        }

    }
}
