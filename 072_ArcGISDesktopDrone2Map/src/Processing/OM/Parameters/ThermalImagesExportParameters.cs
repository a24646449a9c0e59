/*
 * Adds no members to its base; the public constructor does nothing.
 */
namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    class ThermalImagesExportParameters : BaseProcessingParameters
    {
        public ThermalImagesExportParameters()
        {
        }
    }
}
