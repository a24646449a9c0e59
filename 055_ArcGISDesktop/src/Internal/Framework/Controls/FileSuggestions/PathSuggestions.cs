using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions
{
  /// <summary>
  /// The paths offered while a path is typed: the entries of the folder typed so far whose names
  /// start with the part typed after the last separator, folders first, each by name.
  /// </summary>
  public static class PathSuggestions
  {
    /// <summary>At most this many paths are offered.</summary>
    public const int MaxCount = 100;

    public static IList<string> Get(string text, FilterResults filter)
    {
      var result = new List<string>();
      if (string.IsNullOrWhiteSpace(text))
        return result;
      int sep = text.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
      if (sep < 0)
        return result;
      string folder = text.Substring(0, sep + 1);
      string typed = text.Substring(sep + 1);
      try
      {
        if (!Directory.Exists(folder))
          return result;
        var dir = new DirectoryInfo(folder);
        IEnumerable<FileSystemInfo> entries = dir.EnumerateDirectories()
          .Where(d => (d.Attributes & FileAttributes.Hidden) == 0)
          .OrderBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase);
        if (filter != FilterResults.FilterForFolders)
          entries = entries.Concat(dir.EnumerateFiles()
            .Where(f => (f.Attributes & FileAttributes.Hidden) == 0)
            .OrderBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase));
        foreach (FileSystemInfo entry in entries)
        {
          if (!entry.Name.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
            continue;
          result.Add(Path.Combine(folder, entry.Name));
          if (result.Count == MaxCount)
            break;
        }
      }
      catch (IOException) { }
      catch (UnauthorizedAccessException) { }
      return result;
    }
  }
}
