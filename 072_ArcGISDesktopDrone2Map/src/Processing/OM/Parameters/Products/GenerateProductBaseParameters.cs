/*
 * Abstract base for product-generation parameters; concrete subclasses must implement both
 * read-write point cloud properties, sparse and dense.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DynamicMosaic;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    internal abstract class GenerateProductBaseParameters : IOrthoMappingProcessingParameters, IGenerateProductParameters
    {
        //Dynamic parameters for cloud processing
        public abstract IDynamicMosaicProductParameters SparsePointCloudParameters { get; set; }
        /// <summary>
        /// Uses the dense-matching parameter type, unlike the sparse cloud's dynamic-mosaic type.
        /// </summary>
        public abstract IDenseMatchingProductParameters DensePointCloudParameters { get; set; }
    }
}
