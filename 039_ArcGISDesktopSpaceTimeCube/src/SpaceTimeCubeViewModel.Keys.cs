using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal abstract partial class SpaceTimeCubeViewModel
    {
        // Keys under which the chosen variable, theme and range field are kept in the cube's metadata,
        // so that a cached view model restores them when the layer is chosen again.
        internal const string key_VariableField = "VariableField";
        internal const string key_themeName = "ThemeName";
        internal const string key_themeField = "ThemeField";
        internal const string key_rangeField = "RangeField";

        /// <summary>The cube's time_units metadata values (upper case, as the charts look them up) as chart time units.</summary>
        internal static readonly Dictionary<string, esriTimeUnits> unit_to_TimeUnit = new Dictionary<string, esriTimeUnits>
        {
            { "SECONDS", esriTimeUnits.esriTimeUnitsSeconds },
            { "MINUTES", esriTimeUnits.esriTimeUnitsMinutes },
            { "HOURS", esriTimeUnits.esriTimeUnitsHours },
            { "DAYS", esriTimeUnits.esriTimeUnitsDays },
            { "WEEKS", esriTimeUnits.esriTimeUnitsWeeks },
            { "MONTHS", esriTimeUnits.esriTimeUnitsMonths },
            { "YEARS", esriTimeUnits.esriTimeUnitsYears }
        };
    }
}
