using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>The workspace whose schema a design view shows and edits.</summary>
  internal class WorkspaceViewModel
  {
    /// <summary>The path of the workspace, e.g. c:\data\dev.gdb.</summary>
    internal string WorkspaceKey { get; set; }

    internal CIMWorkspaceConnection WorkspaceConnection { get; set; }
  }
}
