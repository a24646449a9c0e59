namespace ArcGIS.Desktop.Core.UnitFormats
{
    /// <summary>
    /// Unit format for display.
    /// </summary>
    public enum UnitFormatType
    {
        /// <summary>
        /// Distance is 0, the default; the values are implicit 0 to 7.
        /// </summary>
        Distance,
        Angular,
        Area,
        Location,
        Direction,
        Page,
        Symbol2D,
        Symbol3D
    }
}
