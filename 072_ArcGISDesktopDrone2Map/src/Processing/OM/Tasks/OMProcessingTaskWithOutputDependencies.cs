/*
 * Supports ortho-mapping tasks that need certain project outputs before they can run.
 * OMProcessingTaskWithDependencyMap collects outputs keyed by product type, plus a list of types
 * found missing. Lookups by type or by output path return null for types that were not added.
 * OMProcessingTaskWithOutputDependencies declares the required types and allows CanRunAsync only
 * when the base check passes and the project holds an output of each required type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class OMProcessingTaskWithDependencyMap
    {
        internal IReadOnlyList<ProjectProductTypeEnum> MissingDependencies => _missingDeps;

        internal void AddDependency(IProjectOutput output)
        {
            // Null outputs are ignored, and the first output of a type wins; later outputs of the
            // same type are dropped.
            if (output == null || _depMap.ContainsKey(output.Type))
            {
                return;
            }

            _depMap.Add(output.Type, output);
        }

        internal void AddMissingDependency(ProjectProductTypeEnum type)
        {
            // Each missing type is kept once, in the order it was first reported.
            if (!_missingDeps.Contains(type))
            {
                _missingDeps.Add(type);
            }
        }

        internal IProjectOutput GetOutput(ProjectProductTypeEnum type)
        {
            if (_depMap.TryGetValue(type, out var val))
            {
                return val;
            }

            return null;
        }

        internal string GetOutputPathForProduct(ProjectProductTypeEnum type)
        {
            // Null when no output of that type was added, or when that output's path is null.
            return GetOutput(type)?.OutputPath;
        }

        private readonly Dictionary<ProjectProductTypeEnum, IProjectOutput> _depMap = new Dictionary<ProjectProductTypeEnum, IProjectOutput>();
        private readonly List<ProjectProductTypeEnum> _missingDeps = new List<ProjectProductTypeEnum>();
    }

    internal abstract class OMProcessingTaskWithOutputDependencies : OMProcessingTask
    {
        protected abstract IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning { get; }

        protected OMProcessingTaskWithDependencyMap GenerateDependencyMap(IDroneProject project)
        {
            // Delegates to the overload with this task's RequiredTypesForRunning.
            return GenerateDependencyMap(project, RequiredTypesForRunning);
        }

        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            // The base check runs first; if it fails, outputs are never examined.
            var canRun = await base.CanRunAsync(project, processorState);
            if (!canRun)
            {
                return false;
            }

            // Requires at least one output in the project for every required type.
            canRun = RequiredTypesForRunning.All(t => project.ProjectOutputs.Any(x => x.Type == t));

            if (!canRun)
            {
                // Lists the missing types only for the debug log; the result still comes from the
                // check above.
                var missingProducts = new List<ProjectProductTypeEnum>();
                foreach (var require in RequiredTypesForRunning)
                {
                    if (project.ProjectOutputs.FirstOrDefault(x => x.Type == require) == null)
                    {
                        missingProducts.Add(require);
                    }
                }

                Drone2MapLogger.Debug(
                    $"Cannot run task {TaskId}. Missing required types: {string.Join(",", missingProducts)}",
                    "OMProcessingTasks", "CanRunAsync");
            }

            // An empty RequiredTypesForRunning makes All true, so then only the base check
            // decides.
            return canRun;
        }
    }
}
