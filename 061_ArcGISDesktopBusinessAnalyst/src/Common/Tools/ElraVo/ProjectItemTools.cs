using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using Item = ArcGIS.Desktop.Core.Item;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo
{
  /// <summary>
  /// Browses for a file of one kind and adds it to the project, as the module's Add Variable List
  /// does.
  /// </summary>
  internal static class ProjectItemTools
  {
    /// <summary>
    /// The path added, or null when the dialog was dismissed or nothing was chosen.
    /// </summary>
    public static async Task<string> BrowseAndAddToProjectAsync(string filterId, string title)
    {
      string path = Browse(filterId, title);
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }

      await ThreadTools.RunInCIMThreadAsync(() =>
      {
        Item newItem = ItemFactory.Instance.Create(path);
        Project.Current.AddItem(newItem as IProjectItem);
      });
      return path;
    }

    /// <summary>
    /// The path of the item chosen in the browse dialog, or null when it was dismissed.
    /// </summary>
    public static string Browse(string filterId, string title)
    {
      var be = new BrowseEnvironment(filterId) { Title = title };
      var result = BrowseDialog.ShowDialog(be);
      if (result != true)
      {
        return null;
      }

      return be.SelectedItems.FirstOrDefault()?.Path;
    }
  }
}
