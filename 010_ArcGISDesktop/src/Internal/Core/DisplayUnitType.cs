namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Any is 0, the default; the values are implicit, so order matters.
    /// </summary>
    public enum DisplayUnitType
    {
        Any,
        Linear,
        Page,
        Angular,
        Location,
        /// <summary>The units sizes are measured in (points, inches, millimeters): the page units.</summary>
        Measurement,
        /// <summary>The map's units: its linear, angular and area units.</summary>
        MapUnits,
        /// <summary>The second unit of a category: for linear units, the page units (a report's column gap).</summary>
        Secondary
    }
}
