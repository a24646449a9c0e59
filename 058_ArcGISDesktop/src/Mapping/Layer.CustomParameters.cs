using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>
    /// Whether the layer's data comes from a web service that takes custom request parameters: an ArcGIS, vector tile, 3D tile or
    /// OGC (WMS, WMTS, WFS, WCS) service, or a workspace reached through a web address.
    /// </summary>
    internal bool DoesSupportCustomParameters() => DataConnection switch
    {
      CIMAGSServiceConnection or CIMVectorTileDataConnection or CIMTiles3DDataConnection => true,
      CIMWMSServiceConnection or CIMWMTSServiceConnection or CIMWFSServiceConnection or CIMWCSServiceConnection => true,
      CIMStandardDataConnection standard => IsWebWorkspace(standard.WorkspaceConnectionString),
      CIMFeatureDatasetDataConnection dataset => IsWebWorkspace(dataset.WorkspaceConnectionString),
      _ => false
    };

    private static bool IsWebWorkspace(string workspaceConnectionString) =>
      workspaceConnectionString?.IndexOf("http", StringComparison.OrdinalIgnoreCase) >= 0;
  }
}
