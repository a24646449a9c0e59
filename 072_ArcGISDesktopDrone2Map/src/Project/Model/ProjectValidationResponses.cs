using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Image.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.Model
{
    /// <summary>
    /// Whether the engine can open a project file, and why not.
    /// </summary>
    internal class ProjectValidationBeforeOpenResponse
    {
        public ProjectValidationBeforeOpenResponse(bool isSupported, string message = null)
        {
            IsSupported = isSupported;
            Message = message;
        }

        public bool IsSupported { get; }

        public string Message { get; }
    }

    /// <summary>
    /// The images that the engine can process and the ones it can't.
    /// </summary>
    internal class ImageValidationResponse
    {
        public List<ProjectImageInfo> SupportedImages { get; } = new List<ProjectImageInfo>();

        public List<ProjectImageInfo> UnsupportedImages { get; } = new List<ProjectImageInfo>();

        public bool AllSupported => UnsupportedImages.Count == 0;
    }
}
