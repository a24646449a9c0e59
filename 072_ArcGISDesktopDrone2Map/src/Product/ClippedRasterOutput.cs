using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A raster clipped to the project's clip area: before the copy its source is clipped with the
    /// raster clip tool, and the clipped raster comes into the project.
    /// </summary>
    internal abstract class ClippedRasterOutput : RasterOutput, IClippedRasterOutput
    {
        protected ClippedRasterOutput()
        {
            DataType = ProjectProductDataTypeEnum.ClippedRaster;
            Flags |= ProjectOutputFlags.ClippedOutput | ProjectOutputFlags.DoNotClip;
        }

        protected override ClipGpToolEnum GpTool => ClipGpToolEnum.ManagementClip;

        protected override Task OnBeforeCopyFilesAsync(IDroneProject project) => ExecuteClipReplaceOnSourcePathAsync(project);
    }
}
