using System;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's display panel of a map frame; its member filter decides which of the map's members the
  /// frame's layer content lists.
  /// </summary>
  internal class MapFrameDisplayPanelVM : ElementPanelVMBase
  {
    internal override string Caption => Resources.MapFrameOptions;

    /// <summary>
    /// A new delegate is returned on each read.
    /// </summary>
    public Func<MapMember, bool> MapMemberFilter => new Func<MapMember, bool>(MapMemberFilterFunc);

    /// <summary>
    /// Accepts the map's layers (standalone tables are not drawn in a frame).
    /// </summary>
    public bool MapMemberFilterFunc(MapMember member) => member is Layer;
  }
}
