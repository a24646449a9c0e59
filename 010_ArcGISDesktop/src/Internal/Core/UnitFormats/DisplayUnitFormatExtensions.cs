using ArcGIS.Desktop.Core.UnitFormats;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core.UnitFormats
{
#nullable enable
    /// <summary>
    /// DisplayUnit and DisplayUnitFormat Extensions
    /// </summary>
    public static class DisplayUnitFormatExtensions
    {
        /// <summary>
        /// Converts a LocationDisplayUnit to xy values using this format
        /// </summary>
        /// <param name="unitFormat">unitFormat</param>
        /// <param name="x">x value in LocationDisplayUnit units</param>
        /// <param name="y">y value in LocationDisplayUnit units</param>
        /// <param name="srXML">serialized spatial reference</param>
        /// <param name="bothXY">if true, both x and y values are printed.</param>
        /// <param name="onlyX">if true, only the x value is printed. Used with bothXY to control formatting in different use cases</param>
        /// <param name="showSymbol">Indicates whether to show symbols like () in the formatted output</param>
        /// <param name="showUnits">Indicates whether to show the units string in the formatted output</param>
        /// <param name="showDirection">Indicates whether to show directional ie N or S symbols in the formatted output</param>
        /// <param name="addDirectiondFor180Degrees">Add directional N or S for 180 value in Latitude DD mode - default is false</param>
        public static string FormatLocation(this DisplayUnitFormat unitFormat, double x, double y, string? srXML = null, bool bothXY = true, bool onlyX = true, bool showSymbol = true, bool showUnits = true, bool showDirection = true, bool truncateForGrid = true, bool addDirectiondFor180Degrees = false)
        {
            // Returns null when unitFormat is null because of the conditional call.
            return unitFormat?.FormatLocationInternal(x, y, srXML, bothXY, onlyX, showSymbol, showUnits, showDirection, addDirectiondFor180Degrees, true, truncateForGrid);
        }

        /// <summary>
        /// Legacy method to format xy pairs in a given display format but with orthographic coordinates. Used by the cursor.
        /// </summary>
        /// <param name="xyUnit">The location unit type to use</param>
        /// <param name="xyFormat">The desired formatting for the x value</param>
        /// <param name="xyEditFormat">The desired formatting for the edit x value if editing</param>
        /// <param name="srXML">Serialized SpatialReference of the input points in orthographic units</param>
        /// <param name="xs">input x</param>
        /// <param name="ys">input y</param>
        public static string[] FormatLocations(LocationDisplayUnit xyUnit, DisplayUnitFormat xyFormat, DisplayUnitFormat xyEditFormat, string srXML, double[] xs, double[] ys)
        {
            // A null xyUnit gives a null location type rather than throwing.
            var locationType = xyUnit?.Type;
            // The edit and display formats are each turned into a LocationDisplayUnit; a format
            // that is not a location unit yields null here.
            var desUnit = xyFormat.DisplayUnitWithChangedValues(false) as LocationDisplayUnit;
            var editUnit = xyEditFormat.DisplayUnitWithChangedValues(false) as LocationDisplayUnit;
            return GeodesyUtilities.FormatLocations(srXML, locationType, desUnit, editUnit, xs, ys);
        }

        /// <summary>
        /// Deserializes and validates a SpatialReference and adds it to the internal book to be used by default
        /// This avoids having to pass the same srXML around for multiple calls
        /// At the end of an operation be sure to clear the registry by calling UnregisterSR and passing the returned key
        /// </summary>
        public static string RegisterSR(string srXML)
        {
            return GeodesyUtilities.RegisterSR(srXML);
        }

        /// <summary>
        /// Removes a registered SpatialReference from internal registration storage
        /// </summary>
        public static void UnregisterSR(string key)
        {
            GeodesyUtilities.UnregisterSR(key);
        }
    }
#nullable restore
}
