using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal static partial class WorkspaceViewManager
  {
    /// <summary>The versions view when it is the active pane; else null.</summary>
    internal static VersionsPaneViewModel GetActiveVersionsPane() => FrameworkApplication.Panes?.ActivePane as VersionsPaneViewModel;
  }
}
