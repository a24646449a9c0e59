using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ESRI.ArcGIS.Geodatabase
{
  /// <summary>Opens workspaces by their path (the suitability models reach a file geodatabase before using its rasters).</summary>
  public sealed class WorkspaceFactory
  {
    public static WorkspaceFactory Instance { get; } = new WorkspaceFactory();

    private WorkspaceFactory() { }

    /// <summary>Opens the file geodatabase at the path.</summary>
    public global::ArcGIS.Core.Data.Geodatabase OpenFileGDB(string path)
    {
      return new global::ArcGIS.Core.Data.Geodatabase(new FileGeodatabaseConnectionPath(new Uri(path)));
    }
  }

  /// <summary>A standard data connection to a raster in a file workspace.</summary>
  public class FileRasterDataConnection : CIMStandardDataConnection
  {
  }
}
