using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.FileSystem
{
    /// <summary>
    /// Moves a project's images to the paths their repaths found.
    /// </summary>
    internal class ImageRepathService
    {
        public static ImageRepathService Instance { get; } = new ImageRepathService();

        /// <summary>
        /// Gives each project image whose path (case ignored) a fixed repath names its new path, and
        /// saves the project when one moved.
        /// </summary>
        public Task ApplyRepathCollectionToProject(IDroneProject project, IEnumerable<RepathCollection> collections)
        {
            if (project?.ProjectImages == null || collections == null)
                return Task.CompletedTask;
            var newPaths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in collections.Where(x => x != null).SelectMany(x => x.Images).Where(x => x.PathFixed && !string.IsNullOrWhiteSpace(x.OriginalPath) && !string.IsNullOrWhiteSpace(x.RepathPath)))
                newPaths[file.OriginalPath] = file.RepathPath;
            bool changed = false;
            foreach (var image in project.ProjectImages)
            {
                if (image?.Path != null && newPaths.TryGetValue(image.Path, out var newPath))
                {
                    image.Path = newPath;
                    changed = true;
                }
            }
            if (changed)
                project.SaveProjectFile();
            return Task.CompletedTask;
        }
    }
}
