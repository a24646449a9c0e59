/*
 * Builds two lookups keyed by esriUnits: a display name derived from each enum value's identifier,
 * and a fixed table of short unit symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>The linear units' names (as the network attribute units' names are made): plural and abbreviated.</summary>
    public static class LinearUnitsEnumManager
    {
        /// <summary>
        /// GetValues lists one entry per declared name, so names sharing a value repeat; Distinct
        /// drops those repeats, which ToDictionary would reject as duplicate keys.
        /// </summary>
        private static readonly esriUnits[] _all = (esriUnits[])Enum.GetValues(typeof(esriUnits));

        // "esriNauticalMiles" -> "Nautical Miles", "esriUnknownUnits" -> "Unknown Units"
        public static IReadOnlyDictionary<esriUnits, string> PluralNames { get; } =
            _all.Distinct().ToDictionary(u => u, u => Regex.Replace(u.ToString().Substring("esri".Length), "(?<=[a-z])(?=[A-Z])", " "));

        /// <summary>
        /// Only the units listed here have an entry, so indexing with any other unit throws;
        /// TryGetValue avoids that.
        /// </summary>
        public static IReadOnlyDictionary<esriUnits, string> AbbreviatedNames { get; } = new Dictionary<esriUnits, string>
        {
            [esriUnits.esriUnknownUnits] = "", [esriUnits.esriInches] = "in", [esriUnits.esriPoints] = "pt",
            [esriUnits.esriFeet] = "ft", [esriUnits.esriYards] = "yd", [esriUnits.esriMiles] = "mi",
            [esriUnits.esriNauticalMiles] = "nmi", [esriUnits.esriMillimeters] = "mm", [esriUnits.esriCentimeters] = "cm",
            [esriUnits.esriMeters] = "m", [esriUnits.esriKilometers] = "km", [esriUnits.esriDecimalDegrees] = "dd",
            [esriUnits.esriDecimeters] = "dm",
        };
    }
}
