/*
 * Builds ground control export archives in the temp folder and hands each one to the singleton
 * importer. The first archive holds a control point collection and an image link collection,
 * serialized with Json.NET as the control.json and image_links.json entries. The second holds only
 * an unrelated entry. Each test checks the result's Success flag, then the imported points and
 * links on success, or the message on failure. A finally block deletes each archive whether or not
 * the assertions pass.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Drone2Map
{
    public class GcpImportTests
    {
        // The job of importing ground control from another project's export: the archive's control
        // points and their image links are read back as the other project saved them.
        [Fact]
        public void GcpsAndImageLinksOfAnExportAreReadBack()
        {
            var control = new ControlPointCollection();
            var gcp = new GroundControlPoint(34.05, -117.19, 412.5) { Name = "GCP 1" };
            control.Add(gcp);
            var links = new ImageLinkCollection();
            // The link's ControlId is the point's Id, so the read-back link must still point at
            // the read-back point after the round trip.
            links.Add(new ImageLink { Id = "l1", ControlId = gcp.Id, ImagePath = @"C:\other\DJI_0001.JPG", X = 10, Y = 20 });
            // A random file name keeps this archive apart from any other archive in the shared
            // temp folder.
            var zipPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            try
            {
                // The archive is disposed before ImportGcps opens it, because a zip archive's
                // central directory is only written on disposal.
                using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("control.json").Open()))
                        writer.Write(JsonConvert.SerializeObject(control));
                    using (var writer = new StreamWriter(zip.CreateEntry("image_links.json").Open()))
                        writer.Write(JsonConvert.SerializeObject(links));
                }

                var import = GcpImporterExporter.Instance.ImportGcps(zipPath);

                Assert.True(import.Success);
                var read = Assert.IsType<GroundControlPoint>(Assert.Single(import.ImportedData.GroundControlPoints.Points));
                // The tuple compares the id, name and elevation (412.5) exactly as they were
                // serialized.
                Assert.Equal((gcp.Id, "GCP 1", 412.5), (read.Id, read.Name, read.Elevation));
                var link = Assert.Single(import.ImportedData.ImageLinks.ImagePoints);
                Assert.Equal((gcp.Id, 10d, 20d), (link.ControlId, link.X, link.Y));
            }
            finally
            {
                File.Delete(zipPath);
            }
        }

        // An archive without the project's control is no export: the import fails with a message.
        [Fact]
        public void AnArchiveWithoutControlIsNoExport()
        {
            var zipPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            try
            {
                // The only entry is images.json, so the archive has no control.json.
                using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                    zip.CreateEntry("images.json");

                var import = GcpImporterExporter.Instance.ImportGcps(zipPath);

                // The failure comes back through the result rather than as an exception.
                Assert.False(import.Success);
                Assert.False(string.IsNullOrEmpty(import.Message));
            }
            finally
            {
                File.Delete(zipPath);
            }
        }
    }
}
