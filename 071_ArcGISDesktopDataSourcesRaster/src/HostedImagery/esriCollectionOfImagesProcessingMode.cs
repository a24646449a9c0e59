namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    /// <summary>
    /// Used in the Publish Imagery Layer GP tool is input_data_type paramater is CollectionOfImages
    /// </summary>
    internal enum esriCollectionOfImagesProcessingMode
    {
        /// <summary>
        /// Used only when the input type is CollectionOfImages.
        /// </summary>
        MosaickedItem,
        DynamicImageCollectionItem,
        IndividualItems,
        /// <summary>
        /// Not chosen yet: what the wizard data reads when it holds no value.
        /// </summary>
        Unknown = -1
    }
}
