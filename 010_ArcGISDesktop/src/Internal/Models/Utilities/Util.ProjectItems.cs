using System.IO;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>
    /// The item under a new name beside the file-based item: newName, the appended text and (when
    /// count is positive) the count, with the item's extension; false when that path is taken.
    /// </summary>
    public static bool TryNewProjectItemPathForFileBasedItems(ItemInfoValue projectItem, string newName, int count, string appendString, out ItemInfoValue iiv)
    {
      iiv = projectItem;
      string folder = Path.GetDirectoryName(projectItem.catalogPath) ?? string.Empty;
      string name = newName + appendString + (count > 0 ? " " + count : string.Empty);
      string path = Path.Combine(folder, name + Path.GetExtension(projectItem.catalogPath));
      if (File.Exists(path) || Directory.Exists(path))
        return false;
      iiv.catalogPath = path;
      iiv.name = name;
      return true;
    }

    /// <summary>The first free new name beside the file-based item, counting up from none (see TryNewProjectItemPathForFileBasedItems).</summary>
    public static Task<ItemInfoValue?> TryNewProjectItemPathForFileBasedItemsAddCount(ItemInfoValue projectItem, string newName, string appendString) =>
      Task.Run<ItemInfoValue?>(() =>
      {
        for (int count = 0; ; count++)
        {
          if (TryNewProjectItemPathForFileBasedItems(projectItem, newName, count, appendString, out var iiv))
            return iiv;
        }
      });
  }
}
