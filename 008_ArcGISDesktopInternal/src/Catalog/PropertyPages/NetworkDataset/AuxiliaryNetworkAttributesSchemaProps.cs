using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Class used to transport the auxiliary NetworkDataset schema properties from/to the upstream ADX domain.
	/// </summary>
	public sealed class AuxiliaryNetworkAttributesSchemaProps
	{
		#region Exposed Properties

		/// <summary>
		/// Network traffic auxiliary (non-schema) attributes usage names.
		/// </summary>
		public TrafficAuxiliaryUsageAttributeNames TrafficAuxiliaryUsageAttributeNames { get; set; }

		/// <summary>
		/// Name of time zone network attribute.
		/// </summary>
		public string TimeZoneAttributeName { get; set; }

		/// <summary>
		/// Name of time zone table to use.
		/// </summary>
		public string TimeZoneTableName { get; set; }

		/// <summary>
		/// Auxiliary data for all time zone tables used by the network.
		/// </summary>
		public Dictionary<string, TimeZoneTableData[]> TimeZoneTablesData { get; set; }

		/// <summary>
		/// Used for proposing a drop-down supported Windows time zone alias when the Attribute-Time-Zone feature is introduced in the Network.<br />
		/// Can be empty even for non-empty <see cref="TimeZoneAttributeName" /> value (in case the user has not selected any).<br />
		/// The data creator app may propose a time zone for either the Network location (preferred) or its machine local time zone - but only under the latter case this value must be set.
		/// </summary>
		public string TimeZoneLocalWindowsId { get; set; }

		/// <summary>
		/// Name of hierarchy network attribute.
		/// </summary>
		public string HierarchyAttributeName { get; set; }

		/// <summary>
		/// A minimal (practical) <see cref="HierarchyMaxValues" /> element value.
		/// </summary>
		internal static int MinHierarchyMaxValue => 1;

		/// <summary>
		/// A minimal (practical) <see cref="HierarchyMaxValues" /> array length.
		/// </summary>
		internal static int MinHierarchyMaxValuesCount => 3;

		/// <summary>
		/// Hierarchy level max values.
		/// </summary>
		/// <remarks>
		/// Accessors implement immutability.<br />
		/// Enforces a value array length of at least <see cref="MinHierarchyMaxValuesCount" /><br />
		/// In case of insufficient length, the array is padded with successive integers following
		/// the last existing value (or starting from <see cref="MinHierarchyMaxValue" /> for an empty array).<br />
		/// The last value is always set to <see cref="int.MaxValue" />.
		/// </remarks>
		public int[] HierarchyMaxValues
		{
			// Callers get the stored array itself, so writing into its elements changes the value
			// without passing through the setter's normalization.
			get => _hierarchyMaxValues;
			set
			{
				// Normalization runs twice so the property and the cache hold separate arrays.
				// Edits made through the getter therefore never reach the cache, and
				// AreHierarchyMaxValuesModified can detect them.
				_hierarchyMaxValues = NormalizeHierarchyMaxValues(value);
				_readonlyHierarchyMaxValuesCache = Array.AsReadOnly(NormalizeHierarchyMaxValues(value));
			}
		}

		/// <summary>
		/// A read-only interface to a cache value matching the
		/// last value explicitly assigned to the writable <see cref="HierarchyMaxValues" />.
		/// </summary>
		internal ReadOnlyCollection<int> ReadOnlyHierarchyMaxValuesCache => _readonlyHierarchyMaxValuesCache;

		#endregion // Exposed Properties

		#region Client Support API

		/// <summary>
		/// Sets new time zone properties.
		/// </summary>
		/// <param name="tzAttributeName">Name of the existing time zone network attribute, or an empty string.</param>
		/// <param name="tzTableName">Name of default (initial) time zone table name.</param>
		/// <param name="tzTablesData">Derived from XML table data that was passed to the ADX EN SDK API.</param>
		/// <param name="tzDataLocalWindowsId">
		/// Proposed drop-down supported Windows time zone alias when the Attribute-Time-Zone feature is introduced in the Network.<br />
		/// Can be empty even for non-empty <paramref name="tzAttributeName" /> value (in case the user has not selected any).<br />
		/// The data creator app may propose a time zone for either the Network location (preferred) or its machine local time zone - but only under the latter case this value must be set.
		/// </param>
		internal void SetTimeZoneProps(string tzAttributeName, string tzTableName, Dictionary<string, TimeZoneTableData[]> tzTablesData, string tzDataLocalWindowsId)
		{
			TimeZoneAttributeName = tzAttributeName;
			TimeZoneTableName = tzTableName;
			// Each table's array is cloned so later edits to the caller's arrays do not show here.
			// A null tzTablesData throws.
			TimeZoneTablesData = tzTablesData.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Clone() as TimeZoneTableData[]);
			TimeZoneLocalWindowsId = tzDataLocalWindowsId;
		}

		/// <summary>
		/// Sets new hierarchy properties.
		/// </summary>
		/// <param name="hierarchyAttributeName">Name of the existing hierarchy network attribute, or an empty string.</param>
		/// <param name="hierarchyMaxValues">Hierarchy level max values.</param>
		internal void SetHierarchyProps(string hierarchyAttributeName, int[] hierarchyMaxValues)
		{
			HierarchyAttributeName = hierarchyAttributeName;
			// The input is cloned before the setter normalizes it, and a null input becomes the
			// padded default [1, 2, int.MaxValue].
			HierarchyMaxValues = hierarchyMaxValues?.Clone() as int[];
		}

		/// <summary>
		/// Compare the current Hierarchy Levels leading values set to their corresponding cache ones.
		/// </summary>
		/// <returns>
		/// True if at least one leading value has changed since the value was assigned;<br />
		/// otherwise, false (equalized).
		/// </returns>
		internal bool AreHierarchyMaxValuesModified()
		{
			try
			{
				// Only the leading levels are compared, because the last one is always forced to
				// int.MaxValue and cannot differ.
				for (var n = 0; n < MinHierarchyMaxValuesCount - 1; ++n)
				{
					if (HierarchyMaxValues[n] != ReadOnlyHierarchyMaxValuesCache[n])
					{
						return true;
					}
				}
				return false;
			}
			catch
			{
				// An unset property (null arrays) or a too-short array throws here, and that case
				// is reported as modified.
				return true;
			}
		}

		/// <summary>
		/// Ensures that the current <see cref="HierarchyMaxValues" /> length is not larger than <see cref="MinHierarchyMaxValuesCount" />,
		/// by clamping the trailing values, if needed.
		/// </summary>
		/// <remarks>
		/// New(er) upstream library versions may have more <see cref="HierarchyMaxValues" /> elements than <see cref="MinHierarchyMaxValuesCount" />.<br />
		/// ADX does not support (well, more accurately - was not extensively tested for) this.
		/// </remarks>
		internal void TruncateHierarchyMaxValuesToMinLength()
		{
			var l = HierarchyMaxValues?.Length ?? 0;
			if (l == MinHierarchyMaxValuesCount)
			{
				return;
			}
			// Arrays shorter than the minimum are left alone; the setter has already padded any
			// value assigned through it.
			if (l > MinHierarchyMaxValuesCount)
			{
				// Assigning through the setter renormalizes the shortened array, so its third
				// value becomes int.MaxValue. It also resets the cache, so
				// AreHierarchyMaxValuesModified reports false right afterwards.
				HierarchyMaxValues = HierarchyMaxValues?.Take(MinHierarchyMaxValuesCount).ToArray() ?? Array.Empty<int>();
			}
		}

		/// <summary>
		/// A static query that returns a proposed (default) time zone table name to assume (select) for the user.
		/// </summary>
		/// <param name="tzTablesData">Derived from XML table data that was passed to the ADX EN SDK API.</param>
		/// <returns>
		/// A valid table name if such exists in <paramref name="tzTablesData" />.<br />
		/// Otherwise (<paramref name="tzTablesData" /> = null, empty and/or no valid table name), returns an empty string.
		/// </returns>
		internal static string DefaultTimeZoneTableName(Dictionary<string, TimeZoneTableData[]> tzTablesData)
		{
			if (!(tzTablesData?.Any() ?? false))
			{
				return string.Empty;
			}
			var tableNamesSortedList = tzTablesData.Keys.ToList();
			// A good table has all of its columns populated, otherwise it is not semantically valid.
			// The tables with no good entries are placed at the bottom of the combination list-box;
			// otherwise - the table names are sorted by ascending order.
			tableNamesSortedList.Sort((x, y) =>
			{
				// A null row array counts as having no valid row.
				var isXvalid = tzTablesData[x]?.Any(TimeZoneTableData.IsValid_Item_Filter) ?? false;
				var isYvalid = tzTablesData[y]?.Any(TimeZoneTableData.IsValid_Item_Filter) ?? false;
				if (isXvalid != isYvalid)
				{
					return isXvalid ? -1 : 1;
				}
				return string.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
			});
			var tzTableNameDefault = tableNamesSortedList.FirstOrDefault();
			// A whitespace-only first name yields an empty string instead of being proposed.
			if (string.IsNullOrWhiteSpace(tzTableNameDefault))
			{
				return string.Empty;
			}
			return tzTableNameDefault;
		}

		/// <summary>
		/// A static query that returns a clone of the provided instance normalized to adhere with aux hierarchy max value requirements.
		/// A null input is treated as an empty array.
		/// </summary>
		/// <param name="rawHierarchyMaxValues">Hierarchy level max values as returned from the upstream library.</param>
		/// <returns>An normalized array copy.</returns>
		internal static int[] NormalizeHierarchyMaxValues(int[] rawHierarchyMaxValues)
		{
			var arrayCopy = rawHierarchyMaxValues?.Clone() as int[];
			if (arrayCopy == null)
			{
				arrayCopy = Array.Empty<int>();
			}
			var arrayLength = arrayCopy.Length;

			if (arrayLength > 0)
			{
				/* Selecting a given level value:
				 * 	- Must be higher than the previous level value
				 * 	- Must leave enough margins for the all the following levels
				 *
				 * Note that once clamped, every subsequent level clamping must consider
				 * the new recent value.
				 */
				var minValueForCurrentLevel = MinHierarchyMaxValue - 1;

				for (var n = 0; n < arrayLength; ++n)
				{
					// Each level is raised to at least one above the previous clamped value, so
					// the values rise strictly. The first level is at least MinHierarchyMaxValue.
					var normalizedValue = Math.Max(arrayCopy[n], minValueForCurrentLevel + 1);
					// Enough room is left above each level for the levels after it. With 3 levels,
					// index 0 is capped at int.MaxValue - 2 and index 1 at int.MaxValue - 1.
					normalizedValue = Math.Min(normalizedValue, int.MaxValue - (Math.Max(arrayLength, MinHierarchyMaxValuesCount) - (n + 1)));

					// The clamped value, not the raw one, becomes the floor for the next level.
					// For example, [5, 3, 10] becomes [5, 6, 10] here.
					minValueForCurrentLevel = arrayCopy[n] = normalizedValue;
				}
			}

			if (arrayLength < MinHierarchyMaxValuesCount)
			{
				var appendedValues = new List<int>();

				// Padding continues upward from the last clamped value. [7] pads to [7, 8, 9], and
				// an empty or null input pads to [1, 2, 3].
				var minValueForNextLevelArrayIndex = arrayLength > 0 ? arrayCopy.Last() : MinHierarchyMaxValue - 1;

				for (var n = 0; n < MinHierarchyMaxValuesCount - arrayLength; ++n)
				{
					appendedValues.Add(++minValueForNextLevelArrayIndex);
				}
				arrayCopy = arrayCopy.Concat(appendedValues).ToArray();
				arrayLength = arrayCopy.Length;
			}
			// The top level is always open-ended, so [5, 6, 10] ends up as [5, 6, int.MaxValue]
			// and an empty input as [1, 2, int.MaxValue].
			arrayCopy[arrayLength - 1] = int.MaxValue;
			return arrayCopy;
		}

		#endregion // Client Support API

		#region Private Properties, Data Members & Methods

		/// <summary>
		/// <see cref="HierarchyMaxValues" /> backing field, allowing immutable access.
		/// </summary>
		private int[] _hierarchyMaxValues;

		/// <summary>
		/// <see cref="ReadOnlyHierarchyMaxValuesCache" /> backing field, allowing immutable access.
		/// </summary>
		private ReadOnlyCollection<int> _readonlyHierarchyMaxValuesCache;

		#endregion // Private Properties, Data Members & Methods
	}

	public sealed class OpenLRTraffic
	{
		public string ServiceId { get; set; }

		public string[] FeedIds { get; set; }

		public Dictionary<string, string> AttributeMapping { get; set; }

		internal static string GetAttributeMappingKey(LiveOpenLRTrafficDefaultAttributeMappingTypes defaultAttributeMappingType)
		{
			return defaultAttributeMappingType switch
			{
				LiveOpenLRTrafficDefaultAttributeMappingTypes.FunctionalRoadClass => "frc",
				LiveOpenLRTrafficDefaultAttributeMappingTypes.FormOfWay => "fow",
				LiveOpenLRTrafficDefaultAttributeMappingTypes.TrafficAllowed => "trafficAllowed",
				LiveOpenLRTrafficDefaultAttributeMappingTypes.Length => "distanceCost",
				_ => string.Empty,
			};
		}
		internal HashSet<string> QueryMappedAttributeNames()
		{
			var res = new HashSet<string>();

			// Treats null and empty values as not present.
			foreach (var (_, attributeMappingValueData) in AttributeMapping ?? new Dictionary<string, string>())
			{
				if (!string.IsNullOrEmpty(attributeMappingValueData))
				{
					res.Add(attributeMappingValueData);
				}
			}
			return res;
		}

		internal static readonly LiveOpenLRTrafficDefaultAttributeMappingTypes[] DefaultAttributeMappingTypes = Enum.GetValues<LiveOpenLRTrafficDefaultAttributeMappingTypes>();
		/// <summary>
		/// Queries the missing flags given a network configuration.
		/// May return an empty/no relevant flags if such are present.
		/// Providing an null reference will yield the <see cref="TrafficSchemaTypeEnumFlag.LiveOpenLRCategory" /> and nothing else (since nothing is defined at all).
		/// </summary>
		/// <param name="openLRTraffic">Current Open-LR traffic configuration if such is defined.</param>
		/// <returns>A suitable <see cref="TrafficSchemaTypeEnumFlag" /> flag mask.</returns>
		internal static TrafficSchemaTypeEnumFlag QueryMissingOpenLRLiveTrafficFlags(OpenLRTraffic openLRTraffic)
		{
			if (openLRTraffic == null)
			{
				return TrafficSchemaTypeEnumFlag.LiveOpenLRCategory;
			}
			var resultTrafficFlags = TrafficSchemaTypeEnumFlag.None;

			var isAttributeMappingDefined = true;
			if (openLRTraffic.AttributeMapping is { } attr)
			{
				foreach (var defaultAttributeMappingType in DefaultAttributeMappingTypes)
				{
					var attributeMappingKey = GetAttributeMappingKey(defaultAttributeMappingType);
					// undefined or an empty value is considered missing.
					var attributeMappingExists = attr.TryGetValue(attributeMappingKey, out var attributeMappingValueData) && !string.IsNullOrEmpty(attributeMappingValueData);
					if (!attributeMappingExists)
					{
						isAttributeMappingDefined = false;
						break;
					}
				}
			}
			else
			{
				// A null mapping counts as every assignment missing.
				isAttributeMappingDefined = false;
			}
			if (!isAttributeMappingDefined)
			{
				resultTrafficFlags |= TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficAttributeAssignments;
			}
			// The Service ID is considered explicitly defined if specified
			// and if not, we consider at least one Feed ID present.
			if ((string.IsNullOrEmpty(openLRTraffic.ServiceId))
				&& ((openLRTraffic.FeedIds == null) || (openLRTraffic.FeedIds.Length == 0)))
			{
				resultTrafficFlags |= TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed;
			}
			return resultTrafficFlags;
		}

		/// <summary>
		/// Queries the modified configuration components issues given an old (current) network configuration and a new one.<br />
		/// May return an empty/no relevant flags if none are present.<br />
		/// <br />
		/// If both input pointers are null, empty flags will be returned.<br />
		/// If either pointer is null, will return all (non-missing) issue flags of the other one.
		/// </summary>
		/// <param name="a">Current Open-LR traffic configuration if such is defined.</param>
		/// <param name="b">New Open-LR traffic configuration if such is defined.</param>
		/// <returns>A suitable <see cref="TrafficSchemaTypeEnumFlag" /> flag mask.</returns>
		internal static TrafficSchemaTypeEnumFlag QueryModifiedComponentFlags(OpenLRTraffic a, OpenLRTraffic b)
		{
			if (a == null || b == null)
			{
				if (a == null && b == null)
				{
					return TrafficSchemaTypeEnumFlag.None;
				}
				// When only one side exists, the result holds the components that side does
				// define, meaning those its missing query did not flag. The category flag is not
				// included in this case.
				var nonMissingFlags = (TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficAttributeAssignments | TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed) & ~QueryMissingOpenLRLiveTrafficFlags(a ?? b);
				return nonMissingFlags;
			}
			// Everything starts out flagged, and each component whose settings match on both sides
			// is cleared below.
			var resultTrafficFlags = TrafficSchemaTypeEnumFlag.LiveOpenLRCategory;

			// True here means the mappings still look equal. Any difference in count, keys or
			// values sets it to false, which keeps the assignments flag.
			var isAttributeMappingAssignmentChanged = true;
			var aaAttributeMapping = a.AttributeMapping;
			var baAttributeMapping = b.AttributeMapping;
			var aaAttributeMappingCount = aaAttributeMapping?.Count ?? 0;
			var baAttributeMappinCount = baAttributeMapping?.Count ?? 0;
			if (aaAttributeMappingCount != baAttributeMappinCount)
			{
				isAttributeMappingAssignmentChanged = false;
			}
			else if (aaAttributeMappingCount > 0)
			{
				foreach (var (defaultAttributeMappingKey, defaultAttributeMappingValue) in aaAttributeMapping)
				{
					if (!baAttributeMapping.ContainsKey(defaultAttributeMappingKey))
					{
						isAttributeMappingAssignmentChanged = false;
						break;
					}
					// Mapping values are compared ordinally and with case, unlike feed and service
					// IDs.
					if (baAttributeMapping[defaultAttributeMappingKey] != defaultAttributeMappingValue)
					{
						isAttributeMappingAssignmentChanged = false;
						break;
					}
				}
			}
			if (isAttributeMappingAssignmentChanged)
			{
				// Removes the subset of attribute-mapping assignments that defines such change.
				resultTrafficFlags &= ~TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficAttributeAssignments;
			}

			// Now must confirm if:
			// 1) Feed configurations were the same.
			// 2) Ultimately, the live service ID was intact.
			var isFeedChanged = true;
			var aaFeedIdsCount = a.FeedIds?.Length ?? 0;
			var baFeedIdsCount = b.FeedIds?.Length ?? 0;
			if (aaFeedIdsCount != baFeedIdsCount)
			{
				isFeedChanged = false;
			}
			else if (aaFeedIdsCount > 0)
			{
				// Feed IDs are case-insensitive, requires a more complex check
				// for value equality.
				var aHashSet = new HashSet<string>(a.FeedIds, StringComparer.OrdinalIgnoreCase);
				var bHashSet = new HashSet<string>(b.FeedIds, StringComparer.OrdinalIgnoreCase);
				var isBListDifferentInSomeValue = aHashSet.Except(bHashSet).Any();
				if (isBListDifferentInSomeValue)
				{
					isFeedChanged = false;
				}
			}
			if (isFeedChanged)
			{
				// One side having a service ID and the other not counts as a change. Two absent
				// IDs count as equal, whether null or empty.
				if (string.IsNullOrEmpty(a.ServiceId) != string.IsNullOrEmpty(b.ServiceId))
				{
					isFeedChanged = false;
				}
				else if ((!string.IsNullOrEmpty(a.ServiceId))
					&& (!string.Equals(a.ServiceId, b.ServiceId, StringComparison.OrdinalIgnoreCase)))
				{
					isFeedChanged = false;
				}
			}
			if (isFeedChanged)
			{
				// Removes the subset of feed settings that defines such change.
				resultTrafficFlags &= ~TrafficSchemaTypeEnumFlag.LiveOpenLRTrafficFeed;
			}

			return resultTrafficFlags;
		}
		internal static OpenLRTraffic Deserialize(string openLRTrafficJson)
		{
			if (string.IsNullOrEmpty(openLRTrafficJson))
			{
				return null;
			}
			OpenLRTraffic openLRTraffic = null;
			try
			{
				openLRTraffic = new OpenLRTraffic();
				// Properties are filled into a fresh instance. Properties the JSON does not
				// contain stay null.
				Newtonsoft.Json.JsonConvert.PopulateObject(openLRTrafficJson, openLRTraffic);
			}
			catch
			{
				// Malformed JSON yields null rather than a partly filled object, so callers see
				// the same result as for empty input.
				openLRTraffic = null;
			}
			return openLRTraffic;
		}

		internal static string Serialize(OpenLRTraffic openLRTraffic)
		{
			if (openLRTraffic == null)
			{
				// An empty string is returned for null, matching Deserialize, which turns an empty
				// string back into null.
				return string.Empty;
			}
			// Property names are written in camel case. OverrideSpecifiedNames = false keeps any
			// explicitly specified JSON names as given.
			var contractResolver =	new Newtonsoft.Json.Serialization.DefaultContractResolver
			{
				NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy
				{
					OverrideSpecifiedNames = false
				}
			};

			return Newtonsoft.Json.JsonConvert.SerializeObject(openLRTraffic, new Newtonsoft.Json.JsonSerializerSettings { ContractResolver = contractResolver });
		}
	}
	public sealed class AuxiliaryTrafficProperties
	{
		public string NetworkClientID { get; set; }

		public bool OpenLRCacheTableEmpty { get; set; }

		public string InitialTrafficStatusJson { get; set; }

		internal static AuxiliaryTrafficProperties Deserialize(string auxiliaryTrafficPropertiesJson)
		{
			if (string.IsNullOrEmpty(auxiliaryTrafficPropertiesJson))
			{
				return null;
			}
			AuxiliaryTrafficProperties auxiliaryTrafficProperties = null;
			try
			{
				auxiliaryTrafficProperties = new AuxiliaryTrafficProperties();
				// Fields absent from the JSON keep their defaults: null strings and a false
				// OpenLRCacheTableEmpty.
				Newtonsoft.Json.JsonConvert.PopulateObject(auxiliaryTrafficPropertiesJson, auxiliaryTrafficProperties);
			}
			catch
			{
				// Any parse failure yields null, the same as empty input.
				auxiliaryTrafficProperties = null;
			}
			return auxiliaryTrafficProperties;
		}
	}

	public sealed class Customization
	{
		/// <summary>
		/// Evaluators are looked up by attribute name ignoring case.
		/// </summary>
		public Dictionary<string, CustomEvaluator> customEvaluatorsByAttributeName { get; set; } = new Dictionary<string, CustomEvaluator>(StringComparer.OrdinalIgnoreCase);

		public List<CustomDirectionsItem> customDirections { get; set; } = new List<CustomDirectionsItem>();
		public sealed class CustomEvaluator
		{
			public string @class { get; set; }
			public string[] sourceNames { get; set; }
			public string[] errorMessages { get; set; }
		}

		public sealed class CustomDirectionsItem
		{
			public string @class { get; set; }
			public string[] errorMessages { get; set; }
		}
	}
}
