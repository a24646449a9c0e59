using ArcGIS.Desktop.Drone2Map.Product.Service;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The image collection's processing state: how its images are orthorectified and whether they
    /// are color balanced and have seamlines (as the user asks for them or as the mosaic dataset has them).
    /// </summary>
    internal class ImageCollectionProcessingParameters
    {
        public OrthorectificationMethodEnum OrthorectificationMethod { get; set; }

        public bool ColorBalance { get; set; }

        public bool Seamlines { get; set; }
    }
}
