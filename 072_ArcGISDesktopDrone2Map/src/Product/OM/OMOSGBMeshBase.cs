/*
 * Gives SURE mesh outputs a backup directory under an OM project's surface reconstruction results,
 * built from the subclass's ResultFolderName and MeshFolder. Other projects, or a blank results
 * directory, yield an empty string.
 */
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMOSGBMeshBase : SureMeshOutput, ICustomBackupDirectoryOutput
    {
        public string GetBackupDirectory(Project.IDroneProject project)
        {
            if (project is not Project.OM.IOMDroneProject omProject || string.IsNullOrWhiteSpace(omProject.SurfaceReconResultsDirectory))
                return string.Empty;
            return Path.Combine(omProject.SurfaceReconResultsDirectory, ResultFolderName, "backup", MeshFolder);
        }
    }
}
