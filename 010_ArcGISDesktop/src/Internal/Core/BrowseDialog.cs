using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Shows a browse for items and writes the choice into its environment. The browse uses the
  /// system's open, save and folder dialogs: a folder for a browse for a location, a file (with the
  /// environment's extension) otherwise.
  /// </summary>
  public static class BrowseDialog
  {
    /// <summary>The view model of the catalog browse that is open; null while none is.</summary>
    internal static BrowseDialogVM Current => BrowseDialogVM.Current;

    /// <summary>Shows the browse; true when the user chose, false or null when the browse was cancelled.</summary>
    public static bool? ShowDialog(BrowseEnvironment environment)
    {
      string initial = environment.InitialLocation ?? environment.Filter?.InitialPath;
      if (!string.IsNullOrEmpty(initial) && File.Exists(initial))
        initial = Path.GetDirectoryName(initial);
      Window owner = Application.Current?.MainWindow;
      string[] chosen;
      if (environment.SaveLocation && !environment.IsSaveMode || (environment.SaveLocation && string.IsNullOrEmpty(environment.FileExtension)))
      {
        var dialog = new OpenFolderDialog { Title = environment.Title ?? string.Empty, Multiselect = environment.IsMultipleSelect };
        if (!string.IsNullOrEmpty(initial) && Directory.Exists(initial))
          dialog.InitialDirectory = initial;
        if (dialog.ShowDialog(owner) != true)
          return false;
        chosen = dialog.FolderNames;
      }
      else if (environment.IsSaveMode)
      {
        var dialog = new SaveFileDialog
        {
          Title = environment.Title ?? string.Empty,
          DefaultExt = environment.FileExtension ?? string.Empty,
          AddExtension = !string.IsNullOrEmpty(environment.FileExtension),
          Filter = FileFilter(environment),
          CreatePrompt = false,
          OverwritePrompt = environment.OverwritePrompt
        };
        if (!string.IsNullOrEmpty(initial) && Directory.Exists(initial))
          dialog.InitialDirectory = initial;
        if (dialog.ShowDialog(owner) != true)
          return false;
        chosen = new[] { dialog.FileName };
      }
      else
      {
        var dialog = new OpenFileDialog { Title = environment.Title ?? string.Empty, Multiselect = environment.IsMultipleSelect, Filter = FileFilter(environment) };
        if (!string.IsNullOrEmpty(initial) && Directory.Exists(initial))
          dialog.InitialDirectory = initial;
        if (dialog.ShowDialog(owner) != true)
          return false;
        chosen = dialog.FileNames;
      }
      SetChoice(environment, chosen);
      return true;
    }

    /// <summary>Writes the chosen paths into the environment: the items, the typed name, the location it was chosen in.</summary>
    internal static void SetChoice(BrowseEnvironment environment, string[] paths)
    {
      environment.SelectedItems = paths.Select(Item.CreateFromPath).Where(i => i != null).ToList();
      string first = paths.FirstOrDefault() ?? string.Empty;
      environment.SelectedText = environment.IsSaveMode ? Path.GetFileName(first) : first;
      environment.CurrentRootPath = Directory.Exists(first) && environment.SaveLocation ? first : Path.GetDirectoryName(first);
      environment.SelectedParent = Item.CreateFromPath(environment.CurrentRootPath);
    }

    private static string FileFilter(BrowseEnvironment environment)
    {
      string extension = environment.FileExtension ?? environment.Filter?.FileExtension;
      if (string.IsNullOrEmpty(extension))
        return string.Empty;
      string pattern = "*" + (extension.StartsWith(".") ? extension : "." + extension);
      return $"{(string.IsNullOrEmpty(environment.Filter?.Name) ? pattern : environment.Filter.Name)} ({pattern})|{pattern}";
    }
  }
}
