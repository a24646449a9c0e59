using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Workspace;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// Reads the control of another project's export (a zip holding the project's control.json and
    /// image_links.json at its root) and adds it to a project.
    /// </summary>
    internal class GcpImporterExporter
    {
        private static readonly Lazy<GcpImporterExporter> _instance = new Lazy<GcpImporterExporter>(() => new GcpImporterExporter());

        internal static GcpImporterExporter Instance => _instance.Value;

        private GcpImporterExporter()
        {
        }

        /// <summary>
        /// The control points and image links of the export; Success is false (with the message)
        /// where the archive or its control can't be read.
        /// </summary>
        internal GcpImportResponse ImportGcps(string exportPath)
        {
            var response = new GcpImportResponse();
            try
            {
                using (var zip = ZipFile.OpenRead(exportPath))
                {
                    var controlEntry = zip.GetEntry(Path.GetFileName(ProductAndFolderUtils.GetDataPathFromProjectRoot(string.Empty, ProjectDataType.Control)));
                    if (controlEntry == null)
                    {
                        response.Message = Properties.Messages.InvalidD2MExportFile;
                        return response;
                    }
                    response.ImportedData.GroundControlPoints = Read<ControlPointCollection>(controlEntry) ?? new ControlPointCollection();
                    var linksEntry = zip.GetEntry(Path.GetFileName(ProductAndFolderUtils.GetDataPathFromProjectRoot(string.Empty, ProjectDataType.ImageLinks)));
                    if (linksEntry != null)
                        response.ImportedData.ImageLinks = Read<ImageLinkCollection>(linksEntry) ?? new ImageLinkCollection();
                }
                response.Success = true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(GcpImporterExporter), nameof(ImportGcps));
                response.Message = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// The image of the project that has the file name of the link's image; null when it has none.
        /// </summary>
        internal static ProjectImageInfo FindProjectImage(ImageLink link, IDroneProject project)
        {
            var name = Path.GetFileName(link?.ImagePath ?? string.Empty);
            if (project == null || string.IsNullOrEmpty(name))
                return null;
            return project.ProjectImages?.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static T Read<T>(ZipArchiveEntry entry)
        {
            using (var reader = new StreamReader(entry.Open()))
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), WorkspaceInterface.DefaultJsonSerializerSettings);
        }

        /// <summary>
        /// Adds the imported control points to the project, and their image links on the project's
        /// images of the same file names; gives the number of points added.
        /// </summary>
        internal async Task<int> ImportIntoProjectAsync(GcpImportResponse import, IDroneProject project)
        {
            var points = import?.ImportedData?.GroundControlPoints?.Points?.ToList();
            if (project == null || points == null || points.Count == 0)
                return 0;
            var before = project.ControlPointCollection?.Count ?? 0;
            await project.SyncControlPointDataAsync(points);
            bool linked = false;
            foreach (var link in import.ImportedData.ImageLinks?.ImagePoints ?? Enumerable.Empty<ImageLink>())
            {
                var image = FindProjectImage(link, project);
                if (image == null)
                    continue;
                link.ImagePath = image.Path;
                project.ImageLinksCollection.Add(link);
                linked = true;
            }
            if (linked)
                project.SaveImageLinks(ImageLinksType.Linked);
            return (project.ControlPointCollection?.Count ?? 0) - before;
        }
    }
}
