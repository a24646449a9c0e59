namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Flags which specify how to modify behavior when creating CopyToAsync
    /// </summary>
    internal enum CreateProjectOutputFlags
    {
        /// <summary>
        /// Bit values, so flags combine with OR, for example Overwrite | DeleteSource = 3.
        /// </summary>
        None = 0,
        Overwrite = 1,
        DeleteSource = 2,
        CreateInPlace = 4
    }
}
