using System;
using System.IO;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Opens the dataset that a catalog item of a geodatabase stands for (on the engine's thread).
  /// </summary>
  public static partial class DataFactory
  {
    /// <summary>
    /// The feature dataset, feature class, relationship class or table of the item, opened from
    /// the geodatabase (file, mobile or connection file) that its path lies in; null for an item
    /// of another kind or outside a geodatabase.
    /// </summary>
    public static Dataset GetDataset(Item item)
    {
      if (item == null || string.IsNullOrEmpty(item.Path))
        return null;

      string typeID = item.TypeID;
      string workspacePath = GetWorkspacePath(item.Path);
      if (workspacePath == null || string.Equals(workspacePath, item.Path, StringComparison.OrdinalIgnoreCase))
        return null;

      string name = Path.GetFileName(item.Path.TrimEnd('\\', '/'));
      var geodatabase = OpenGeodatabase(workspacePath);
      if (ItemInfoHelper.IsFeatureDataset(typeID))
        return geodatabase.OpenDataset<FeatureDataset>(name);
      if (ItemInfoHelper.IsFeatureClass(typeID))
        return geodatabase.OpenDataset<FeatureClass>(name);
      if (ItemInfoHelper.IsRelationshipClass(typeID))
        return geodatabase.OpenDataset<RelationshipClass>(name);
      if (ItemInfoHelper.IsTable(typeID))
        return geodatabase.OpenDataset<Table>(name);
      return null;
    }

    /// <summary>The part of a path up to its geodatabase (.gdb, .geodatabase or .sde); null where there is none.</summary>
    private static string GetWorkspacePath(string path)
    {
      foreach (string extension in new[] { ".gdb", ".geodatabase", ".sde" })
      {
        int index = path.IndexOf(extension, StringComparison.OrdinalIgnoreCase);
        int end = index + extension.Length;
        if (index > 0 && (end == path.Length || path[end] == '\\' || path[end] == '/'))
          return path.Substring(0, end);
      }
      return null;
    }

    private static Geodatabase OpenGeodatabase(string workspacePath)
    {
      var uri = new Uri(workspacePath);
      if (workspacePath.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase))
        return new Geodatabase(new FileGeodatabaseConnectionPath(uri));
      if (workspacePath.EndsWith(".geodatabase", StringComparison.OrdinalIgnoreCase))
        return new Geodatabase(new MobileGeodatabaseConnectionPath(uri));
      return new Geodatabase(new DatabaseConnectionFile(uri));
    }
  }
}
