/*
 * Checks that the task factory returns the image collection processing task for its id. The task
 * has finalization step order 1 and a failure that is not fatal. Its parameters, built from
 * default processing options, carry both pyramid and statistics settings and seamline settings.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ImageCollectionTaskTests
    {
        [Fact]
        public void The_image_collection_task_is_found_by_its_id_runs_first_in_finalization_with_its_step_parameters()
        {
            var task = Assert.IsType<ProcessImageCollectionTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.ProcessImageCollection));

            Assert.Equal(1, task.FinalizationStepOrder);
            Assert.False(task.FatalOnFail);
            var parms = Assert.IsType<ImageCollectionParameters>(task.GetParametersFromOptions(new OMProcessingOptions()));
            Assert.NotNull(parms.BuildPyramidsAndCalculateStatisticsParameters);
            Assert.NotNull(parms.BuildSeamlinesParameters);
        }
    }
}
