using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal static partial class ImageClassificationUtils
  {
    /// <summary>
    /// A new output name: the prefix (without characters a file name can't hold) and the day's date, with the time of
    /// day too when includeTime, and the extension (given with or without its dot). With fullPath it is a path in the
    /// project's home folder, numbered (_1, _2, ...) while a file or folder of that name is there.
    /// </summary>
    internal static string GetNewFileName(string prefix, string extension, bool includeTime, bool fullPath = false)
    {
      var ext = string.IsNullOrEmpty(extension) ? string.Empty : (extension.StartsWith(".") ? extension : "." + extension);
      var name = RemoveInvalidFileNameChars(prefix) + "_" + DateTime.Now.ToString(includeTime ? "yyyyMMdd_HHmmss" : "yyyyMMdd");
      if (!fullPath)
        return name + ext;

      var folder = Project.Current?.HomeFolderPath ?? string.Empty;
      var path = Path.Combine(folder, name + ext);
      for (int i = 1; File.Exists(path) || Directory.Exists(path); i++)
        path = Path.Combine(folder, name + "_" + i + ext);
      return path;
    }

    /// <summary>GetNewFileName off the calling thread (it looks at the disk).</summary>
    internal static Task<string> GetNewFileNameAsync(string prefix, string extension, bool includeTime, bool fullPath = false) =>
      Task.Run(() => GetNewFileName(prefix, extension, includeTime, fullPath));
  }
}
