using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// The layout pane's viewer control (the pane view names it; no file holds it): Initialize hosts the viewer of the
  /// pane's layout view (the pane view model is its data context), as 058's map control hosts a map view's viewer.
  /// </summary>
  internal class LayoutControl : ViewerControl
  {
    public void Initialize()
    {
      if ((DataContext as LayoutPaneViewModel)?.LayoutViewInternal is not LayoutViewInternal layoutView)
        return;
      var host = new ViewerHost();
      layoutView.ViewerHost = host;
      Content = host;
    }
  }
}
