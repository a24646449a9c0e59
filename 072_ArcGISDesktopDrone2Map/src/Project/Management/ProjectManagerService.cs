using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.Management
{
    /// <summary>
    /// The work of the project manager on a project's products.
    /// </summary>
    internal class ProjectManagerService
    {
        public static ProjectManagerService Instance { get; } = new ProjectManagerService();

        /// <summary>
        /// Makes a derived output again: runs the engine's task for it, outside a processing
        /// sequence, with the parameters of the project's processing options. Nothing runs when the
        /// engine has no task for the output or the task can't run now.
        /// </summary>
        public async Task RegenerateOutputAsync(IDroneProject project, IProjectOutput output)
        {
            if (project is not IOMDroneProject omProject ||
                Drone2MapModule.Instance.WorkspaceEngineInterface.GetTaskForDerivedOutput(output) is not OMProcessingTask task)
                return;

            var options = omProject.ProcessingOptions ?? new OMProcessingOptions();
            if (await task.CanRunAsync(project, EmptyProcessorState.Instance))
            {
                await task.RunAsync(omProject, task.GetParametersFromOptions(options), null, Guid.NewGuid().ToString(), CancellationToken.None);
            }
        }
    }
}
