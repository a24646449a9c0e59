/*
 * Serves as a base for tasks that each produce one product type, named by ProductToGenerate, and
 * that are kept out of the project processing history. Running is allowed only when the base
 * checks pass, the project is an IOMDroneProject, and the workspace engine reports no SURE
 * processing for it. Running is required only when that product type is among the project's
 * enabled outputs.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DynamicMosaic
{
    internal abstract class ProductGeneratedFromDynamicMosaicTaskWithOutputDependencies : OMProcessingTaskWithOutputDependencies, IOMDoNotAddToProjectProcessingHistoryTask
    {
        #region Abstract Members

        protected abstract ProjectProductTypeEnum ProductToGenerate { get; }

        #endregion //Abstract Members

        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (!await base.CanRunAsync(project, processorState))
                return false;

            if (project is not IOMDroneProject omProject)
                return false;

            if (Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
                return false;

            return true;
        }
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // A null project or a null list of enabled types both yield false rather than
            // throwing.
            if (project?.EnabledOutputProductTypes == null)
                return Task.FromResult(false);

            if (project?.EnabledOutputProductTypes?.FirstOrDefault(x => x.Type == ProductToGenerate) == null)
                return Task.FromResult(false);
            else
                return Task.FromResult(true);
        }
    }
}
