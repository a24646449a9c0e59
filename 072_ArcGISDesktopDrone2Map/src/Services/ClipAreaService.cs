using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    /// <summary>
    /// Makes the clipped counterparts of the project's products: the clipped output of a clip
    /// source clips the source's product to the project's clip area as it is added.
    /// </summary>
    internal class ClipAreaService
    {
        private static readonly Lazy<ClipAreaService> _instance = new Lazy<ClipAreaService>(() => new ClipAreaService());

        internal static ClipAreaService Instance => _instance.Value;

        /// <summary>
        /// A new clipped output of the kind the source clips to; null when there is no source or
        /// the source's type has no clipped counterpart.
        /// </summary>
        internal ProjectOutput GetCorrespondingClippedProduct(IDroneProject project, IClipSource source)
        {
            if (project == null || source == null)
            {
                return null;
            }

            return Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(source.DerivedClippedProductType) is IClippedOutput clipped
                ? clipped as ProjectOutput
                : null;
        }

        /// <summary>
        /// Adds the source's clipped counterpart to the project, made from the source's product;
        /// false when the source has none or the add fails.
        /// </summary>
        internal async Task<bool> ClipProductAsync(IDroneProject project, IClipSource source)
        {
            var clippedProduct = GetCorrespondingClippedProduct(project, source);
            if (clippedProduct == null)
            {
                return false;
            }

            clippedProduct.SourceProductPath = source.OutputPath;
            return await project.AddOutputAsync(clippedProduct);
        }
    }
}
