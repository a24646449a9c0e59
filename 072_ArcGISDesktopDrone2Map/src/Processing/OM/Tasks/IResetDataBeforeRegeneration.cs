/*
 * Gives a single asynchronous reset of project data, run before that data is regenerated.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal interface IResetDataBeforeRegeneration
    {
        public Task ResetDataForRegenerationAsync(IDroneProject project);
    }
}
