using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Geometry
{
    /// <summary>
    /// Volume units of the mensuration results.
    /// </summary>
    internal enum VolumeUnitsEnum
    {
        CubicMeters,
        CubicFeet,
        CubicYards
    }

    /// <summary>
    /// Converts lengths between linear units given by their well-known ids (9001 meter, 9002
    /// international foot, 9003 US survey foot, 1033 centimeter, ...) and volumes between volume
    /// units, through meters and cubic meters.
    /// </summary>
    internal class UnitConversion
    {
        private static readonly Lazy<UnitConversion> _instance = new Lazy<UnitConversion>(() => new UnitConversion());

        public static UnitConversion Instance => _instance.Value;

        // Meters per unit of each linear unit id.
        private static readonly Dictionary<int, double> _metersPerLinearUnit = new Dictionary<int, double>
        {
            { 9001, 1.0 },                  // meter
            { 9002, 0.3048 },               // international foot
            { 9003, 0.3048006096012192 },   // US survey foot
            { 9036, 1000.0 },               // kilometer
            { 9093, 1609.344 },             // statute mile
            { 9096, 0.9144 },               // international yard
            { 9030, 1852.0 },               // nautical mile
            { 1025, 0.001 },                // millimeter
            { 1033, 0.01 },                 // centimeter
            { 109008, 0.0254 },             // international inch
        };

        // Cubic meters per unit of each volume unit.
        private static readonly Dictionary<VolumeUnitsEnum, double> _cubicMetersPerVolumeUnit = new Dictionary<VolumeUnitsEnum, double>
        {
            { VolumeUnitsEnum.CubicMeters, 1.0 },
            { VolumeUnitsEnum.CubicFeet, 0.3048 * 0.3048 * 0.3048 },
            { VolumeUnitsEnum.CubicYards, 0.9144 * 0.9144 * 0.9144 },
        };

        private UnitConversion()
        {
        }

        /// <summary>
        /// The length in the target unit; an unknown unit id throws.
        /// </summary>
        public double ConvertLength(double value, int fromUnit, int toUnit)
        {
            if (fromUnit == toUnit)
                return value;
            return value * GetFactor(_metersPerLinearUnit, fromUnit) / GetFactor(_metersPerLinearUnit, toUnit);
        }

        public double ConvertVolume(double value, VolumeUnitsEnum fromUnit, VolumeUnitsEnum toUnit)
        {
            if (fromUnit == toUnit)
                return value;
            return value * GetFactor(_cubicMetersPerVolumeUnit, fromUnit) / GetFactor(_cubicMetersPerVolumeUnit, toUnit);
        }

        private static double GetFactor<T>(Dictionary<T, double> factors, T unit)
        {
            if (!factors.TryGetValue(unit, out var factor))
                throw new ArgumentOutOfRangeException(nameof(unit), unit, "Unknown unit");
            return factor;
        }
    }
}
