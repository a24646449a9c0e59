namespace ArcGIS.Desktop.Core.UnitFormats
{
    using ArcGIS.Core.CIM;
    using System.Collections.Generic;

    /// <summary>
    /// Formats are kept per UnitFormatType, with one default per type.
    /// GetPredefinedProjectUnitFormats and GetProjectUnitFormats return separate lists. When
    /// SetProjectUnitFormats gets a null defaultUnit it uses availableUnits[0], so the list must
    /// not be empty in that case.
    /// </summary>
    public interface IDisplayUnitFormats
    {
        /// <summary>
        /// DisplayUnitFormat describes the unit format definition for length.
        /// </summary>
        /// <param name="defaultFormatType">Specifies the default unit format type.</param>
        /// <returns>Display unit format.</returns>
        DisplayUnitFormat GetDefaultProjectUnitFormat(UnitFormatType defaultFormatType);

        /// <summary>
        /// A list of the predefined available project unit format
        /// </summary>
        /// <param name="unitFormat">Specifies the unit format type to fetch the formats for</param>
        /// <returns>IList(DisplayUnitFormat) </returns>
        IList<DisplayUnitFormat> GetPredefinedProjectUnitFormats(UnitFormatType unitFormat);

        /// <summary>
        /// Gets the avialble unit project unit formats for the specified unit format.
        /// </summary>
        /// <param name="unitFormat">Specify the unit format type.</param>
        /// <returns>IList(DisplayUnitFormat).</returns>
        IList<DisplayUnitFormat> GetProjectUnitFormats(UnitFormatType unitFormat);

        /// <summary>
        /// Changes the default DisplayUnitFormat to a different DisplayUnitFormat.
        /// </summary>
        /// <param name="defaultFormat">Specifies the default unit format.</param>
        void SetDefaultProjectUnitFormat(DisplayUnitFormat defaultFormat);

        /// <summary>
        /// Sets the available units for a specified project unit type.
        /// </summary>
        /// <param name="availableUnits">Specifies the list of available project unit formats.</param>
        /// <param name="defaultUnit">Specifies the default unit to use. If null, the availableUnits[0] will b used.</param>
        void SetProjectUnitFormats(IList<DisplayUnitFormat> availableUnits, DisplayUnitFormat defaultUnit = null);
    }
}
