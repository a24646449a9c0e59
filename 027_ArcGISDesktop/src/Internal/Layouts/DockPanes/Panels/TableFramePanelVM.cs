using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's options panel of a table frame; its member filter also serves the table text dialog.
  /// </summary>
  internal class TableFramePanelVM : ElementPanelVMBase
  {
    internal override string Caption => Resources.SETableFrame;

    /// <summary>
    /// The members whose rows a table frame can show: feature layers and standalone tables, and group layers that
    /// hold one at any depth.
    /// </summary>
    public static bool MapMemberFilterFunc(MapMember member)
    {
      if (member is FeatureLayer || member is StandaloneTable)
        return true;
      if (member is GroupLayer group)
      {
        foreach (var child in group.Layers)
        {
          if (MapMemberFilterFunc(child))
            return true;
        }
      }
      return false;
    }
  }
}
