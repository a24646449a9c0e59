using System.IO;
using ArcGIS.Desktop.Core;
using FalcoClientObjectModelsPrototype.IO;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// Finds the files that a project keeps beside itself (a link chart's GraphML layout).
    /// </summary>
    internal static class FileManager
    {
        /// <summary>
        /// The full path of the archived file: a rooted path as it is, a relative one under the
        /// current project's home folder; empty when there is no path, or a relative one without
        /// an open project (the callers then use the path as given). The archive keeps every
        /// type of file the same way.
        /// </summary>
        internal static string MapPathToIndependentArchive(string path, IndependentArchiveType archiveType)
        {
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;
            if (Path.IsPathRooted(path))
                return Path.GetFullPath(path);
            var homeFolder = Project.Current?.HomeFolderPath;
            return string.IsNullOrWhiteSpace(homeFolder) ? string.Empty : Path.GetFullPath(Path.Combine(homeFolder, path));
        }
    }
}
