namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    /// <summary>
    /// Used in the Publish Imagery Layer GP tool as input_data_type parameter
    /// </summary>
    internal enum esriWebImageryLayerInputType
    {
        /// <summary>
        /// The order gives each value its number; add new values only at the end.
        /// </summary>
        OneImage = 0,
        CollectionOfImages,
        PreparedDynamicImageCollection,
        /// <summary>
        /// Not chosen yet: what the wizard data reads when it holds no value.
        /// </summary>
        Unknown = -1
    }
}
