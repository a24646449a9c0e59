using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Services;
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

        // The engine's drone services as far as the stereo model goes: each call is kept (its name
        // and arguments); the mosaic dataset has no stereo model.
        public class Engine : DispatchProxy
        {
            internal List<(string Name, object[] Args)> Calls;

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                lock (Calls)
                    Calls.Add((targetMethod.Name, args));
                return targetMethod.ReturnType == typeof(bool) ? false : null;
            }
        }

        private static readonly FieldInfo ProcessingServiceField = typeof(Drone2MapProcessingService).GetField("_nativeService", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly List<(string Name, object[] Args)> _calls = new();

        public ImageCollectionProcessorTests()
        {
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);

            var droneService = DispatchProxy.Create<IDrone2MapService, Engine>();
            ((Engine)(object)droneService).Calls = _calls;
            ServiceManager.Register(droneService);
            var processingService = DispatchProxy.Create<IDrone2MapProcessingService, Engine>();
            ((Engine)(object)processingService).Calls = _calls;
            ServiceManager.Register(processingService);
            ProcessingServiceField.SetValue(Drone2MapProcessingService.Instance, null);
        }

        public void Dispose()
        {
            ServiceManager.Register<IDrone2MapService>(null);
            ServiceManager.Register<IDrone2MapProcessingService>(null);
            ProcessingServiceField.SetValue(Drone2MapProcessingService.Instance, null);
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // Orthorectifying by the sparse point cloud builds the stereo model of an adjusted mosaic
        // dataset that has none; the cloud is then generated only from a mosaic dataset that has
        // one, so where the engine made none the path stops there, without a cloud.
        [Fact]
        public async Task SparsePointCloudPathBuildsTheStereoModelAndMakesTheCloudOnlyFromOne()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p") };
            var mosaicDataset = workspace.CreateOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
            var mdPath = Path.Combine(project.ProjectFolder, "data.gdb", "Images");
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(new { path = mdPath }), mosaicDataset);
            ((List<IProjectOutput>)typeof(DroneProject).GetProperty("_projectOutputs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project)).Add(mosaicDataset);

            var applied = await new ImageCollectionProcessor().ApplyDSMAsync(project, OrthorectificationMethodEnum.SparsePointCloud, CancellationToken.None);

            Assert.False(applied);
            Assert.Equal(new[] { nameof(IDrone2MapService.MosaicDatasetHasStereoModel), nameof(IDrone2MapProcessingService.BuildStereoModel), nameof(IDrone2MapService.MosaicDatasetHasStereoModel) },
                _calls.Select(x => x.Name));
            Assert.Equal(new object[] { mdPath, 5d, 70d, 0.5, 8d, 2d, 8d }, _calls[1].Args);
            Assert.Equal(mdPath, _calls[2].Args[0]);
            Assert.DoesNotContain(project.ProjectOutputs, x => x.Type == ProjectProductTypeEnum.SparsePointCloud);
        }
    }
}
