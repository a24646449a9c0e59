namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// Defines parameters used when sharing a hosted feature service in D2M
    /// </summary>
    internal interface IAttachEnabledFeatureLayerShareItemParameters
    {
        /// <summary>
        /// Gets a value indicating whether a hosted feature service
        /// should be shared with attachment support.
        /// </summary>
        bool AttachmentsEnabled { get; }
    }
}
