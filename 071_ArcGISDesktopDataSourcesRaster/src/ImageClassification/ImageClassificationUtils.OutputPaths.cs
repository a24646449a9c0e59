using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal static partial class ImageClassificationUtils
  {
    /// <summary>True when the path is a file geodatabase or lies in one (a part of it ends in ".gdb").</summary>
    internal static bool IsGDBPath(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
        return false;
      return path.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, '\\' }, StringSplitOptions.RemoveEmptyEntries)
        .Any(part => part.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The input as a full path: a rooted path made whole, a relative one taken from the project's home folder
    /// when something of that name is there; anything else (a layer name, a URL) as it is.
    /// </summary>
    internal static string ConvertToFullyQualifiedPath(string path)
    {
      if (string.IsNullOrWhiteSpace(path) || Uri.TryCreate(path, UriKind.Absolute, out var uri) && !uri.IsFile)
        return path;
      if (Path.IsPathRooted(path))
        return Path.GetFullPath(path);

      var home = Project.Current?.HomeFolderPath;
      if (string.IsNullOrEmpty(home))
        return path;
      var candidate = Path.GetFullPath(Path.Combine(home, path));
      return File.Exists(candidate) || Directory.Exists(candidate) || IsGDBPath(candidate) && Directory.Exists(Path.GetDirectoryName(candidate)) ? candidate : path;
    }
  }
}
