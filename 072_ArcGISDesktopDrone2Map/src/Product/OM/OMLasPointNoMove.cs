/*
 * Point cloud outputs that stay where processing wrote them. CopyToAsync sets OutputPath to
 * SourceProductPath and records each source aux file, then succeeds only if that path is an
 * existing directory. On failure it logs an error when a project is given.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMLasPointNoMove : OMLasOutput
    {
        protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            OutputPath = SourceProductPath;
            foreach (var auxFile in SourceAuxFiles)
                _auxFiles.Add(auxFile);

            var toReturn = System.IO.Directory.Exists(OutputPath);
            if (!toReturn && droneProject != null)
                droneProject.Log($@"static point cloud does not exist at directory: {OutputPath}", ProjectWorkflowCategory.Product,
                    Logging.ProjectLogLevel.Basic, Logging.MessageType.Error);
            return Task.FromResult(toReturn);
        }
    }
}
