/*
 * Holds the fixed set of eleven units the workflow tools accept, both as plain esriUnits values
 * and as (abbreviation, full name, unit) triples whose labels come from localized resources.
 * Callers only get read-only views of the shared static lists. IsSupportedEsriUnit checks
 * membership against the plain list only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal class MapUtilities
    {
        /// <summary>
        /// Membership in this list alone decides IsSupportedEsriUnit. It holds the same units in
        /// the same order as unitsWithLabels, so a unit added to one list also needs adding to the
        /// other for the labels and the support check to agree.
        /// </summary>
        private static List<esriUnits> units = new List<esriUnits>
        {
            esriUnits.esriInches,
            esriUnits.esriFeet,
            esriUnits.esriYards,
            esriUnits.esriMiles,
            esriUnits.esriNauticalMiles,
            esriUnits.esriMillimeters,
            esriUnits.esriCentimeters,
            esriUnits.esriDecimeters,
            esriUnits.esriMeters,
            esriUnits.esriKilometers,
            esriUnits.esriDecimalDegrees,
        };

        /// <summary>
        /// In each tuple, Item1 is the short label, Item2 the long label and Item3 the unit.
        /// Callers receive the tuples in this order: imperial units first, then metric, then
        /// decimal degrees.
        /// </summary>
        private static List<Tuple<string, string, esriUnits>> unitsWithLabels = new List<Tuple<string, string, esriUnits>>
        {
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevInch, Resources.UnitNameInches, esriUnits.esriInches),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevFoot, Resources.UnitNameFeet, esriUnits.esriFeet),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevYard, Resources.UnitNameYards, esriUnits.esriYards),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevMile, Resources.UnitNameMiles, esriUnits.esriMiles),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevNauticalMile, Resources.UnitNameNauticalMiles, esriUnits.esriNauticalMiles),
            
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevMillimeter, Resources.UnitNameMillimeters, esriUnits.esriMillimeters),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevCentimeter, Resources.UnitNameCentimeters, esriUnits.esriCentimeters),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevDecimeter, Resources.UnitNameDecimeters, esriUnits.esriDecimeters),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevMeter, Resources.UnitNameMeters, esriUnits.esriMeters),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevKilometer, Resources.UnitNameKilometers, esriUnits.esriKilometers),
            new Tuple<string, string, esriUnits>(Resources.UnitAbbrevDecimalDegree, Resources.UnitNameDecimalDegrees, esriUnits.esriDecimalDegrees),
        };

        /// <summary>
        /// Returns the list of supported native units specified by the core.
        /// </summary>
        public static IReadOnlyList<esriUnits> GetSupportedEsriUnits()
        {
            // AsReadOnly wraps the static list rather than copying it, so every caller sees the
            // same data, and casting the result back to IList still cannot add items.
            return units.AsReadOnly();
        }
       
        /// <summary>
        /// Returns the list of supported native units specified by the core, along with display names, in the format (short label, long label, esriunit)
        /// </summary>
        public static IReadOnlyList<Tuple<string, string, esriUnits>> GetSupportedEsriUnitsWithDisplayNames()
        {
            return unitsWithLabels.AsReadOnly();
        }

        /// <summary>
        /// Determines if an esriUnit is supported by the toolset
        /// </summary>
        public static bool IsSupportedEsriUnit(esriUnits unit)
        {
            return units.Contains(unit);
        }
    }
}
