using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Extension of the SingleBandRasterOutput class with values set to the Single Band Orthomosaic output type
    /// </summary>
    internal class SingleBandOrthomosaicOutput : SingleBandRasterOutput
    {
        internal SingleBandOrthomosaicOutput()
        {
            // Uses the Orthomosaic product type rather than a separate single-band type.
            Type = ProjectProductTypeEnum.Orthomosaic;
        }
    }
}
