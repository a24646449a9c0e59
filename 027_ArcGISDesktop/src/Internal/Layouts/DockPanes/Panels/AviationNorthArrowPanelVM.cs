using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's options panel of an aviation north arrow.
  /// </summary>
  internal class AviationNorthArrowPanelVM : ElementPanelVMBase
  {
    internal override string Caption => Resources.SETopoNorthArrow;
  }
}
