using System.IO;

namespace ArcGIS.Desktop.BusinessAnalyst.Core.Tools
{
  internal static class FileTools
  {
    /// <summary>
    /// The path itself while no file stands there, else the first free "name_N.ext" beside it
    /// (e.g. "Sales.sdcx", then "Sales_1.sdcx", "Sales_2.sdcx" ...).
    /// </summary>
    public static FileInfo MakeUnique(string path)
    {
      var folder = Path.GetDirectoryName(path) ?? string.Empty;
      var name = Path.GetFileNameWithoutExtension(path);
      var extension = Path.GetExtension(path);
      var candidate = path;
      for (int i = 1; File.Exists(candidate); i++)
      {
        candidate = Path.Combine(folder, $"{name}_{i}{extension}");
      }
      return new FileInfo(candidate);
    }
  }
}
