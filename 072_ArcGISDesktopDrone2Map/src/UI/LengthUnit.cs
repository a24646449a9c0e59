using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.UI
{
    /// <summary>
    /// A linear unit a user sees: its projection engine code and its label.
    /// </summary>
    internal class LengthUnit
    {
        public LengthUnit(int peCode, string label)
        {
            PECode = peCode;
            Label = label;
        }

        public int PECode { get; }

        public string Label { get; }

        /// <summary>
        /// Meters, international feet and US survey feet.
        /// </summary>
        public static IReadOnlyList<LengthUnit> LengthUnits { get; } = new List<LengthUnit>
        {
            new LengthUnit(9001, Properties.Strings.Meters),
            new LengthUnit(9002, Properties.Strings.Feet),
            new LengthUnit(9003, Properties.Strings.SurveyFeet)
        };
    }
}
