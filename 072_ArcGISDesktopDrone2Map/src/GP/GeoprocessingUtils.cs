using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Drone2Map.GP
{
    /// <summary>
    /// Raster jobs that the products run through the part's engine service rather than a
    /// geoprocessing tool.
    /// </summary>
    internal class GeoprocessingUtils
    {
        public static GeoprocessingUtils Instance { get; } = new GeoprocessingUtils();

        /// <summary>
        /// Sets the raster's data type, no-data values and key properties (band names, ...).
        /// </summary>
        public void SetRasterProperties(string rasterPath, string datatype, long[] noData, INativePropertySet keyProperties) =>
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SetRasterProperties(rasterPath, datatype, noData, keyProperties);
    }
}
