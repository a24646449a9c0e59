/*
 * Builds two lookups from network attribute units to display text, one to plural names and one to
 * abbreviations, filled once by the static constructor before first use.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public static class NAUnitsHelper
	{
		static NAUnitsHelper()
		{
			// Load in the default unit names and abbreviations
			var units = ItemInfoHelper.GetNetworkAttributeUnitsDescriptions();
			var unitsKeys = units.Item1;
			var unitsUnitNames = units.Item2;
			var unitsUnitAbbreviations = units.Item3;

			// Zip pairs keys with names by position and stops at the shorter list, so extra
			// entries are dropped; ToDictionary throws on a repeated key.
			PluralNames = unitsKeys.Zip(unitsUnitNames, (k, v) => new { k, v })
				.ToDictionary(item => item.k, item => item.v);

			AbbreviatedNames = unitsKeys.Zip(unitsUnitAbbreviations, (k, v) => new { k, v })
				.ToDictionary(item => item.k, item => item.v);
		}

		public static Dictionary<esriNetworkAttributeUnits, string> PluralNames { get; }
		public static Dictionary<esriNetworkAttributeUnits, string> AbbreviatedNames { get; }
	}
}
