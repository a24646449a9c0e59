using System;
using System.IO;
using System.IO.Compression;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>Opens the images that the tools' help names: plain files, or entries of a toolbox (.atbx, a zip archive).</summary>
  internal static class ImageSourceConverter
  {
    const string toolbox_ext = ".atbx\\";

    /// <summary>The image's content: "C:\t.atbx\images\a.png" is the entry images/a.png of the toolbox C:\t.atbx.</summary>
    internal static Stream OpenStream(string path)
    {
      int at = path.IndexOf(toolbox_ext, StringComparison.OrdinalIgnoreCase);
      if (at < 0)
        return File.OpenRead(path);
      var archive_path = path.Substring(0, at + toolbox_ext.Length - 1);
      var entry_name = path.Substring(at + toolbox_ext.Length).Replace('\\', '/');
      using (var archive = ZipFile.OpenRead(archive_path))
      {
        var entry = archive.GetEntry(entry_name) ?? throw new FileNotFoundException(path);
        var content = new MemoryStream();
        using (var stream = entry.Open())
          stream.CopyTo(content);
        content.Position = 0;
        return content;
      }
    }
  }
}
