/*
 * Bundles a sensor name, SAR product type and feature type into one record value.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
    internal record SARProcessingKey(string Sensor, esriSARProductType ProductType, esriSARFeatureType FeatureType)
    {
        /// <summary>
        /// Record equality and hashing compare these three properties together.
        /// </summary>
        public string Sensor { get; init; } = Sensor;
        public esriSARProductType ProductType { get; init; } = ProductType;
        public esriSARFeatureType FeatureType { get; init; } = FeatureType;
    }
}
