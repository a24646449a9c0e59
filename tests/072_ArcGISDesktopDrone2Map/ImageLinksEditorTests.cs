/*
 * Drives the image links editor view model for one ground control point. The project's folders sit
 * under a per-test temp folder, and the framework model is rebuilt as in the other framework-model
 * tests. The project holds one saved link and two estimated links, of which only one belongs to
 * the point. Taking the estimate moves it into the saved links, writes the links file and raises
 * the point's link count. Removing the link of the selected entry drops it from the collection and
 * lowers the count again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.ControlPoints;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    [Collection("Framework model")]
    public class ImageLinksEditorTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-links-" + Guid.NewGuid().ToString("N"));

        public ImageLinksEditorTests()
        {
            // The folder is created up front; Dispose removes it recursively and ignores
            // IOException.
            Directory.CreateDirectory(_folder);
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // The editor lists the control point's images; an estimate taken as a link is added and saved
        // with the project's links, and the selected image's link is removed from them.
        [Fact]
        public async Task EstimateIsTakenAsImageLinkAndSelectedLinkIsRemoved()
        {
            var project = new OMDroneProject { Name = "p", ProjectFolder = Path.Combine(_folder, "p") };
            project.InitializeProjectFolders();
            var gcp = new GroundControlPoint(34.05, -117.19, 412.5) { Name = "GCP 1" };
            var linked = new ImageLink { Id = "l1", ControlId = gcp.Id, ImagePath = "DJI_0001.JPG", X = 10, Y = 20 };
            project.ImageLinksCollection.Add(linked);
            project.EstimateImageLinksCollection.Add(new ImageLink { Id = "e1", ControlId = gcp.Id, ImagePath = "DJI_0002.JPG", X = 30, Y = 40, Scale = 2 });
            // This estimate belongs to another control id, so the editor must leave it out of the
            // point's entries.
            project.EstimateImageLinksCollection.Add(new ImageLink { Id = "e2", ControlId = "other", ImagePath = "DJI_0003.JPG" });

            var editor = new ImageLinksEditorViewModel(project, gcp);
            // The saved link's image comes first, then the estimate's image; each image gets one
            // entry.
            Assert.Equal(new[] { "DJI_0001.JPG", "DJI_0002.JPG" }, editor.ImageLinkEntries.Select(x => x.ImagePath));
            var estimated = editor.ImageLinkEntries[1];
            // An estimate entry carries no image link until it is taken.
            Assert.False(estimated.HasImageLink);

            await editor.LinkUsingEstimateAsync(estimated);
            Assert.True(estimated.HasImageLink);
            // The taken link keeps the estimate's X of 30, Y of 40 and Scale of 2.
            Assert.Equal((30d, 40d, 2d), (estimated.ImageLink.X, estimated.ImageLink.Y, estimated.ImageLink.Scale));
            Assert.Equal(2, project.ImageLinksCollection.Count);
            // A collection that is not dirty and a links file that names the new image show that
            // taking the link also saved it.
            Assert.False(project.ImageLinksCollection.IsCollectionDirty);
            Assert.Contains("DJI_0002.JPG", File.ReadAllText(project.ImageLinksJsonPath));
            // The count of 2 is the saved link l1 plus the taken estimate.
            Assert.Equal(2, gcp.ImageLinks);

            // RemoveImageLinkAsync acts on SelectedImageLinkEntry, so the selection must be set
            // before the call.
            editor.SelectedImageLinkEntry = editor.ImageLinkEntries[0];
            await editor.RemoveImageLinkAsync();
            Assert.False(editor.ImageLinkEntries[0].HasImageLink);
            // The remaining link is the very instance held by the estimate's entry, not a copy.
            Assert.Same(estimated.ImageLink, Assert.Single(project.ImageLinksCollection.ImagePoints));
            Assert.Equal(1, gcp.ImageLinks);
        }
    }
}
