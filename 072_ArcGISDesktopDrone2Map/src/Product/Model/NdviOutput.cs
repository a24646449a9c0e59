/*
 * Describes the NDVI raster product. Its output name is the lower-case "ndvi", its label comes
 * from the product-name resources, and clipping it produces the clipped-NDVI product type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    class NdviOutput : RasterOutput, IClipSource
    {
        #region Clip Source

        public ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedNdvi;

        #endregion

        #region Member Variables

        /// <summary>
        /// ToLower follows the current culture, so the name is the lowercase form of the literal.
        /// </summary>
        public override string OutputName => "Ndvi".ToLower();

        #endregion

        #region Constructors

        public NdviOutput()
        {
            Label = OutputProductNames.Ndvi;
            Type = ProjectProductTypeEnum.Ndvi;
        }

        #endregion

    }
}
