using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.SAModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using IProjectWindow = ArcGIS.Desktop.Core.IProjectWindow;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The module's catalog commands: the item the catalog's menus act on, and the delete and paste of the
  /// suitability containers (.sam, .sac files) and the models they hold.
  /// </summary>
  internal class Commands
  {
    /// <summary>
    /// The one item selected in the active catalog window (null when more are); with none selected, the view's
    /// current item.
    /// </summary>
    internal static Item GetContextItem()
    {
      IProjectWindow window = Project.GetActiveCatalogWindow();
      if (window == null)
        return null;

      int cnt = window.SelectionCount;
      if (cnt > 1)
        return null;
      if (cnt == 1)
        return window.SelectedItems.FirstOrDefault();
      return (window as IProjectView)?.CurrentItem;
    }

    /// <summary>
    /// Deletes each item that may be deleted (a container file, or a model from its container) off the UI
    /// thread, then refreshes the folders that held them.
    /// </summary>
    internal async Task OnDeleteSAModelComponent(List<SAModelsProjectItem> items)
    {
      if (items == null || items.Count == 0)
        return;

      var folders = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
      await QueuedTask.Run(() =>
      {
        foreach (var item in items)
        {
          var management = (IItemManagement)item;
          if (!management.CanDelete())
            continue;
          management.Delete();
          string folder = FolderOf(item);
          if (!string.IsNullOrEmpty(folder))
            folders.Add(folder);
        }
      });
      await RefreshAsync(folders);
    }

    /// <summary>
    /// Copies (or, after a cut, moves) the container files among the items into the folder; the models inside a
    /// container are not files of their own and travel with it. A file of the same name in the folder is kept
    /// and the pasted one gets a numbered name.
    /// </summary>
    internal async Task OnPasteSAModelContainer(List<SAModelsProjectItem> items, string folderPath, bool cut)
    {
      if (items == null || string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
        return;

      var folders = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase) { folderPath };
      await QueuedTask.Run(() =>
      {
        foreach (var item in items)
        {
          if (item.TypeID != CatalogSAM.ContainerId && item.TypeID != CatalogSAM.ComparisonContainerId)
            continue;
          string source = item.Path;
          if (string.IsNullOrEmpty(source) || !File.Exists(source))
            continue;
          string target = UniquePath(folderPath, Path.GetFileName(source));
          if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(Path.Combine(folderPath, Path.GetFileName(source))), System.StringComparison.OrdinalIgnoreCase) && cut)
            continue;
          if (cut)
          {
            File.Move(source, target);
            folders.Add(Path.GetDirectoryName(source));
          }
          else
            File.Copy(source, target);
        }
      });
      await RefreshAsync(folders);
    }

    /// <summary>The folder that holds a container file, or the container's folder for a model in it.</summary>
    private static string FolderOf(SAModelsProjectItem item)
    {
      string path = item.Path;
      if (string.IsNullOrEmpty(path))
        return null;
      string folder = Path.GetDirectoryName(path);
      if (item.TypeID == CatalogSAM.ModelTypeId || item.TypeID == CatalogSAM.ComparisonTypeId)
        folder = Path.GetDirectoryName(folder);
      return folder;
    }

    /// <summary>The path of the name in the folder, numbered ("name (2).sam") when a file of that name stands there.</summary>
    internal static string UniquePath(string folderPath, string fileName)
    {
      string target = Path.Combine(folderPath, fileName);
      string stem = Path.GetFileNameWithoutExtension(fileName);
      string extension = Path.GetExtension(fileName);
      for (int i = 2; File.Exists(target); i++)
        target = Path.Combine(folderPath, $"{stem} ({i}){extension}");
      return target;
    }

    private static async Task RefreshAsync(IEnumerable<string> folders)
    {
      if (Project.Current == null)
        return;
      foreach (string folder in folders)
        await Project.Current.RefreshProjectItemsAsync(folder);
    }
  }
}
