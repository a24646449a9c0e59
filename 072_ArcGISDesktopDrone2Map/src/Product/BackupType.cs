namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Whether a product is backed up before it is removed from its project or replaced.
    /// </summary>
    internal enum BackupType
    {
        /// <summary>
        /// Backed up (to its own backup folder or the project's).
        /// </summary>
        Default,

        /// <summary>
        /// Not backed up: the product was added from elsewhere or is remade on demand.
        /// </summary>
        SkipBackup
    }
}
