using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Image
{
    /// <summary>
    /// Writes a project's images (or some of them) to a file.
    /// </summary>
    internal interface IDroneProjectImageExporter
    {
        IImageExportResponse Export(IDroneProject project, string outputFile, IEnumerable<ProjectImageInfo> onlyThese = null);
    }

    /// <summary>
    /// Whether an export of images succeeded, with the message of its failure.
    /// </summary>
    public interface IImageExportResponse
    {
        bool Success { get; }

        string Message { get; }
    }
}
