namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Utils
{
    /// <summary>
    /// A default mosaic property as the properties helper lists it: the page section it belongs to,
    /// its display label and its default value. A property the table lacks reads as the default
    /// (no label, no value).
    /// </summary>
    internal struct MosaicPropertyAttributes
    {
        public MosaicPropertyAttributes(eMosaicDefaultPropertyGroup mosaicPropertyGroup, string resourceID, object defaultValue)
        {
            MosaicPropertyGroup = mosaicPropertyGroup;
            ResourceID = resourceID;
            DefaultValue = defaultValue;
        }

        public eMosaicDefaultPropertyGroup MosaicPropertyGroup { get; }

        public string ResourceID { get; }

        public object DefaultValue { get; }
    }
}
