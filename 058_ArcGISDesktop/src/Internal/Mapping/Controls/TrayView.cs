using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>The tray under a view: its buttons (snapping, grid, constraints, ...) in a row.</summary>
  public class TrayView : ItemsControl
  {
    public TrayView()
    {
      var row = new FrameworkElementFactory(typeof(StackPanel));
      row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      ItemsPanel = new ItemsPanelTemplate(row);
    }
  }
}
