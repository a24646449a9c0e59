/*
 * Checks the sparse point cloud route of orthorectification against a framework model that is
 * rebuilt for each test. The constructor resets the framework application model, fills an empty
 * configuration document through the module's configuration manager and registers it. Dispose
 * clears the module's temp files and removes the test folder. The test fetches both tasks from the
 * task factory and checks the stereo model limits that default options give. It then shows the
 * stereo model task cannot run until a mosaic dataset output is in the project's outputs, and that
 * both tasks can run after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using Newtonsoft.Json;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so tests that reset the shared static
    /// framework model never overlap.
    /// </summary>
    [Collection("Framework model")]
    public class ImageCollectionProcessorTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format gives each test instance its own folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-sparse-" + Guid.NewGuid().ToString("N"));

        public ImageCollectionProcessorTests()
        {
            // The UI culture is fixed so culture-dependent resource lookups behave the same on
            // every machine.
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            // The manager is non-public, so it is created through reflection (true permits a
            // non-public constructor). OnUpdateDatabase fills the document before the registry
            // receives it, and this order is needed.
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);
        }

        public void Dispose()
        {
            Drone2MapModule.Instance.ClearTempFiles();
            // This test never creates the folder. A missing folder throws
            // DirectoryNotFoundException, which derives from IOException and is swallowed.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // Orthorectifying by the sparse point cloud asks the task factory for the build stereo model
        // task and the sparse point cloud task, takes each one's parameters from the processing
        // options and runs it where it can run: on a project with an adjusted mosaic dataset. (The
        // tool runs themselves go through the core's Geoprocessing helpers, which find the module
        // through the WPF application class and so do not run here.)
        [Fact]
        public async Task SparsePointCloudPathHasBothOfItsTasks()
        {
            // The project folder is only named, not created: CanRunAsync is checked against the
            // project's outputs here.
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p") };
            var options = new OMProcessingOptions();
            var stereoModel = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.BuildStereoModel);
            var pointCloud = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.SparsePointCloudFromDynamicMosaic);

            var limits = Assert.IsType<BuildStereoModelParameters>(stereoModel.GetParametersFromOptions(options));
            // These are the defaults of a new OMProcessingOptions, compared as nullable doubles in
            // the order listed.
            Assert.Equal(new double?[] { 5, 70, 0.5, 8, 2, 8 }, new double?[] { limits.MinimumAngle, limits.MaximumAngle,
                limits.MinimumAreaOverlap, limits.MaximumADiffOp, limits.MaximumDiffGsd, limits.MaximumOmegaPhiDifference });
            Assert.NotNull(pointCloud.GetParametersFromOptions(options));
            // With no mosaic dataset among the project's outputs, the stereo model task reports
            // that it cannot run.
            Assert.False(await ((ICanRunStatelessProcessingTask)stereoModel).CanRunAsync(project));

            var mosaicDataset = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
            // The path is set through the output's JSON mapping of "path". The output list is
            // reached by reflection on DroneProject's non-public _projectOutputs property.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(new { path = Path.Combine(project.ProjectFolder, "data.gdb", "Images") }), mosaicDataset);
            ((List<IProjectOutput>)typeof(DroneProject).GetProperty("_projectOutputs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project)).Add(mosaicDataset);
            Assert.True(await ((ICanRunStatelessProcessingTask)stereoModel).CanRunAsync(project));
            // The point cloud task's readiness is only checked after the mosaic dataset is added.
            Assert.True(await ((ICanRunStatelessProcessingTask)pointCloud).CanRunAsync(project));
        }
    }
}
