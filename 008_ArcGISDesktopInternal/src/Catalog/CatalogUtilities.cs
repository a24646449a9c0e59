using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ArcGIS.Desktop.Internal.Catalog.ServerConnections;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The catalog's checks of names and paths and the version lists of the OGC connection dialog
  /// (the database and server connection managers name it Utilities).
  /// </summary>
  internal static class CatalogUtilities
  {
    private static readonly char[] _invalidFileNameChars =
      "<>:\"/\\|?*".ToCharArray().Concat(Enumerable.Range(0, 32).Select(i => (char)i)).ToArray();

    /// <summary>A file name with none of the characters that file names can't hold.</summary>
    public static bool IsPathValid(string fileName)
    {
      return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(_invalidFileNameChars) < 0;
    }

    /// <summary>A dataset that stands on disk as a folder (a file geodatabase, a grid, a TIN).</summary>
    public static bool IsFolderBasedDataset(ItemInfoValue iiv)
    {
      return !string.IsNullOrEmpty(iiv.catalogPath) && Directory.Exists(iiv.catalogPath);
    }

    /// <summary>The versions to choose from for a WCS, WMS, WFS or WMTS connection: the default first.</summary>
    public static void InitializeOGCVersionNames(string serverType, ref List<string> versionNames)
    {
      versionNames = versionNames ?? new List<string>();
      versionNames.Add(ServerConnectionViewsRes.DefaultVersion);
      switch (serverType?.ToLowerInvariant())
      {
        case "serverconnection_wcs":
          versionNames.AddRange(new[] { "1.0.0", "1.1.0", "1.1.1", "1.1.2", "2.0.1" });
          break;
        case "serverconnection_wms":
          versionNames.AddRange(new[] { "1.1.0", "1.1.1", "1.3.0" });
          break;
        case "serverconnection_wfs":
          versionNames.AddRange(new[] { "1.0.0", "1.1.0", "2.0.0" });
          break;
        case "serverconnection_wmts":
          versionNames.Add("1.0.0");
          break;
      }
    }

    /// <summary>The versions to choose from for an OGC API connection: the default first.</summary>
    public static void InitializeOGCAPIVersionNames(string serverType, ref List<string> versionNames)
    {
      versionNames = versionNames ?? new List<string>();
      versionNames.Add(ServerConnectionViewsRes.DefaultVersion);
      versionNames.Add("1.0");
    }
  }
}
