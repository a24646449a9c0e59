using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that can be run on its own, outside a processing sequence.
    /// </summary>
    internal interface ICanRunStatelessProcessingTask : IOMProcessingTask
    {
        Task<bool> CanRunAsync(IDroneProject project);
    }
}
