using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  public static class ItemUtil
  {
    #region drag and drop support

    /// <summary>
    /// Determines whether a given Item should be added during drag and drop operations
    /// </summary>
    public static bool AllowDragDropAddToProject(Item item)
    {
      if (item == null)
        return false;
      // do not add EXCEL spread sheets to a project.
      if (item.TypeID == "database_excel")
        return false;

      return true;
    }

    #endregion drag and drop support

  }
}
