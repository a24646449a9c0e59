using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core.IO
{
  /// <summary>Folder paths: roots, the user's well-known folders, paths relative to a project.</summary>
  internal static class Folder
  {
    private static readonly (Environment.SpecialFolder Folder, string Name)[] _wellKnownFolders =
    {
      (Environment.SpecialFolder.Desktop, "Desktop"),
      (Environment.SpecialFolder.MyDocuments, "Documents"),
      (Environment.SpecialFolder.MyMusic, "Music"),
      (Environment.SpecialFolder.MyPictures, "Pictures"),
      (Environment.SpecialFolder.MyVideos, "Videos"),
      (Environment.SpecialFolder.UserProfile, "Home"),
    };

    /// <summary>A drive's root (C:\) or a share's (\\server\share).</summary>
    public static bool IsRootFolder(string path)
    {
      if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
        return false;
      string root = Path.GetPathRoot(path);
      return !string.IsNullOrEmpty(root) && string.Equals(Trim(root), Trim(path), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>One of the user's well-known folders (desktop, documents, ...); name is its name.</summary>
    public static bool IsWellKnownFolder(string path, out string name)
    {
      name = null;
      if (string.IsNullOrEmpty(path))
        return false;
      foreach (var (folder, folderName) in _wellKnownFolders)
      {
        string known = Environment.GetFolderPath(folder);
        if (!string.IsNullOrEmpty(known) && string.Equals(Trim(known), Trim(path), StringComparison.OrdinalIgnoreCase))
        {
          name = folderName;
          return true;
        }
      }
      return false;
    }

    /// <summary>The path relative to the folder of the project file (or to the folder given).</summary>
    public static string GetRelativePath(string projectPath, string path)
    {
      string baseFolder = Path.HasExtension(projectPath) ? Path.GetDirectoryName(projectPath) : projectPath;
      return Path.GetRelativePath(baseFolder, path);
    }

    /// <summary>
    /// Makes a new folder in the folder selected in the catalog (the first free of "New Folder",
    /// "Untitled Folder 2", ...), shows it there and starts its rename.
    /// </summary>
    public static async Task AddNewSubFolderAsync()
    {
      ItemBaseVM parent = CoreModule.Current.GetSelectedItem(true, true);
      string parentPath = parent?.GraphItem?.CacheItem?.Path;
      if (string.IsNullOrEmpty(parentPath) || !Directory.Exists(parentPath))
        return;
      string path = Path.Combine(parentPath, Resources.NewFolder);
      for (int i = 2; Directory.Exists(path) || File.Exists(path); i++)
        path = Path.Combine(parentPath, string.Format(Resources.NewFolderCount, i));
      await Task.Run(() => Directory.CreateDirectory(path));
      await parent.RefreshAsync();
      var folder = parent.Children.OfType<ItemBaseVM>().FirstOrDefault(c => string.Equals(Trim(c.Path ?? string.Empty), Trim(path), StringComparison.OrdinalIgnoreCase));
      if (folder != null)
        folder.InEditMode = true;
    }

    private static string Trim(string path) => path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
  }
}
