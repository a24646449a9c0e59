namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
    /// <summary>
    /// Constants to define supported grid types.
    /// </summary>
    internal enum GridTypeEmum
    {
        /// <summary>
        /// MGRS is zero, so a default value selects it; reordering changes values.
        /// </summary>
        MGRS,
        MGRSWithReference,
        Reference
    }
}
