using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using Newtonsoft.Json;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    [Collection("Framework model")]
    public class DenseMatchingTaskTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-dense-" + Guid.NewGuid().ToString("N"));

        public DenseMatchingTaskTests()
        {
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private OMDroneProject NewProject()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p"), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate), IsCreating = true };
            project.InitializeProjectFolders();
            return project;
        }

        // Enables the product as a project file does (adding it in the application tells its events,
        // which need WPF).
        private static void Enable(OMDroneProject project, ProjectProductTypeEnum type)
        {
            var info = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(type).AsInfo();
            JsonConvert.PopulateObject("{\"oTypes\":" + JsonConvert.SerializeObject(new[] { info }) + "}", project);
        }

        // The 3D mesh task runs when a 3D mesh format is enabled (not for a DSM mesh format), with the
        // options' mesh parameters; the DSM mesh task runs for the DSM mesh formats.
        [Fact]
        public async Task The_mesh_tasks_run_for_their_enabled_mesh_formats()
        {
            var mesh3D = Assert.IsType<Generate3DIntegratedMeshTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.Generate3DIntegratedMesh));
            var meshDsm = Assert.IsType<GenerateDsmIntegratedMeshTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateDSMIntegratedMesh));
            var options = new OMProcessingOptions { GenerateIntegratedMeshParameters = new() };
            Assert.Same(options.GenerateIntegratedMeshParameters, mesh3D.GetParametersFromOptions(options));

            var project = NewProject();
            Assert.False(await mesh3D.MustRunAsync(project, null));
            Enable(project, ProjectProductTypeEnum.OBJMeshDSM);
            Assert.False(await mesh3D.MustRunAsync(project, null));
            Assert.True(await meshDsm.MustRunAsync(project, null));
            Enable(project, ProjectProductTypeEnum.SlpkMesh3D);
            Assert.True(await mesh3D.MustRunAsync(project, null));
        }

        // The LAS point cloud tasks take their options from the project's processing options; the raw
        // cloud is made when the project has none, the 3D and DSM processing clouds when their
        // products are wanted, from the raw cloud that a run writes in the surface reconstruction.
        [Fact]
        public async Task The_las_point_cloud_tasks_run_for_the_products_that_need_them()
        {
            var raw = Assert.IsType<GenerateRawLasPointCloudTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateRawPointCloud));
            var cloud3D = Assert.IsType<Generate3DProcessingLasPointCloudTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.Generate3DProcessingLasPointCloud));
            var cloudDsm = Assert.IsType<GenerateDSMProcessingLasPointCloudTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateDSMProcessingLasPointCloud));
            var options = JsonConvert.DeserializeObject<OMProcessingOptions>(JsonConvert.SerializeObject(new OMProcessingOptions()));
            Assert.Same(options.GenerateRawPointCloudParameters, raw.GetParametersFromOptions(options));
            Assert.Same(options.Generate3DPointCloudParameters, cloud3D.GetParametersFromOptions(options));
            Assert.Same(options.GenerateDSMPointCloudParameters, cloudDsm.GetParametersFromOptions(options));
            Assert.Equal(cloud3D.RequiredTasksForRunning, new[] { OMProcessingTaskId.GenerateRawPointCloud });

            var project = NewProject();
            Assert.True(await raw.MustRunAsync(project, null));
            Assert.False(await cloud3D.MustRunAsync(project, null));
            Assert.False(await cloudDsm.MustRunAsync(project, null));
            Enable(project, ProjectProductTypeEnum.SlpkMesh3D);
            Assert.True(await cloud3D.MustRunAsync(project, null));
            Assert.False(await cloudDsm.MustRunAsync(project, null));
        }

        // Without a project area output the DTM is masked by the surface reconstruction's area
        // shapefile, and it is interpolated with the options' dense DTM settings.
        [Fact]
        public void The_dense_dtm_task_is_masked_by_the_surface_reconstruction_area()
        {
            var task = Assert.IsType<GenerateDtmFromDenseMatchingInterpolatedPointCloudTask>(OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.DtmFromDenseMatchingInterpolatedPointCloud));
            var options = new OMProcessingOptions();
            Assert.Same(options.GenerateDtmParameters, task.GetParametersFromOptions(options));

            var project = NewProject();
            Assert.True(string.IsNullOrEmpty(task.GetMaskFeatureClass(project)));
            var inputs = Path.Combine(project.SurfaceReconProjectDirectory, "Inputs");
            Directory.CreateDirectory(inputs);
            File.WriteAllText(Path.Combine(inputs, "AreaShape.shp"), "");
            Assert.Equal(Path.Combine(inputs, "AreaShape.shp"), task.GetMaskFeatureClass(project));
        }
    }
}
