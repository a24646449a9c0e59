using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public class FolderHelper
  {
    /// <summary>
    /// Helper function to determine if the given item is a folder
    /// </summary>
    /// <param name="projectItem"></param>
    /// <param name="allowOnlineFolder">Whether online user content counts as a folder</param>
    /// <returns>A boolean value to indicate whether the item is a folder or not</returns>
    public static bool IsFolder(Item projectItem, bool allowOnlineFolder = false)
    {
      var isFolder = false;

      // Null or invalid items are never folders.
      if (projectItem != null && !projectItem.IsInvalid)
      {
        if (projectItem.TypeID == "folder_general" || projectItem.TypeID == "folder_wellknown" || projectItem.TypeID == "folder_wellknownchild" ||
               (allowOnlineFolder && projectItem.TypeID == "esri_browsePlaces_Online_UserContent"))
          isFolder = true;
        //Network folders have no well defined typeID
        else if (projectItem is IDesktopItem item && !item.IsVirtualShellObject)
          isFolder = true;
      }
      return isFolder;
    }
  }
}
