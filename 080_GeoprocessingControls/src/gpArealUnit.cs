/*
 * Supplies the areal units offered by the shared unit control as pairs of key and display name,
 * and adds a pattern for a number followed by a unit to an AI skill JSON schema.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// The control is shown with the shared units view, the same one the linear and time unit
    /// controls use.
    /// </summary>
    [gpControlAttribute(@"component/units/units.xaml")]
    class gpArealUnit : unitCtrl
    {
        /// <summary>
        /// Keys are the unit names written into the value string. The empty pairs sit between the
        /// metric, the plain imperial and the US survey groups and before Unknown. UnitList keeps
        /// only keys found in a domain, so once a domain is applied these empty pairs disappear
        /// unless the domain holds an empty item.
        /// </summary>
        static List<KeyValuePair<string, string>> _list = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("SquareKilometers", Properties.Resources.esriUnitsSquareKilometers),
            new KeyValuePair<string, string>("Hectares", Properties.Resources.esriUnitsHectares),
            new KeyValuePair<string, string>("Ares", Properties.Resources.esriUnitsAres),
            new KeyValuePair<string, string>("SquareMeters", Properties.Resources.esriUnitsSquareMeters),
            new KeyValuePair<string, string>("SquareDecimeters", Properties.Resources.esriUnitsSquareDecimeters),
            new KeyValuePair<string, string>("SquareCentimeters", Properties.Resources.esriUnitsSquareCentimeters),
            new KeyValuePair<string, string>("SquareMillimeters", Properties.Resources.esriUnitsSquareMillimeters),
            new KeyValuePair<string, string>(string.Empty, string.Empty),
            new KeyValuePair<string, string>("SquareMiles", Properties.Resources.esriUnitsSquareMiles),
            new KeyValuePair<string, string>("Acres", Properties.Resources.esriUnitsAcres),
            new KeyValuePair<string, string>("SquareYards", Properties.Resources.esriUnitsSquareYards),
            new KeyValuePair<string, string>("SquareFeet", Properties.Resources.esriUnitsSquareFeet),
            new KeyValuePair<string, string>("SquareInches", Properties.Resources.esriUnitsSquareInches),
            new KeyValuePair<string, string>(string.Empty, string.Empty),
            new KeyValuePair<string, string>("SquareMilesUS", Properties.Resources.esriUnitsSquareMilesUS),
            new KeyValuePair<string, string>("AcresUS", Properties.Resources.esriUnitsAcresUS),
            new KeyValuePair<string, string>("SquareYardsUS", Properties.Resources.esriUnitsSquareYardsUS),
            new KeyValuePair<string, string>("SquareFeetUS", Properties.Resources.esriUnitsSquareFeetUS),
            new KeyValuePair<string, string>("SquareInchesUS", Properties.Resources.esriUnitsSquareInchesUS),
            new KeyValuePair<string, string>(string.Empty, string.Empty),
            new KeyValuePair<string, string>("Unknown", Properties.Resources.esriUnitsUnknownUnits)
        };

        protected override IReadOnlyList<KeyValuePair<string, string>> units_all { get { return _list; } }
        /// <summary>
        /// A schema that already has a pattern is left untouched. A null schema gets past the check
        /// and reaches Add, which then throws.
        /// </summary>
        [gpControlSchema]
        public static Dictionary<string, object> CreateAISkillSchema(Dictionary<string, object> jsonSchema, XElement _)
        {
            // if schema already has met requirement for semantic slot, return it
            if (jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;
            // Accepts an optional minus, digits with an optional decimal part, at most one space,
            // then letters. "12.5 SquareMeters" and "-3Acres" match, while "5" and "12 Square
            // Meters" do not.
            jsonSchema.Add("pattern", @"^-?\d+(\.\d+)?\s?[a-zA-Z]+?$");
            return jsonSchema;
        }
    }
}
