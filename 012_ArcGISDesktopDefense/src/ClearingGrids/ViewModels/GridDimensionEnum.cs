namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
    /// <summary>
    /// Constants to define allowed grid dimensions
    /// </summary>
    internal enum GridDimensionEnum
    {
        /// <summary>
        /// Members take implicit values from zero in size order; inserting one shifts every later
        /// value.
        /// </summary>
        Grid10X10,
        Grid25X25,
        Grid50X50,
        Grid100X100,
        Grid1000X1000,
        Grid10000X10000,
        Grid100000X100000
    }
}
