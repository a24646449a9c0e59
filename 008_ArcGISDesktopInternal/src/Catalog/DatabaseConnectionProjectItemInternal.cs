using System;
using System.IO;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Extends ProjectItem to refresh item info for Connection Project Item objects
  /// </summary>
  public class DatabaseConnectionProjectItemInternal : ArcGIS.Desktop.Internal.Core.ProjectItem
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="iiv"></param>
    public DatabaseConnectionProjectItemInternal(ItemInfoValue iiv) : base(UpdateItemInfo(iiv))
    {
    }

    /// <summary>
    /// changes to ItemInfo
    /// </summary>
    /// <param name="iiv"></param>
    /// <returns></returns>
    private static ItemInfoValue UpdateItemInfo(ItemInfoValue iiv)
    {
      // The item is rewritten in place before the base constructor sees it, so the base class
      // always receives a container typed as an enterprise geodatabase.
      iiv.isContainer = true.ToString();
      iiv.typeID = "database_egdb";
      iiv.type = "GDB";
      // Name and title both come from the file name; for a path like C:\conn\prod.sde the result
      // is "prod".
      iiv.name = ParseConnectionName(iiv.catalogPath);
      iiv.title = iiv.name;
      return iiv;
    }

    /// <summary>
    /// parse the connection file name from the catalog path
    /// </summary>
    /// <param name="catalogPath">path to connection file</param>
    /// <returns>the name portion of the connection file.</returns>
    private static string ParseConnectionName(string catalogPath)
    {     
      // Stays empty when the path is blank, the file does not exist, there is no backslash, or the
      // file name has no dot after its first character.
      string item = String.Empty;
      if (!String.IsNullOrWhiteSpace(catalogPath) && File.Exists(catalogPath))
      {
        int index = -1;
        string copy = catalogPath;
        string name = copy;
        // Only backslashes count as separators, so a path written with forward slashes keeps its
        // full text and yields an empty name.
        index = copy.LastIndexOf(@"\");
        if (index > 0)
        {
          name = copy.Remove(0, index + 1);
          // The last dot is used, so "a.b.sde" gives "a.b"; a leading dot, as in ".sde", gives
          // index 0 and leaves the name empty.
          index = name.LastIndexOf(".");
          if (index > 0)
          {
            item = name.Remove(index);
          }
        }
      }
      return item;
    }

  }
}
