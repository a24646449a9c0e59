using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Navigation;

namespace ArcGIS.Desktop.Drone2Map.FileSystem
{
    /// <summary>
    /// File and folder helpers shared by the project, its products and its views.
    /// </summary>
    internal class FileUtils
    {
        private static readonly string[] LasExtensions = { ".las", ".laz" };

        public static FileUtils Instance { get; } = new FileUtils();

        /// <summary>Full path with the platform's separators and no trailing separator.</summary>
        public string NormalizePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string full = Path.GetFullPath(path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar));
            string root = Path.GetPathRoot(full);
            return full.Length > (root?.Length ?? 0) ? full.TrimEnd(Path.DirectorySeparatorChar) : full;
        }

        public void EnsureDirectoryExists(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        public void EnsureFilePathParentExists(string filePath)
        {
            EnsureDirectoryExists(Path.GetDirectoryName(filePath));
        }

        /// <summary>The folder path with one separator at its end.</summary>
        public string VerifyEndingBackslash(string folder)
        {
            if (string.IsNullOrEmpty(folder) || folder.EndsWith(Path.DirectorySeparatorChar) || folder.EndsWith(Path.AltDirectorySeparatorChar))
                return folder;
            return folder + Path.DirectorySeparatorChar;
        }

        /// <summary>The file's path relative to the folder, unescaped.</summary>
        public string MakePathRelativeToUrl(Uri folderUri, Uri fileUri)
        {
            return Uri.UnescapeDataString(folderUri.MakeRelativeUri(fileUri).ToString());
        }

        /// <summary>The LAS and LAZ files of the folder.</summary>
        public IEnumerable<string> GetLasAndLazFilesInFolder(string folder)
        {
            return Directory.EnumerateFiles(folder).Where(f => LasExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }

        /// <summary>The LAS and LAZ files of the folder and the files beside them that share their names (index, projection...).</summary>
        public IReadOnlyList<string> GetLasAndLazRelatedFilesInFolder(string folder)
        {
            if (!Directory.Exists(folder))
                return new List<string>();
            var names = new HashSet<string>(GetLasAndLazFilesInFolder(folder).Select(Path.GetFileNameWithoutExtension), StringComparer.OrdinalIgnoreCase);
            return Directory.EnumerateFiles(folder).Where(f => names.Contains(Path.GetFileNameWithoutExtension(f))).ToList();
        }

        /// <summary>Deletes the empty folders under the folder, deepest first; the folder itself stays.</summary>
        public void DeleteEmptyDirectories(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            foreach (string sub in Directory.GetDirectories(folder))
            {
                DeleteEmptyDirectories(sub);
                if (!Directory.EnumerateFileSystemEntries(sub).Any())
                    Directory.Delete(sub);
            }
        }

        /// <summary>
        /// The path of the item that the user picks in the catalog's browse dialog with the filter
        /// (a browse filter id), the title and the initial location; null when none is picked.
        /// </summary>
        public string Browse(string filter, string title, string initialLocation)
        {
            var dialog = new ArcGIS.Desktop.Catalog.OpenItemDialog
            {
                Filter = filter,
                Title = title,
                InitialLocation = initialLocation,
                MultiSelect = false
            };
            return dialog.ShowDialog() == true ? dialog.Items?.FirstOrDefault()?.Path : null;
        }

        /// <summary>Opens a hyperlink's address in the system's browser.</summary>
        public void LinkOnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
