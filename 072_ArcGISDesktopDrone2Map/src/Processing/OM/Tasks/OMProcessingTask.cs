using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Base of the ortho mapping processing tasks: a run prepares (OnBeforeRunAsync), executes
    /// (ExecuteAsync, on the queued thread where RunAsQueuedTask says so), times the execution and,
    /// when the response is neither an error, cancelled nor skipped, finishes
    /// (OnTaskRunSuccessfully).
    /// </summary>
    internal abstract class OMProcessingTask : IOMProcessingTask
    {
        public abstract OMProcessingTaskId TaskId { get; }

        public abstract OMProductStepEnum ProductStep { get; }

        /// <summary>
        /// The processing step follows the step interface that the task implements.
        /// </summary>
        public virtual OMProcessingStepEnum ProcessingStep => OMTaskUtils.Instance.GetProcessingStepFromTask(this);

        public abstract string StartingMessage { get; }

        public abstract string FailedMessage { get; }

        public abstract string CompletedMessage { get; }

        public virtual bool FatalOnFail => false;

        public DateTime Timestamp { get; } = DateTime.Now;

        /// <summary>
        /// When true, ExecuteAsync runs on the queued thread.
        /// </summary>
        protected virtual bool RunAsQueuedTask => false;

        public abstract IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options);

        public virtual Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
        {
            return Task.FromResult(true);
        }

        public virtual Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            return Task.FromResult(project != null);
        }

        /// <summary>
        /// Runs the task outside a processing sequence (no earlier responses, a new processing id).
        /// </summary>
        public Task<OMProcessingTaskResponse> RunAsync(IOMDroneProject project, IOrthoMappingProcessingParameters parms, CancellationToken token)
        {
            return RunAsync(project, parms, EmptyProcessorState.Instance, Guid.NewGuid().ToString(), token);
        }

        public async Task<OMProcessingTaskResponse> RunAsync(IOMDroneProject project,
            IOrthoMappingProcessingParameters parms,
            IProcessorState processorState,
            string processingId,
            CancellationToken token)
        {
            processorState ??= EmptyProcessorState.Instance;
            await OnBeforeRunAsync(project, parms, processingId, token);

            var stopwatch = Stopwatch.StartNew();
            OMProcessingTaskResponse response = RunAsQueuedTask
                ? await QueuedTask.Run(() => ExecuteAsync(parms, project, processorState, processingId, token))
                : await ExecuteAsync(parms, project, processorState, processingId, token);
            stopwatch.Stop();

            response ??= new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);
            response.ProcessingTime = stopwatch.Elapsed;
            if (token.IsCancellationRequested)
            {
                response.IsCancelled = true;
            }

            if (!response.IsError && !response.IsCancelled && !response.IsSkipped)
            {
                foreach (var entry in response.Metadata)
                    _metadata[entry.Key] = entry.Value;
                await OnTaskRunSuccessfully(project, parms, response, token);
            }

            return response;
        }

        private readonly Dictionary<string, object> _metadata = new Dictionary<string, object>();

        /// <summary>
        /// The metadata that the task's successful runs gave with their responses, by key; the
        /// default where none gave it.
        /// </summary>
        protected T GetMetadata<T>(string key) => _metadata.TryGetValue(key, out var value) && value is T typed ? typed : default;

        protected virtual Task OnBeforeRunAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tasks that need the processor state override this form; the others override the form
        /// without it.
        /// </summary>
        protected virtual Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            return ExecuteAsync(project, procParams, processingId, token);
        }

        protected virtual Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
        {
            return Task.FromResult(new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId));
        }

        protected virtual Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The first project output of each type; a type without one is listed as missing.
        /// </summary>
        protected OMProcessingTaskWithDependencyMap GenerateDependencyMap(IDroneProject project, IReadOnlyList<ProjectProductTypeEnum> types)
        {
            var map = new OMProcessingTaskWithDependencyMap();
            foreach (ProjectProductTypeEnum type in types)
            {
                IProjectOutput output = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == type);
                if (output == null)
                {
                    map.AddMissingDependency(type);
                }
                else
                {
                    map.AddDependency(output);
                }
            }

            return map;
        }
    }
}
