using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's options panel of a table frame's field (and of a table frame field style item).
  /// </summary>
  internal class TableFrameFieldPanelVM : ElementPanelVMBase
  {
    internal override string Caption => Resources.SETableFrameField;
  }
}
