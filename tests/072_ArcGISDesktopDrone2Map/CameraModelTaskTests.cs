/*
 * Checks that the task registry returns an EstimateCameraModelTask for the estimate camera model
 * id, and checks what that task reports: step order 6, estimating without refining, fatal failure,
 * clearing the refine state, removing the solution table, and parameters read from default
 * processing options.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class CameraModelTaskTests
    {
        [Fact]
        public void The_estimate_camera_model_task_is_found_by_its_id_estimates_without_refining_and_removes_the_adjustment_tables()
        {
            var task = Assert.IsType<EstimateCameraModelTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.EstimateCameraModel));

            Assert.Equal(6, task.AdjustImagesStepOrder);
            Assert.True(task.IsEstimate(null));
            Assert.False(task.IsRefine(null));
            Assert.True(task.FatalOnFail);
            Assert.Contains(OMProcessingTaskId.RefineCameraModel, task.ClearStates);
            Assert.Contains(ProjectProductTypeEnum.SolutionTable, task.RemoveOutputs);
            var parms = Assert.IsType<ComputeCameraModelParameters>(task.GetParametersFromOptions(new OMProcessingOptions()));
            // Default processing options give a maximum residual of 5.
            Assert.Equal(5d, parms.MaximumResidual);
        }
    }
}
