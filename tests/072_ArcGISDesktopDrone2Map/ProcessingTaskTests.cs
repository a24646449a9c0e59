/*
 * Runs a minimal ortho mapping task subclass through the base class's RunAsync. RunAsync calls
 * ExecuteAsync and reports the executed step and task id on the response. It skips
 * OnTaskRunSuccessfully when the response holds an error or the token is already cancelled. The
 * stub's Fail flag makes ExecuteAsync add an error, and its Finished flag records whether the
 * success callback ran.
 */
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProcessingTaskTests
    {
        /// <summary>
        /// ProcessingStep is not overridden here; the response's ExecutedStep of Products2d comes
        /// from the base class for a task of this interface.
        /// </summary>
        private sealed class ProductTask : OMProcessingTask, IOM2DProductProcessingTask
        {
            public bool Fail;
            public bool Finished;
            public int Product2DStepOrder => 1;
            public override OMProcessingTaskId TaskId => OMProcessingTaskId.DsmFromSurfaceReconFolder;
            public override OMProductStepEnum ProductStep => OMProductStepEnum.Dsm;
            public override string StartingMessage => "starting";
            public override string FailedMessage => "failed";
            public override string CompletedMessage => "completed";
            /// <summary>
            /// RunAsync is called with null parameters and a null project, so the stub never
            /// touches either.
            /// </summary>
            public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options) => null;

            protected override Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
            {
                // The response is built from the base class's ProcessingStep together with the
                // stub's ProductStep and TaskId.
                var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);
                if (Fail)
                    response.AddError(FailedMessage);
                return Task.FromResult(response);
            }

            protected override Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, CancellationToken token)
            {
                Finished = true;
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task A_task_runs_in_the_step_of_its_interface_and_finishes_after_a_successful_run()
        {
            var task = new ProductTask();

            var response = await task.RunAsync(null, null, CancellationToken.None);

            Assert.True(task.Finished);
            Assert.False(response.IsError);
            Assert.Equal(OMProcessingStepEnum.Products2d, response.ExecutedStep);
            Assert.Equal(OMProcessingTaskId.DsmFromSurfaceReconFolder, response.ExecutedTaskId);
        }

        [Fact]
        public async Task A_failed_or_cancelled_run_does_not_finish()
        {
            var failing = new ProductTask { Fail = true };
            var failed = await failing.RunAsync(null, null, CancellationToken.None);
            Assert.True(failed.IsError);
            Assert.False(failing.Finished);

            var cancelledTask = new ProductTask();
            // new CancellationToken(true) is already cancelled before the run starts, so the
            // response reports cancellation and the success callback never runs.
            var cancelled = await cancelledTask.RunAsync(null, null, new CancellationToken(true));
            Assert.True(cancelled.IsCancelled);
            Assert.False(cancelledTask.Finished);
        }
    }
}
