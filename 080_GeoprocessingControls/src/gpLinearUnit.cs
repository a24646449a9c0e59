/*
 * Gives the shared unit control its list of linear units, including decimal degrees and points,
 * and adds a number-plus-unit pattern to an AI skill JSON schema.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase;

namespace Geoprocessing.Controls
{
	/// <summary>
	/// Rendered with the same units view as the areal and time unit controls.
	/// </summary>
	[gpControlAttribute(@"component/units/units.xaml")]
	class gpLinearUnit : unitCtrl
	{
		/// <summary>
		/// Each key is the unit token written into the value, such as "Meters" in "100 Meters", and
		/// each value is its localized display name. The empty pairs separate the metric,
		/// international, plain imperial and degree-and-point groups.
		/// </summary>
		static List<KeyValuePair<string, string>> _list = new List<KeyValuePair<string, string>>
		{
			new KeyValuePair<string, string>("Kilometers", Properties.Resources.esriUnitsKilometers),
			new KeyValuePair<string, string>("Meters", Properties.Resources.esriUnitsMeters),
			new KeyValuePair<string, string>("Decimeters", Properties.Resources.esriUnitsDecimeters),
			new KeyValuePair<string, string>("Centimeters", Properties.Resources.esriUnitsCentimeters),
			new KeyValuePair<string, string>("Millimeters", Properties.Resources.esriUnitsMillimeters),
			new KeyValuePair<string, string>(string.Empty, string.Empty),
			new KeyValuePair<string, string>("NauticalMilesInt", Properties.Resources.esriUnitsIntNauticalMiles),
			new KeyValuePair<string, string>("MilesInt", Properties.Resources.esriUnitsIntMiles),
			new KeyValuePair<string, string>("YardsInt", Properties.Resources.esriUnitsIntYards),
			new KeyValuePair<string, string>("FeetInt", Properties.Resources.esriUnitsIntFeet),
			new KeyValuePair<string, string>("InchesInt", Properties.Resources.esriUnitsIntInches),
			new KeyValuePair<string, string>(string.Empty, string.Empty),
			new KeyValuePair<string, string>("NauticalMiles", Properties.Resources.esriUnitsNauticalMiles),
			new KeyValuePair<string, string>("Miles", Properties.Resources.esriUnitsMiles),
			new KeyValuePair<string, string>("Yards", Properties.Resources.esriUnitsYards),
			new KeyValuePair<string, string>("Feet", Properties.Resources.esriUnitsFeet),
			new KeyValuePair<string, string>("Inches", Properties.Resources.esriUnitsInches),
			new KeyValuePair<string, string>(string.Empty, string.Empty),
			new KeyValuePair<string, string>("DecimalDegrees", Properties.Resources.esriUnitsDecimalDegrees),
			new KeyValuePair<string, string>("Points", Properties.Resources.esriUnitsPoints),
			new KeyValuePair<string, string>("Unknown", Properties.Resources.esriUnitsUnknownUnits)
		};

        protected override IReadOnlyList<KeyValuePair<string, string>> units_all { get { return _list; } }
        /// <summary>
        /// Returns the same dictionary instance, changed in place only when it lacks a pattern key.
        /// </summary>
        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(Dictionary<string, object> jsonSchema, XElement _)
        {
            // if schema already has met requirement for semantic slot, return it
            if (jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;
            // The pattern checks only the shape of the text, not whether the unit is in the list.
            // "0.5MilesInt" and "100 Parsecs" both match; "1e3 Meters" does not.
            jsonSchema.Add("pattern", @"^-?\d+(\.\d+)?\s?[a-zA-Z]+?$");
            return jsonSchema;
        }
    }
}
