using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A mosaic dataset that the engine keeps the project's images in.
    /// </summary>
    internal abstract class MosaicDatasetOutput : ProjectOutput
    {
        protected MosaicDatasetOutput()
        {
            DataType = ProjectProductDataTypeEnum.MosaicDataset;
            PrependProjectNameToOutput = false;
        }

        /// <summary>
        /// The tools that prepare the mosaic dataset for processing; none unless the dataset needs
        /// some.
        /// </summary>
        internal virtual Task<IReadOnlyList<GPToolInfo>> GetProcessingGpToolInfosAsync(IDroneProject project, double? blendWidth = null)
        {
            return Task.FromResult<IReadOnlyList<GPToolInfo>>(new List<GPToolInfo>());
        }
    }
}
