using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's options panel of a topographic north arrow or compass rose.
  /// </summary>
  internal class TopoNorthArrowPanelVM : ElementPanelVMBase
  {
    internal override string Caption => Resources.SETopoNorthArrow;
  }
}
