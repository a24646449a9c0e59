using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    /// <summary>
    /// The ClippedSlpkMeshOutput class provides core behavior for clipped slpk mesh outputs produced in Drone2Map.
    /// It extends <see cref="AddableToMapClippedOutput"/> with common GP-tool selection, minimum license level, default output extensions and
    /// a pre-copy step to update the clipped output paths before transferring files to the project folders.
    /// </summary>
    /// <remarks>
    /// - Minimum license level is Advanced.
    /// - Uses <see cref="ClipGpToolEnum.AnalysisClip"/> to perform the clip GP operation.
    /// </remarks>
    internal abstract class ClippedSlpkMeshOutput : AddableToMapClippedOutput, IClippedMeshOutput, ISlpkMeshOutput, ISlpkOutput
    {
        /// <summary>
        /// Gets the minimum Drone2Map license level required to use this output (Advanced).
        /// </summary>
        public override Drone2MapLicenseLevelEnum MinimumLicenseLevel => Drone2MapLicenseLevelEnum.Advanced;
        /// <summary>
        /// Gets the GP tool used to clip this output.
        /// </summary>
        protected override ClipGpToolEnum GpTool => ClipGpToolEnum.AnalysisClip;

        /// <summary>
        /// Initializes a new instance of <see cref="ClippedSlpkMeshOutput"/> and configures output flags,
        /// default extension and data type.
        /// </summary>
        protected ClippedSlpkMeshOutput()
        {
            // The |= keeps flags set by base constructors. These flags hide the clipped result
            // from the summary and the project folder view.
            Flags |= ProjectOutputFlags.NotInSummary | ProjectOutputFlags.NotInProjectFolderView;
            DefaultExtension = ".slpk";
            DataType = ProjectProductDataTypeEnum.ClippedMesh;
        }

        /// <summary>
        /// Executes a pre-copy step that clips the mesh and replaces the configured source path with the clipped result path.
        /// </summary>
        /// <param name="project">The project containing the output being processed.</param>
        /// <returns>A task that completes after the clipping and source-path replacement operation has completed.</returns>
        protected override Task OnBeforeCopyFilesAsync(IDroneProject project)
        {
            // This must finish before files are copied. The copy then uses the clipped result path
            // instead of the unclipped mesh.
            return ExecuteClipReplaceOnSourcePathAsync(project);
        }
    }
}
