using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Local
{
  /// <summary>
  /// The part's video helpers: the WGS84 reference that video coordinates are in, the time texts
  /// that go into export file names, unique export paths, the browses and the playback time box's input check.
  /// </summary>
  internal static partial class VideoUtil
  {
    internal static SpatialReference GetWGS84SpatialReference() => SpatialReferences.WGS84;

    internal static Task<SpatialReference> GetWGS84SpatialReferenceAsync() => QueuedTask.Run(GetWGS84SpatialReference);

    /// <summary>A video position as a file name piece: hours, minutes, seconds, milliseconds.</summary>
    internal static string FormatForExport(this TimeSpan time) => time.ToString(@"hh\-mm\-ss\-fff");

    /// <summary>A metadata time stamp as a file name piece (compact ISO 8601); none gives an empty text.</summary>
    internal static string FormatForExport(this DateTime? time) => time?.ToString("yyyyMMdd'T'HHmmssfff") ?? string.Empty;

    /// <summary>The folder's path for the name and extension, numbered (_1, _2, ...) past files that stand.</summary>
    internal static string GetUniqueFilename(string folder, string name, string extension)
    {
      var path = Path.Combine(folder, name + extension);
      for (int i = 1; File.Exists(path); i++)
        path = Path.Combine(folder, $"{name}_{i}{extension}");
      return path;
    }

    /// <summary>The path, numbered (_1, _2, ...) past folders that stand.</summary>
    internal static string GetUniqueDirectory(this string path)
    {
      var unique = path;
      for (int i = 1; Directory.Exists(unique); i++)
        unique = $"{path}_{i}";
      return unique;
    }

    /// <summary>Moves the folder to the new path and gives that path; a failed move throws.</summary>
    internal static Task<string> RenameFolder(string folder, string newPath) => Task.Run(() =>
    {
      Directory.Move(folder, newPath);
      return newPath;
    });

    /// <summary>The path a slice of a video is saved to: beside the source, its name with the slice's span.</summary>
    internal static string GetFilenameForSlice(string sourcePath, TimeSpan begin, TimeSpan end) =>
      GetUniqueFilename(Path.GetDirectoryName(sourcePath) ?? string.Empty,
        $"{Path.GetFileNameWithoutExtension(sourcePath)}_{begin.FormatForExport()}_{end.FormatForExport()}", Path.GetExtension(sourcePath));

    /// <summary>The time box takes digits and the separators of a time (h:mm:ss.fff) only.</summary>
    internal static void ValidateTimeInput(TextCompositionEventArgs e)
    {
      foreach (var c in e.Text)
        if (!char.IsDigit(c) && c != ':' && c != '.')
          e.Handled = true;
    }

    /// <summary>Browses with the named filter; the chosen items, or null when the browse was cancelled.</summary>
    internal static IEnumerable<Item> ShowContentBrowser(string filter, string title, bool isMultipleSelect, string initialLocation)
    {
      var browser = new BrowseEnvironment(filter) { Title = title, IsMultipleSelect = isMultipleSelect, InitialLocation = initialLocation };
      return BrowseDialog.ShowDialog(browser) == true ? browser.SelectedItems : null;
    }

    /// <summary>Browses with the environment; the file name chosen or typed, or null when cancelled.</summary>
    internal static string BrowseToFileName(BrowseEnvironment environment) =>
      BrowseDialog.ShowDialog(environment) == true ? environment.SelectedText : null;

    /// <summary>An RGB CIM color as a media color, through the part's color converter.</summary>
    internal static System.Windows.Media.Color ConvertCIMColorToMediaColor(this ArcGIS.Core.CIM.CIMColor color) =>
      (System.Windows.Media.Color)new Converters.CIMColorToMediaColorConverter().ConvertBack(color, typeof(System.Windows.Media.Color), null,
        System.Globalization.CultureInfo.InvariantCulture);
  }
}
