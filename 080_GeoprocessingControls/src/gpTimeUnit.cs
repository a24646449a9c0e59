/*
 * Supplies time units to the shared unit control and changes how the value string is built so that
 * the unit survives an empty number. It also adds the same number-plus-unit pattern to an AI skill
 * JSON schema.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase;

namespace Geoprocessing.Controls
{
    [gpControlAttribute(@"component/units/units.xaml")]
    class gpTimeUnit : unitCtrl
    {
        /// <summary>
        /// Unlike the areal and linear lists, Unknown comes first and there are no empty separator
        /// entries.
        /// </summary>
        static List<KeyValuePair<string, string>> _unitItems = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("Unknown", Properties.Resources.esriUnitsUnknownUnits),
            new KeyValuePair<string, string>("Milliseconds", Properties.Resources.esriUnitsMilliseconds),
            new KeyValuePair<string, string>("Seconds", Properties.Resources.esriUnitsSeconds),
            new KeyValuePair<string, string>("Minutes", Properties.Resources.esriUnitsMinutes),
            new KeyValuePair<string, string>("Hours", Properties.Resources.esriUnitsHours),
            new KeyValuePair<string, string>("Days", Properties.Resources.esriUnitsDays),
            new KeyValuePair<string, string>("Weeks", Properties.Resources.esriUnitsWeeks),
            new KeyValuePair<string, string>("Months", Properties.Resources.esriUnitsMonths),
            new KeyValuePair<string, string>("Years", Properties.Resources.esriUnitsYears),
            new KeyValuePair<string, string>("Decades", Properties.Resources.esriUnitsDecades),
            new KeyValuePair<string, string>("Centuries", Properties.Resources.esriUnitsCenturies)
        };

        protected override IReadOnlyList<KeyValuePair<string, string>> units_all { get { return _unitItems; } }
        /// <summary>
        /// Example: no number with unit Days gives "  Days" (two spaces), where the base class
        /// would give just two spaces. Number 3 with no unit gives "3 Unknown".
        /// </summary>
        protected override string make_string_value()
        {
            var us = string.IsNullOrEmpty(_unitValue) ? " " : _unitValue;
            var ut = string.IsNullOrEmpty(_unitType) ? UnknownUnit : _unitType;
            return string.Format("{0} {1}", us, ut);
        }

        /// <summary>
        /// A schema that already has a pattern is returned as is. Otherwise the pattern is added to
        /// the given dictionary, which must not be null.
        /// </summary>
        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(Dictionary<string, object> jsonSchema, XElement _)
        {
            // if schema already has met requirement for semantic slot, return it
            if (jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;
            jsonSchema.Add("pattern", @"^-?\d+(\.\d+)?\s?[a-zA-Z]+?$");
            return jsonSchema;
        }
    }
}
