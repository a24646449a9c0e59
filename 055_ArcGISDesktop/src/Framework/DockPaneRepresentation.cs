using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>What a tool window of the docking site shows: the dock pane it stands for.</summary>
  internal class DockPaneRepresentation
  {
    internal DockPaneRepresentation(DockPane dockPane)
    {
      DockPane = dockPane;
    }

    public DockPane DockPane { get; }
  }
}
