/*
 * Defines the JSON data contracts for a turn-category penalty configuration and the helpers that
 * read, write and interpret it. The top-level class holds an azimuth range, a road-classification
 * setting, a default delay, a drive-side rule and a list of relative turn categories.
 * QueryAbsoluteCategories settles the drive side, using the machine's current region when the rule
 * is not explicit, and turns each relative category into a sorted absolute category through
 * TurnCategoryPenaltyUtility. JSON text comes from a file on disk (the default one sits under the
 * system resources path), and FromJSON never returns null. Relative categories can also be
 * expanded into keys, and lists of two-letter region codes can be checked.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Round-trips through DataContractJsonSerializer. That serializer does not run constructors
    /// when it reads, so a member absent from the JSON keeps its type's default value (0, false or
    /// null), not the value set by the constructors below.
    /// </summary>
    [DataContract]
    public sealed class TurnCategoryPenaltyEvaluatorConfiguration
    {
        /// <summary>
        /// Builds the fallback configuration that FromJSON returns for blank or unreadable input:
        /// default azimuth and road-classification settings, zero delay, the DefaultSide rule and
        /// empty arrays.
        /// </summary>
        public TurnCategoryPenaltyEvaluatorConfiguration()
        {
            this.AzimuthRange = new AzimuthRangeConfiguration();
            this.RoadClassification = new RoadClassificationConfiguration();
            this.DefaultDelaySeconds = default(double);
            this.DriveSideOfRoadRule = DriveSideOfRoadRule.DefaultSide;
            this.RelativeTurnCategoryArray = Array.Empty<RelativeTurnCategory>();
            this.TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray = Array.Empty<string>();
        }

        public TurnCategoryPenaltyEvaluatorConfiguration(
            AzimuthRangeConfiguration azimuthRange,
            RoadClassificationConfiguration roadClassification,
            double defaultDelaySeconds,
            DriveSideOfRoadRule driveSideOfRoadRule,
            RelativeTurnCategory[] relativeTurnCategoryArray,
            string[] isoRegionNamesLHSDriveArray = default(string[]))
        {
            this.AzimuthRange = azimuthRange;
            this.RoadClassification = roadClassification;
            this.DefaultDelaySeconds = defaultDelaySeconds;
            this.DriveSideOfRoadRule = driveSideOfRoadRule;
            // A null category array becomes an empty one, so later readers don't have to handle
            // null from this path.
            this.RelativeTurnCategoryArray = relativeTurnCategoryArray ?? new RelativeTurnCategory[0];

            // The left-hand-drive region list only matters for the DefaultSide rule, where the
            // drive side is looked up. With an explicit RightSide or LeftSide rule the list is
            // dropped and stored as empty, so a stale list can't persist.
            if (this.DriveSideOfRoadRule != DriveSideOfRoadRule.DefaultSide)
                isoRegionNamesLHSDriveArray = default(string[]);
            this.TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray = isoRegionNamesLHSDriveArray ?? Array.Empty<string>();
        }

        #region Data Members

        /// <summary>
        /// Members with an Order value are written after the unordered ones (DefaultDelaySeconds
        /// and the region array), following DataContract ordering rules. Because of IsRequired,
        /// JSON that lacks this member fails to deserialize, and FromJSON then falls back to
        /// defaults.
        /// </summary>
        [DataMember(Name = "AzimuthRange", Order = 0, IsRequired = true)]
        public AzimuthRangeConfiguration AzimuthRange { get; set; }

        [DataMember(Name = "RoadClassification", Order = 1, IsRequired = true)]
        public RoadClassificationConfiguration RoadClassification { get; set; }

        /// <summary>
        /// Optional, so older JSON without it reads as 0 seconds.
        /// </summary>
        [DataMember(Name = "DefaultDelaySeconds", IsRequired = false)]
        public double DefaultDelaySeconds { get; set; }

        [DataMember(Name = "DriveSideOfRoadRule", Order = 2, IsRequired = true)]
        public DriveSideOfRoadRule DriveSideOfRoadRule { get; set; }

        [DataMember(Name = "RelativeTurnCategoryArray", Order = 3, IsRequired = true)]
        public RelativeTurnCategory[] RelativeTurnCategoryArray { get; set; }

        /// <summary>
        /// Optional, so JSON without it leaves the property null. IsDriveSideOfRoadOnRight allows
        /// for that with its null-conditional check.
        /// </summary>
        [DataMember(Name = "TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray", IsRequired = false)]
        public string[] TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray { get; set; }

        #endregion

        #region Internal Members

        /// <summary>
        /// RightSide and LeftSide give a fixed answer. Every other rule value falls through to the
        /// region lookup below, so the result can change with the machine's current region setting.
        /// </summary>
        internal bool IsDriveSideOfRoadOnRight
        {
            get
            {
                switch (this.DriveSideOfRoadRule)
                {
                    case DriveSideOfRoadRule.RightSide:
                        return true;

                    case DriveSideOfRoadRule.LeftSide:
                        return false;
                }

                // When local DriveSideOfRoadRule is configured as Automatic,
                // we will query RegionInfo to determine. The algorithm is:
                //  (a) If there is no list of isoRegionsLHSDrive, then the default is the right driving side.
                //  (b) If the current isoRegion is defined on the isoRegionsLHSDrive list, then the driving side is the left side of the road.
                //  (c) Otherwise, the driving side is on the right side of the road, which is default.
                if (!(this.TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray?.Any() ?? false))
                    return true;

                // Region codes match case-insensitively. For example, a list of "gb","JP" on a
                // machine whose current region is JP gives false, meaning left-side driving.
                HashSet<string> isoRegionsLHSDrive = new HashSet<string>(this.TwoLetterISORegionNamesUsingLeftSideOfRoadDriveSideArray, StringComparer.OrdinalIgnoreCase);
                string isoRegion = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                return !isoRegionsLHSDrive.Contains(isoRegion);
            }
        }

        /// <summary>
        /// The drive side is computed once, before the projection, so every category in one call
        /// uses the same side even if the region lookup were to change. ToArray runs the conversion
        /// and sort straight away, not when the caller enumerates.
        /// </summary>
        internal IEnumerable<NetworkGlobalTurnDelayCategory> QueryAbsoluteCategories()
        {
            bool driveSideOnRight = this.IsDriveSideOfRoadOnRight;

            // A null category array, which deserialized JSON can hold, yields an empty result
            // instead of an exception.
            return this.RelativeTurnCategoryArray?
                        .Select((RelativeTurnCategory rtc) =>
                        {
                            return TurnCategoryPenaltyUtility.CreateAbsoluteTurnCategory(rtc, driveSideOnRight);
                        })
                        .OrderBy((NetworkGlobalTurnDelayCategory atc) =>
                        {
                            // OrderBy is stable, so categories with the same rank keep their
                            // configured order.
                            return InternalAngleCategorySortOrder(atc.AngleCategory);
                        })
                        .ToArray()
                    ?? new NetworkGlobalTurnDelayCategory[0];
        }
        /// <summary>
        /// Gives sort ranks: UTurn 0, SharpTurn 1, StraightAhead 2, RightTurn 3. Every other angle
        /// category gets 4 and so sorts last.
        /// </summary>
        private static int InternalAngleCategorySortOrder(esriNetworkTurnAngleCategory angleCategory)
        {
            int order = 0;
            switch (angleCategory)
            {
                case esriNetworkTurnAngleCategory.UTurn: order = 0; break;
                case esriNetworkTurnAngleCategory.SharpTurn: order = 1; break;
                case esriNetworkTurnAngleCategory.StraightAhead: order = 2; break;
                case esriNetworkTurnAngleCategory.RightTurn: order = 3; break;
                default: order = 4; break;
            }
            return order;
        }

        #endregion

        #region Serialization Utilities

        /// <summary>
        /// Turns any failure into the default-constructed instance, so callers always get a
        /// non-null object: blank text, malformed JSON, a required member absent or a root of the
        /// wrong type. A parse error therefore can't be told apart from an empty configuration.
        /// </summary>
        internal static TurnCategoryPenaltyEvaluatorConfiguration FromJSON(string json)
        {
            TurnCategoryPenaltyEvaluatorConfiguration config = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(json))
                {
                    // The serializer reads from a stream, so the text is encoded to UTF-8 bytes
                    // first.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(json);
                    using (MemoryStream stream = new MemoryStream(byteArray))
                    {
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TurnCategoryPenaltyEvaluatorConfiguration));
                        // The 'as' cast gives null instead of throwing when the result is not this
                        // type. The null then falls through to the default below.
                        config = serializer.ReadObject(stream) as TurnCategoryPenaltyEvaluatorConfiguration;
                    }
                }
            }
            catch
            {
                config = null;
            }

            return config ?? new TurnCategoryPenaltyEvaluatorConfiguration();
        }

        /// <summary>
        /// Returns an empty string for a null configuration or when serialization fails, so an
        /// empty result means nothing was produced.
        /// </summary>
        internal static string ToJSON(TurnCategoryPenaltyEvaluatorConfiguration config)
        {
            if (config == null)
                return String.Empty;

            byte[] dataBytes = null;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TurnCategoryPenaltyEvaluatorConfiguration));

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.WriteObject(stream, config);
                    dataBytes = stream.ToArray();
                }
            }
            catch
            {
                dataBytes = null;
            }

            var serializedData = string.Empty;
            // Decoding is attempted only when the serializer wrote at least one byte. Otherwise
            // the empty string stands.
            if (dataBytes != null && dataBytes.Length > 0)
            {
                try
                {
                    serializedData = System.Text.Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
                }
                catch
                {
                    serializedData = String.Empty;
                }
            }

            return serializedData;
        }

        /// <summary>
        /// Despite its name, this overload does no serialization. It returns the raw file text,
        /// read as UTF-8, or an empty string when the path is blank, the file does not exist or
        /// reading throws.
        /// </summary>
        internal static string ToJSON(string configurationDataFilePath)
        {
            var data = String.Empty;
            try
            {
                if (!String.IsNullOrWhiteSpace(configurationDataFilePath) &&
                    File.Exists(configurationDataFilePath))
                {
                    using (StreamReader streamReader = new StreamReader(configurationDataFilePath, Encoding.UTF8))
                    {
                        data = streamReader.ReadToEnd();
                    }
                }
            }
            catch
            {
                data = String.Empty;
            }

            return data;
        }

        /// <summary>
        /// Returns empty text when the resources path is unavailable or the default file can't be
        /// read. Passing that to FromJSON still yields a default instance.
        /// </summary>
        internal static string DefaultJSON()
        {
            var jsonText = ToJSON(DefaultConfigurationDataFilePath);
            return jsonText;
        }

        /// <summary>
        /// Gives an empty string when the resources directory is blank, and the file readers treat
        /// an empty path as 'no file'.
        /// </summary>
        private static string DefaultConfigurationDataFilePath
        {
            get
            {
                string defaultFilePath = String.Empty;
                var resourcesDirectory = SystemPathUtility.NAXSystemResourcesPath;
                if (!String.IsNullOrWhiteSpace(resourcesDirectory))
                {
                    defaultFilePath = Path.Combine(resourcesDirectory, @"DefaultTurnCategoryPenaltyEvaluatorConfiguration.json");
                }

                return defaultFilePath;
            }
        }

        /// <summary>
        /// Both paths go through SystemPathUtility.NormalizeFilePath and are then compared ignoring
        /// case, so spellings that differ only in letter case count as the default file.
        /// </summary>
        internal static bool IsDefaultConfigurationDataFilePath(string dataFilePath)
        {
            var normDefaultFilePath = SystemPathUtility.NormalizeFilePath(DefaultConfigurationDataFilePath);
            var normDataFilePath = SystemPathUtility.NormalizeFilePath(dataFilePath);

            bool isDefaultConfigurationDataFilePath = String.Equals(normDefaultFilePath, normDataFilePath, StringComparison.InvariantCultureIgnoreCase);
            return isDefaultConfigurationDataFilePath;
        }

        #endregion
    }

    /// <summary>
    /// Holds an azimuth range in whole degrees, defaulting to 30..150. Neither constructor checks
    /// that min is at most max or that the values fall in any range.
    /// </summary>
    [DataContract]
    public sealed class AzimuthRangeConfiguration
    {
        public AzimuthRangeConfiguration()
        {
            this.MinAzimuth = DefaultMinAzimuth;
            this.MaxAzimuth = DefaultMaxAzimuth;
        }

        public AzimuthRangeConfiguration(int min, int max)
        {
            this.MinAzimuth = min;
            this.MaxAzimuth = max;
        }

        #region Data members

        internal static readonly int DefaultMinAzimuth = 30;
        internal static readonly int DefaultMaxAzimuth = 150;

        [DataMember(Name = "MinAzimuth", Order = 0, IsRequired = true)]
        public int MinAzimuth { get; set; }

        [DataMember(Name = "MaxAzimuth", Order = 1, IsRequired = true)]
        public int MaxAzimuth { get; set; }

        #endregion

        #region Internal Utilties

        /// <summary>
        /// Complement the value.
        /// </summary>
        internal static int ComplementAzimuth(int azimuth)
        {
            // Reflects an angle about 90 degrees: for example 30 becomes 150 and 150 becomes 30.
            return 180 - azimuth;
        }

        /// <summary>
        /// With the defaults this gives 150 for the complement of the minimum and 30 for the
        /// complement of the maximum, so the two default bounds trade places.
        /// </summary>
        internal static int ComplementDefaultMinAzimuth { get { return ComplementAzimuth(DefaultMinAzimuth); } }

        internal static int ComplementDefaultMaxAzimuth { get { return ComplementAzimuth(DefaultMaxAzimuth); } }

        #endregion
    }

    /// <summary>
    /// Only UseCustomRanges is required. If JSON leaves out either maximum, that value reads back
    /// as 0, not 2 or 4, because constructors don't run during deserialization.
    /// </summary>
    [DataContract]
    public sealed class RoadClassificationConfiguration
    {
        public RoadClassificationConfiguration()
        {
            this.UseCustomRanges = false;
            this.CustomPrimaryRoadsMaxValue = DefaultCustomPrimaryRoadsMaxValue;
            this.CustomSecondaryRoadsMaxValue = DefaultCustomSecondaryRoadsMaxValue;
        }

        public RoadClassificationConfiguration(bool useCustomRanges, int customPrimaryRoadsMaxValue, int customSecondaryRoadsMaxValue)
        {
            this.UseCustomRanges = useCustomRanges;
            this.CustomPrimaryRoadsMaxValue = customPrimaryRoadsMaxValue;
            this.CustomSecondaryRoadsMaxValue = customSecondaryRoadsMaxValue;
        }

        #region Data Members

        internal static readonly int DefaultCustomPrimaryRoadsMaxValue = 2;
        internal static readonly int DefaultCustomSecondaryRoadsMaxValue = 4;

        [DataMember(Name = "UseCustomRanges", IsRequired = true)]
        public bool UseCustomRanges { get; set; }

        [DataMember(Name = "CustomPrimaryRoadsMaxValue", IsRequired = false)]
        public int CustomPrimaryRoadsMaxValue { get; set; }

        [DataMember(Name = "CustomSecondaryRoadsMaxValue", IsRequired = false)]
        public int CustomSecondaryRoadsMaxValue { get; set; }

        #endregion

        #region Internal Utilities

        /// <summary>
        /// Maps each of the six RoadClass values to the matching network road category. Any other
        /// value throws ArgumentOutOfRangeException. The -1 starting value is overwritten on every
        /// path that returns.
        /// </summary>
        internal static esriNetworkRoadCategory QueryRoadCategoryFromRoadClass(RoadClass roadClass)
        {
            esriNetworkRoadCategory roadCategory = (esriNetworkRoadCategory)(-1);

            switch (roadClass)
            {
                case RoadClass.None: roadCategory = esriNetworkRoadCategory.RoadCategoryNone; break;
                case RoadClass.Primary: roadCategory = esriNetworkRoadCategory.RoadCategoryPrimary; break;
                case RoadClass.Secondary: roadCategory = esriNetworkRoadCategory.RoadCategorySecondary; break;
                case RoadClass.Major: roadCategory = esriNetworkRoadCategory.RoadCategoryMajor; break;
                case RoadClass.Local: roadCategory = esriNetworkRoadCategory.RoadCategoryLocal; break;
                case RoadClass.Any: roadCategory = esriNetworkRoadCategory.RoadCategoryAny; break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(roadClass), roadClass, null);
            }

            return roadCategory;
        }

        /// <summary>
        /// The inverse of QueryRoadCategoryFromRoadClass, over the same six pairs. Any other
        /// category value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static RoadClass QueryRoadClassFromRoadCategory(esriNetworkRoadCategory roadCategory)
        {
            RoadClass roadClass = (RoadClass)(-1);

            switch (roadCategory)
            {
                case esriNetworkRoadCategory.RoadCategoryNone: roadClass = RoadClass.None; break;
                case esriNetworkRoadCategory.RoadCategoryPrimary: roadClass = RoadClass.Primary; break;
                case esriNetworkRoadCategory.RoadCategorySecondary: roadClass = RoadClass.Secondary; break;
                case esriNetworkRoadCategory.RoadCategoryMajor: roadClass = RoadClass.Major; break;
                case esriNetworkRoadCategory.RoadCategoryLocal: roadClass = RoadClass.Local; break;
                case esriNetworkRoadCategory.RoadCategoryAny: roadClass = RoadClass.Any; break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(roadCategory), roadCategory, null);
            }

            return roadClass;
        }

        #endregion
    }

    /// <summary>
    /// A default instance describes a straight-ahead turn between any classes, with zero delay. In
    /// JSON only RelativeTurnType is required, and any absent road class reads as the enum's zero
    /// value, not Any.
    /// </summary>
    [DataContract]
    public sealed class RelativeTurnCategory
    {
        public RelativeTurnCategory()
        {
            this.RelativeTurnType = RelativeTurnType.StraightAhead;
            this.FromRoadClass = RoadClass.Any;
            this.ToRoadClass = RoadClass.Any;
            this.AcrossRoadClass = RoadClass.Any;
            this.DelaySeconds = default(double);
        }

        public RelativeTurnCategory(
            RelativeTurnType relativeTurnType,
            RoadClass fromRoadClass = RoadClass.Any,
            RoadClass toRoadClass = RoadClass.Any,
            RoadClass acrossRoadClass = RoadClass.Any,
            double delaySeconds = default(double))
        {
            this.RelativeTurnType = relativeTurnType;
            this.FromRoadClass = fromRoadClass;
            this.ToRoadClass = toRoadClass;
            this.AcrossRoadClass = acrossRoadClass;
            this.DelaySeconds = delaySeconds;
        }

        #region Data Members

        [DataMember(Name = "RelativeTurnType", Order = 0, IsRequired = true)]
        public RelativeTurnType RelativeTurnType { get; set; }

        [DataMember(Name = "FromRoadClass", Order = 1, IsRequired = false)]
        public RoadClass FromRoadClass { get; set; }

        [DataMember(Name = "ToRoadClass", Order = 2, IsRequired = false)]
        public RoadClass ToRoadClass { get; set; }

        [DataMember(Name = "AcrossRoadClass", Order = 3, IsRequired = false)]
        public RoadClass AcrossRoadClass { get; set; }

        [DataMember(Name = "DelaySeconds", Order = 4, IsRequired = false)]
        public double DelaySeconds { get; set; }

        #endregion

        #region Internal Utilities

        /// <summary>
        /// A lazy iterator, so nothing is computed until the caller enumerates. A None from- or
        /// to-class yields no keys. A None across-class is not excluded here and passes through
        /// GetComponentFlags like any other value.
        /// </summary>
        internal IEnumerable<uint> ExplodeToComponentKeys()
        {
            if (this.FromRoadClass == RoadClass.None || this.ToRoadClass == RoadClass.None)
                yield break;

            var fromComponentFlags = EnumUtility.GetComponentFlags(this.FromRoadClass).ToArray();
            var toComponentFlags = EnumUtility.GetComponentFlags(this.ToRoadClass).ToArray();
            var acrossComponentFlags = EnumUtility.GetComponentFlags(this.AcrossRoadClass).ToArray();

            // Yields one key for every from × to × across combination of component flags, with
            // from as the outermost loop. For example, 2 from flags, 1 to flag and 3 across flags
            // give 6 keys.
            foreach (var fromComponentFlag in fromComponentFlags)
            {
                foreach (var toComponentFlag in toComponentFlags)
                {
                    foreach (var acrossComponentFlag in acrossComponentFlags)
                    {
                        yield return TurnCategoryPenaltyUtility.QueryRelativeComponentsKey(
                            this.RelativeTurnType,
                            fromComponentFlag,
                            toComponentFlag,
                            acrossComponentFlag);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for a non-empty list in which every entry, after uppercasing, is a
        /// distinct two-character code that RegionInfo accepts. The out parameters report the valid
        /// regions, a text summary, the duplicates and the rejected keys, and all of them are
        /// non-null whatever the result.
        /// </summary>
        internal static bool ValidateTwoLetterISORegionNames(
            IEnumerable<string> inTwoLetterISORegionNames,
            out string outDescribe,
            out Dictionary<string, RegionInfo> outKeysToRegionInfos,
            out IEnumerable<string> outDuplicateKeys,
            out IEnumerable<string> outInvalidKeys)
        {
            // Obtain the original (possibly empty) set of keys.
            // Ensure all keys are translated/normalized to uppercase.
            string[] testArray = inTwoLetterISORegionNames?.Select((s) => s?.ToUpper() ?? String.Empty).ToArray() ?? new string[0];

            // Declare output parameter place holders.
            outDescribe = String.Empty;

            // Declare set of Test Assertion Parameters which become output parameters.
            outKeysToRegionInfos = new Dictionary<string, RegionInfo>(StringComparer.InvariantCultureIgnoreCase);
            // Stays null when there are no duplicates; the null case is handled before it is
            // copied to the out parameter.
            string[] testDuplicateKeys = null;
            List<string> testInvalidKeys = new List<string>();
            bool allKeysAreValid = false;

            // Get the set of distinct keys. If the count is less than the original set,
            // this means there are duplicate keys.
            string[] distinctKeys = testArray.Distinct(StringComparer.InvariantCultureIgnoreCase).ToArray();
            if (distinctKeys.Length < testArray.Length)
            {
                // Create the set of duplicate keys.
                testDuplicateKeys = testArray
                    .GroupBy((k) => k.ToUpper())
                    .Where((g) => g.Count() > 1)
                    .Select((d) => d.Key)
                    .ToArray();
            }

            // Collect the set of valid keys and associated RegionInfo.
            // Collect the set of keys which were invalid.
            StringBuilder regionInfoDescriptionBuilder = new StringBuilder();
            // Only distinct keys are tested, so a duplicated invalid key is listed once under
            // invalid keys and again under duplicates.
            foreach (string key in distinctKeys)
            {
                RegionInfo ri = null;
                // Null entries became empty strings above and fail here. So does a key like "USA",
                // which is rejected on length without ever reaching RegionInfo.
                if (!string.IsNullOrWhiteSpace(key) && key.Length == 2)
                {
                    try
                    {
                        // RegionInfo throws for names it doesn't recognize, and the catch turns
                        // that into an invalid key instead of an error.
                        ri = new RegionInfo(key);
                    }
                    catch (Exception)
                    {
                        ri = null;
                    }
                }

                if (ri != null)
                {
                    outKeysToRegionInfos[key] = ri;
                    // Adds one summary line for each valid region: two-letter code, English name,
                    // GeoId and three-letter code.
                    regionInfoDescriptionBuilder.AppendLine($"{ri.TwoLetterISORegionName}, {ri.EnglishName}, {ri.GeoId}, {ri.ThreeLetterISORegionName}");
                }
                else
                {
                    testInvalidKeys.Add(key);
                }
            }

            // The assertion is whether all the keys are valid.
            allKeysAreValid = distinctKeys.Any();

            // Only an empty input leaves the result false at this point. Duplicates or invalid
            // keys below also set it to false. For example, "us","US","usa" becomes
            // "US","US","USA", reporting US as a duplicate and USA as invalid, and returns false.
            StringBuilder describeBuilder = new StringBuilder();

            // The count in the header is the number of valid regions, not the number of input
            // entries.
            describeBuilder.AppendLine($"Regions ({outKeysToRegionInfos.Count}):");
            describeBuilder.Append(regionInfoDescriptionBuilder.ToString());

            if (testDuplicateKeys != null && testDuplicateKeys.Any())
            {
                allKeysAreValid = false;

                // A blank line separates each optional section from the region list before it.
                describeBuilder.AppendLine("");
                describeBuilder.AppendLine($"Duplicate Keys ({testDuplicateKeys.Length}): {String.Join(", ", testDuplicateKeys)}");
            }

            if (testInvalidKeys != null && testInvalidKeys.Any())
            {
                allKeysAreValid = false;

                describeBuilder.AppendLine("");
                describeBuilder.AppendLine($"Invalid Keys ({testInvalidKeys.Count}): {String.Join(", ", testInvalidKeys)}");
            }

            outDescribe = describeBuilder.ToString();
            // Copied to fresh arrays so callers never get null or the internal list.
            outDuplicateKeys = testDuplicateKeys?.ToArray() ?? Array.Empty<string>();
            outInvalidKeys = testInvalidKeys?.ToArray() ?? Array.Empty<string>();
            return allKeysAreValid;
        }

        #endregion
    }
}
