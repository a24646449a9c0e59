using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  /// <summary>
  /// Helpers of the extract locations dialogs: browsing for the files they read and write, and
  /// stopping a long read or write that the user cancels.
  /// </summary>
  internal static class Utils
  {
    /// <summary>Throws OperationCanceledException once the user has cancelled its progressor.</summary>
    internal class ThrowIfCancelled
    {
      private readonly CancelableProgressorSource _cps;

      internal ThrowIfCancelled(CancelableProgressorSource cps)
      {
        _cps = cps;
      }

      internal void throwIfCanceled()
      {
        _cps?.CancellationTokenSource.Token.ThrowIfCancellationRequested();
      }
    }

    private static string Filter(string filterName, string extension)
    {
      return string.IsNullOrEmpty(extension) ? filterName + "|*.*" : filterName + " (*" + extension + ")|*" + extension;
    }

    /// <summary>
    /// Lets the user pick files (or, with returnSelectedFiles false, a folder's files) of the
    /// extension; an empty list when the dialog is dismissed.
    /// </summary>
    internal static List<string> browseForFilesFolders(string title, string filterName, string initialFolder, bool multiselect, string extension, bool returnSelectedFiles)
    {
      var dialog = new Microsoft.Win32.OpenFileDialog
      {
        Title = title,
        Filter = Filter(filterName, extension),
        InitialDirectory = initialFolder ?? string.Empty,
        Multiselect = multiselect,
      };
      if (dialog.ShowDialog() != true)
        return new List<string>();
      if (returnSelectedFiles)
        return dialog.FileNames.ToList();
      string folder = System.IO.Path.GetDirectoryName(dialog.FileName);
      return System.IO.Directory.GetFiles(folder, string.IsNullOrEmpty(extension) ? "*" : "*" + extension).ToList();
    }

    /// <summary>The path the user chose to save a file of the extension to, or null when dismissed.</summary>
    internal static string browseToSaveFile(string title, string filterName, string defaultName, string extension, string initialFolder = null)
    {
      var dialog = new Microsoft.Win32.SaveFileDialog
      {
        Title = title,
        Filter = Filter(filterName, extension),
        FileName = defaultName ?? string.Empty,
        DefaultExt = extension,
        AddExtension = true,
        InitialDirectory = initialFolder ?? string.Empty,
      };
      return dialog.ShowDialog() == true ? dialog.FileName : null;
    }
  }
}
