/*
 * Checks the detect control task that the task factory returns for its id. It hands back the
 * options' own detect control parameters and reports adjust images step order 8. It must run only
 * while the project has a ground control point with no image links: false with no points, true
 * once one is added, false again after the point gets three links.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class DetectControlTaskTests
    {
        [Fact]
        public async Task The_detect_control_task_takes_its_parameters_from_the_options_and_runs_while_the_control_is_unlinked()
        {
            var task = Assert.IsType<DectectControlTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.DetectControl));
            var options = new OMProcessingOptions().Clone();
            Assert.NotNull(options.DetectControlParameters);
            // Same, not Equal: the object returned is the very one the options hold.
            Assert.Same(options.DetectControlParameters, task.GetParametersFromOptions(options));
            Assert.Equal(8, task.AdjustImagesStepOrder);

            var project = new OMDroneProject { Name = "p" };
            Assert.False(await task.MustRunAsync(project, null));
            var gcp = new GroundControlPoint(34.05, -117.19, 412.5) { Name = "GCP 1" };
            project.ControlPointCollection.Add(gcp);
            Assert.True(await task.MustRunAsync(project, null));
            gcp.UpdateImageLinkCount(3);
            Assert.False(await task.MustRunAsync(project, null));
        }
    }
}
