using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching
{
    /// <summary>
    /// Created to move DEM related methods from <see cref="OrthoMappingProductsParameters"/> to another class
    /// </summary>
    abstract class DenseMatchingProductsBaseParameters : IDenseMatchingProductParameters
    {
        /// <summary>
        /// Fixed values with no setter, so every derived type interpolates with IDW and smooths
        /// with GAUSS5x5 and cannot override either.
        /// </summary>
        public DEMInterpolationMethodEnum InterpolationMethod => DEMInterpolationMethodEnum.IDW;

        public DEMSmoothingMethodEnum SmoothingMethod => DEMSmoothingMethodEnum.GAUSS5x5;
    }
}
