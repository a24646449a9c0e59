/*
 * Holds the contour aux-file logic shared by ContourOutput and ClippedContoursOutput. The target
 * folder comes from OutputProductUtils, and each aux file is renamed after the project and output
 * while keeping its directory and extension.
 */
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Shared helpers for contour outputs (both clipped and project contours) to avoid duplicated logic.
    /// </summary>
    internal class ContoursOutputBase
    {
        public Task<string> GetProjectAuxOutputTargetPathAsync(IDroneProject droneProject, IProjectOutput output)
        {
            return Task.FromResult(OutputProductUtils.Instance.GetContoursShpOutputFolder(output, droneProject));
        }

        public string OnBeforeCopyAuxFile(IDroneProject project, IProjectOutput output, string sourceAuxPath)
        {
            // An empty string means no target name could be built.
            if (project == null || output == null || string.IsNullOrWhiteSpace(sourceAuxPath))
            {
                return string.Empty;
            }

            string dir = Path.GetDirectoryName(sourceAuxPath) ?? string.Empty;
            string ext = Path.GetExtension(sourceAuxPath);
            // format: <ProjectName>_<OutputName>.<ext>
            return Path.Combine(dir, project.Name + "_" + output.OutputName + ext);
        }
    }
}
