using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A helper class to wrap some business logic used to support the RestrictionUsage Parameter domain implementation.
	/// The RestrictionUsage parameter has a special domain whose coded values map to Orientation/Level pairs.
	/// This helper class encapsulates and manages these complexities without having to directly reference ValueDescriptions.
	/// It uses the CodedValue domain values exported from the schema service and maps them to the Orientation & Level enumerated values
	/// </summary>
	public static class RestrictionUsageParameterDomainHelper
	{
		private readonly record struct StandardEnumPair(RestrictionUsageParameterDomainOrientation Orientation, RestrictionUsageParameterDomainLevel Level);

		/// <summary>
		/// A helper RestrictionUsage Parameter object that encapsulates data exported by the network dataset schema service
		/// </summary>
		private struct RestrictionUsageParameterDomainItem
		{
			public double CodedValue { get; set; }
			public string GPKeyword { get; set; }
			public string ServerKeyword { get; set; }
			public RestrictionUsageParameterDomainOrientation Orientation { get; set; }
			public RestrictionUsageParameterDomainLevel Level { get; set; }
		}

		// maps each coded value to its standard pair
		private static readonly Dictionary<double, StandardEnumPair> StandardValueToEnumPairs;

		// maps each standard pair to its coded value
		private static readonly Dictionary<StandardEnumPair, double> StandardEnumPairToValues;

		/// <summary>
		/// Runs once on first use of the type. An exception here, such as from the schema service,
		/// surfaces as a TypeInitializationException on every later access.
		/// </summary>
		static RestrictionUsageParameterDomainHelper()
		{
			// setup and read values from the schema service
			var tempDomainValues = new List<double>();
			var tempStdEnumPairs = new List<StandardEnumPair>();

			var gpSchemaService = NetworkDatasetSchemaHelper.NetworkDatasetSchemaService;
			var restrictionUsageParameterDomainItems = gpSchemaService.GetRestrictionUsageParameterDomainItems();

			// pull coded value domain mappings - ensure they are all present and of the same length
			var domainValues = restrictionUsageParameterDomainItems.GetValue("CODED_VALUES") as double[];
			var domainGPKeywords = restrictionUsageParameterDomainItems.GetValue("GP_KEYWORDS") as string[];
			var domainServerKeywords = restrictionUsageParameterDomainItems.GetValue("SERVER_KEYWORDS") as string[];
			var domainOrientations = restrictionUsageParameterDomainItems.GetValue("ORIENTATIONS") as RestrictionUsageParameterDomainOrientation[];
			var domainLevels= restrictionUsageParameterDomainItems.GetValue("LEVELS") as RestrictionUsageParameterDomainLevel[];

			// All five parallel arrays must be present; if any is missing or of the wrong type,
			// the helper ends up with empty domain values and empty maps.
			var haveValidDomainValues = domainValues != null && domainGPKeywords != null && domainServerKeywords != null && domainOrientations != null && domainLevels != null;
			var domainValuesCount = 0;
			if (haveValidDomainValues)
			{
				// The item count comes from the coded values array; the other arrays are then
				// checked against it so that index i lines up across all five.
				domainValuesCount = domainValues.Length;
				haveValidDomainValues = domainValues.Length == domainValuesCount && domainGPKeywords.Length == domainValuesCount &&
					domainServerKeywords.Length == domainValuesCount && domainOrientations.Length == domainValuesCount && domainLevels.Length == domainValuesCount;
			}

			// convert to the object to be used here..
			var restrictionUsageParameterDomainItemsLocal = new List<RestrictionUsageParameterDomainItem>();			
			// On invalid input no items are built, so every lookup fails and GetStandardValue
			// returns -1.
			if (haveValidDomainValues)
			{
				for (var i = 0; i < domainValuesCount; i++)
				{
					// create the wrapper described above
					var item = new RestrictionUsageParameterDomainItem
					{
						CodedValue = domainValues[i],
						GPKeyword = domainGPKeywords[i],
						ServerKeyword = domainServerKeywords[i],
						Orientation =domainOrientations[i],
						Level = domainLevels[i]
					};
					// keep the items in the order delivered by the schema service
					restrictionUsageParameterDomainItemsLocal.Add(item);
				}
			}

			// expand all values into domain values and cv -> enum STD pairs
			foreach (var item in restrictionUsageParameterDomainItemsLocal)
			{
				tempDomainValues.Add(item.CodedValue);
				tempStdEnumPairs.Add(new StandardEnumPair(item.Orientation, item.Level));
			}

			// the coded value domain as provided by the schema service
			DomainValues = tempDomainValues.ToList();

			// store the mappings of values to pairs
			StandardValueToEnumPairs = Enumerable.Zip(tempDomainValues, tempStdEnumPairs, (k, v) => new { k, v })
				.ToDictionary(item => item.k, item => item.v);

			// store the mappings of pairs to values
			StandardEnumPairToValues = Enumerable.Zip(tempStdEnumPairs, tempDomainValues, (k, v) => new { k, v })
				.ToDictionary(item => item.k, item => item.v);
		}


		/// <summary>
		/// Returns the list of possible values - matches the coded values from the schema service.
		/// </summary>
		public static List<double> DomainValues { get; }

		/// <summary>
		/// Performs a lookup and returns the Std Value corresponding to the Orientation + Level pairs passed in
		/// </summary>
		public static double GetStandardValue(RestrictionUsageParameterDomainOrientation orientation, RestrictionUsageParameterDomainLevel level)
		{
			var searchKey = new StandardEnumPair(orientation, level);

			return GetStandardValue(searchKey);
		}

		/// <summary>
		/// Private method to lookup value for STD value pair
		/// </summary>
		private static double GetStandardValue(StandardEnumPair stdEnumPair)
		{
			// -1 cannot be told apart from a real coded value of -1, so callers treat it as the
			// failure signal.
			if (!StandardEnumPairToValues.TryGetValue(stdEnumPair, out var value))
			{
				// failed lookup, return -1.0 to signal a failure
				return -1;
			}

			return value;
		}

		/// <summary>
		/// Private method to lookup the STD pair that corresponds to the coded value - if the coded value is one of the
		/// standard values - otherwise returns a result flagged as non-standard.
		/// </summary>
		private static (bool IsStandardValue, RestrictionUsageParameterDomainOrientation Orientation, RestrictionUsageParameterDomainLevel Level) GetStandardEnumPair(double value)
		{
			if (StandardValueToEnumPairs.TryGetValue(value, out var pair))
			{
				return (true, pair.Orientation, pair.Level);
			}

			// default yields IsStandardValue false; the orientation and level it carries are not
			// meaningful.
			return default;
		}

		/// <summary>
		/// Determine a descriptive string for the value.  A non-standard value will be described by its orientation and,
		/// for Avoid and Prefer, by a level and the custom value - while a value in the standard domain will be described by its orientation and level
		/// </summary>
		public static string GetDescription(double value)
		{
			// Only exact matches are standard; the lookup uses double equality, so a computed
			// value that differs slightly from a coded value falls to the custom branch.
			var (isStandardValue, orientation, level) = GetStandardEnumPair(value);
			if (isStandardValue)
			{
				// for our standard values get the appropriate string
				return GetDescription(orientation, level);
			}
			
			// non standard value - need to adorn with a level & orientation that is closest to the desired value
			orientation = RestrictionUsageParameterDomainOrientation.Prohibited;
			// Classification is by comparison with 1.0. Below 0 is Prohibited, above 1 is Avoid,
			// between 0 and 1 is Prefer, exactly 1 is Neutral, exactly 0 is Invalid.
			if (value < 0)
			{
				orientation = RestrictionUsageParameterDomainOrientation.Prohibited;
			}
			else if (value > 1.0)
			{
				orientation = RestrictionUsageParameterDomainOrientation.Avoid;
			}
			else if (value > 0.0 && value < 1.0)
			{
				orientation = RestrictionUsageParameterDomainOrientation.Prefer;
			}
			else if (value == 1.0)
			{
				orientation = RestrictionUsageParameterDomainOrientation.Neutral;
			}
			else if (value == 0.0)
			{
				orientation = RestrictionUsageParameterDomainOrientation.Invalid;
			}

			// Only Avoid and Prefer carry a level and the raw value; other orientations get the
			// plain orientation text.
			if (!OrientationSupportsCustomRangeValue(orientation))
			{
				// this orientation doesn't support custom values - hence fall back to the plain orientation
				return GetDescription(orientation, "");
			}

			// Level to boundary coded value for the chosen orientation. Every level in the list
			// below must have an entry, or the indexer at the boundary lookup throws
			// KeyNotFoundException.
			var filteredPairs = StandardEnumPairToValues
				.Where(kvp => kvp.Key.Orientation == orientation)
				.ToDictionary(kvp => kvp.Key.Level, kvp => kvp.Value);

			// hard code - High, Medium, Low with Prefer inverted in range
			var levels = new List<RestrictionUsageParameterDomainLevel>(3) { RestrictionUsageParameterDomainLevel.High, RestrictionUsageParameterDomainLevel.Medium, RestrictionUsageParameterDomainLevel.Low };
			
			// Prefer values lie below 1, so the order is reversed so that the first entry is the
			// level with the largest boundary. This mirrors Avoid, whose first entry is High.
			if (orientation == RestrictionUsageParameterDomainOrientation.Prefer)
			{
				levels.Reverse();
			}

			// determine which "level" is appropriate - using the standard expected values
			RestrictionUsageParameterDomainLevel? level = null;

			// Only the outer entries decide the level. A value above the first boundary takes the
			// first level, and a value below the last boundary takes the last level. For example,
			// with Avoid boundaries of High 5 and Low 1.3, the value 6.4 is described as High and
			// 1.1 as Low.
			for (var i = 0; i < levels.Count; i++)
			{
				// walk the enumerated levels for this orientation
				var currentLevel = levels[i];			

				var boundaryValue = filteredPairs[currentLevel];
				if (i == 0 && value > boundaryValue)
				{
					level = currentLevel;
				}
				else if (i == levels.Count-1 && value < boundaryValue)
				{
					level = currentLevel;
				}
			}

			// the value lies between the outer levels - describe it as Medium
			if (!level.HasValue)
			{
				// Anything between the outer boundaries, including values equal to one of them, is
				// described as Medium.
				level = RestrictionUsageParameterDomainLevel.Medium;
			}

			var levelDescription = level.Value switch
			{
				RestrictionUsageParameterDomainLevel.Low => ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
					.RestrictionUsageParameterValueLevelLow,
				RestrictionUsageParameterDomainLevel.Medium => ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
					.TravelAttributesPropertyPageViewRes
					.RestrictionUsageParameterValueLevelMedium,
				RestrictionUsageParameterDomainLevel.High => ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
					.TravelAttributesPropertyPageViewRes
					.RestrictionUsageParameterValueLevelHigh,
				_ => string.Empty
			};
			var cultInfo = System.Globalization.CultureInfo.CurrentCulture;

			// Formats the value with the current culture, so the decimal separator follows the
			// user's locale, as in 6,4.
			var additionalInfo = string.Format(Res.TravelAttributesPropertyPageViewRes.SingleLineHeaderValuePairFormat2Arg, levelDescription, value.ToString(cultInfo));
			return GetDescription(orientation, additionalInfo);
		}

		/// <summary>
		/// Determines the description for a standardized orientation/level pair
		/// </summary>
		public static string GetDescription(RestrictionUsageParameterDomainOrientation orientation, RestrictionUsageParameterDomainLevel level)
		{
			// An empty qualifier makes the orientation-only overload return just the orientation
			// text.
			var standardValue = string.Empty;

			// MEDIUM gets no level qualifier
			if (level == RestrictionUsageParameterDomainLevel.Low)
			{
				standardValue = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
					.RestrictionUsageParameterValueLevelLow;
			}
			else if (level == RestrictionUsageParameterDomainLevel.High)
			{
				standardValue = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
					.RestrictionUsageParameterValueLevelHigh;
			}

			return GetDescription(orientation, standardValue);
		}

		/// <summary>
		/// Maps the Orientation to its localized string. If additionalInfo is given it is appended using the value format.
		/// </summary>
		public static string GetDescription(RestrictionUsageParameterDomainOrientation orientation, string additionalInfo = "")
		{
			var orientationSetting = string.Empty;
			switch (orientation)
			{
				case RestrictionUsageParameterDomainOrientation.Prohibited:
					orientationSetting = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueOrientationProhibited;
					break;
				case RestrictionUsageParameterDomainOrientation.Avoid:
					orientationSetting = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueOrientationAvoid;
					break;
				case RestrictionUsageParameterDomainOrientation.Prefer:
					orientationSetting = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueOrientationPrefer;
					break;
				case RestrictionUsageParameterDomainOrientation.Neutral:
					orientationSetting = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueOrientationNeutral;
					break;
				case RestrictionUsageParameterDomainOrientation.Invalid:
					orientationSetting = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueOrientationInvalid;
					break;
				default:
					System.Diagnostics.Debug.Fail("Unimplemented RestrictionUsageParameterDomainOrientation");
					break;
			}

			// Reached for an unhandled enum value; returns an empty string in release builds,
			// where Debug.Fail does nothing.
			if (string.IsNullOrEmpty(orientationSetting))
			{
				System.Diagnostics.Debug.Fail("Unexpected empty string");
				return string.Empty;
			}

			if (!string.IsNullOrEmpty(additionalInfo))
			{
				// The combined text is passed through AdornBidirectionalPunctuation so punctuation
				// is placed correctly in right-to-left locales.
				return StringUtility.AdornBidirectionalPunctuation(string.Format(
					ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes
						.RestrictionUsageParameterValueFormat2Arg, orientationSetting, additionalInfo), false);
			}

			return orientationSetting;
		}

		/// <summary>
		/// utility method that determines whether "orientation PLUS LEVEL VALUE" e.g. "Avoid 6.4" is
		/// a legal option for semantics of the RestrictionUsage Parameter.
		/// </summary>		
		private static bool OrientationSupportsCustomRangeValue(RestrictionUsageParameterDomainOrientation orientation)
		{
			// Avoid and Prefer permit values such as "Avoid 6.4"
			return orientation == RestrictionUsageParameterDomainOrientation.Avoid || orientation == RestrictionUsageParameterDomainOrientation.Prefer;
		}
	}
}
