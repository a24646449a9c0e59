namespace ArcGIS.Desktop.Metadata.Editors.UnifiedEditor
{
    /// <summary>
    /// Which editor configuration is loaded; None means nothing is loaded yet.
    /// </summary>
    internal enum UMEEditingMode
    {
        /// <summary>
        /// Indicates no configurtion is loaded.
        /// </summary>
        None, 
        /// <summary>
        /// Indicates that CNMM configuration is loaded.
        /// </summary>
        Essential, 
        /// <summary>
        /// Indicates that UME configuration is loaded.
        /// </summary>
        Full
    }
}
