namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// How a shared web map's layers are configured: referencing the registered data or copying it, each
    /// read-only (exploratory), editable or for visualization, or customized layer by layer. No file gives
    /// the values: numbered in the order of the names.
    /// </summary>
    internal enum ConfigurationMode
    {
        ConfigurationByRefEditMode,
        ConfigurationByRefReadOnlyMode,
        ConfigurationByRefVisualizationMode,
        ConfigurationCopyEditMode,
        ConfigurationCopyReadOnlyMode,
        ConfigurationCopyVisualizationMode,
        ConfigurationCustomMode,
    }
}
