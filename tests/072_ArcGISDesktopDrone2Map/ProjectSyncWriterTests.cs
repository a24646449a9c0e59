using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProjectSyncWriterTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-sync-" + Guid.NewGuid().ToString("N"));

        public class SyncProject : DispatchProxy
        {
            internal string Folder;
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_ProjectSyncFilePath" => Path.Combine(Folder, "project.sync"),
                "get_ProjectFolder" => Folder,
                _ => null
            };
        }

        public ProjectSyncWriterTests() => Directory.CreateDirectory(_folder);

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // Job: a spectral index layer removed from the project is kept in the sync file with its map layers,
        // for the next open to take off the maps; one that has no layer on a map leaves nothing to clean up.
        [Fact]
        public void MapCleanupOfAnIndexLayerIsSavedWithItsLayers()
        {
            var project = DispatchProxy.Create<IDroneProject, SyncProject>();
            ((SyncProject)(object)project).Folder = _folder;
            var writer = DroneProjectSyncWriter.Load(project);

            var unmapped = new SpectralIndexOutput(ProjectProductTypeEnum.NDVIIndexLayer, ProjectProductTypeEnum.NDVIIndexLayer, "NDVI");
            Assert.False(writer.AddPendingMapCleanup(unmapped));

            var mapped = new SpectralIndexOutput(ProjectProductTypeEnum.NDVIIndexLayer, ProjectProductTypeEnum.NDVIIndexLayer, "NDVI");
            mapped.LayerInfos.Add(new LayerInfo { MapUri = "CIMPATH=map/map.xml", LayerUri = "CIMPATH=map/ndvi.xml" });
            Assert.True(writer.AddPendingMapCleanup(mapped));
            Assert.True(writer.Save());

            var text = File.ReadAllText(Path.Combine(_folder, "project.sync"));
            Assert.Contains(DroneProjectSyncWriter.PendingMapCleanupJsonName, text);
            Assert.Contains("CIMPATH=map/ndvi.xml", text);
            // A later writer adds to what the file holds.
            var again = DroneProjectSyncWriter.Load(project);
            Assert.True(again.AddPendingMapCleanup(mapped));
            Assert.True(again.Save());
            Assert.Equal(2, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(_folder, "project.sync")))[DroneProjectSyncWriter.PendingMapCleanupJsonName]!.Children().Count());
        }
    }
}
