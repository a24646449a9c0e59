using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DynamicMosaic;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;
using ServiceContracts;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    [Collection("Framework model")]
    public class ImageCollectionProcessorTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-sparse-" + Guid.NewGuid().ToString("N"));

        // The drone engine as far as the stereo model check goes.
        public class Engine : DispatchProxy
        {
            internal bool HasStereoModel;

            protected override object Invoke(MethodInfo targetMethod, object[] args) =>
                targetMethod.Name == nameof(IDrone2MapService.MosaicDatasetHasStereoModel) ? HasStereoModel : null;
        }

        private readonly Engine _engine;

        public ImageCollectionProcessorTests()
        {
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);

            var droneService = DispatchProxy.Create<IDrone2MapService, Engine>();
            _engine = (Engine)(object)droneService;
            ServiceManager.Register(droneService);
        }

        public void Dispose()
        {
            ServiceManager.Register<IDrone2MapService>(null);
            Drone2MapModule.Instance.ClearTempFiles();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // Orthorectifying by the sparse point cloud reaches the build stereo model task where the
        // adjusted mosaic dataset has no stereo model, and the point cloud task where it has one.
        // Here each stops at its tool run: the core's Geoprocessing helpers (MakeValueArray,
        // ExecuteToolAsync) find the geoprocessing module through the application class
        // ArcGIS.Desktop.Framework.FrameworkApplication, a WPF Application, which can't load
        // without PresentationFramework; so ApplyDSMAsync ends with that FileNotFoundException
        // from inside the task. (The project's log and QueuedTask need no WPF.)
        [Fact]
        public async Task SparsePointCloudPathReachesTheStereoModelTaskThenThePointCloudTask()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p") };
            var mosaicDataset = workspace.CreateOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(new { path = Path.Combine(project.ProjectFolder, "data.gdb", "Images") }), mosaicDataset);
            ((List<IProjectOutput>)typeof(DroneProject).GetProperty("_projectOutputs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project)).Add(mosaicDataset);
            var processor = new ImageCollectionProcessor();

            var e = await Assert.ThrowsAsync<FileNotFoundException>(() => processor.ApplyDSMAsync(project, OrthorectificationMethodEnum.SparsePointCloud, CancellationToken.None));
            Assert.StartsWith("PresentationFramework,", e.FileName);
            Assert.Contains(typeof(BuildStereoModelTask).FullName + ".ExecuteAsync", e.StackTrace);

            _engine.HasStereoModel = true;
            e = await Assert.ThrowsAsync<FileNotFoundException>(() => processor.ApplyDSMAsync(project, OrthorectificationMethodEnum.SparsePointCloud, CancellationToken.None));
            Assert.Contains(typeof(GeneratePointCloudFromDynamicMosaicTask).FullName + ".ExecuteAsync", e.StackTrace);
        }
    }
}
