using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using QuaneniaSoftware.Windows.Controls.Charts;

using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.LineOfSight
{
  /// <summary>
  /// Interaction logic for LineOfSightGraphView.xaml
  /// </summary>
  internal partial class LineOfSightGraphView : UserControl
  {
    public LineOfSightGraphView()
    {
      InitializeComponent();
    }

    // Place or remove the chart point line overlay in the active view at the clicked chart position.
    private async void XYChart_MouseDown(object sender, MouseButtonEventArgs e)
    {
      XYChart xyChart = (XYChart)sender;
      if (xyChart == null)
        return;

      // Get the mouse position relative to the current element:  without margins and column definitions.
      Point p = Mouse.GetPosition(xyChart);

      // check the legend state
      bool legendVisible = false;
      if (legendVisibilityCheckBox.IsChecked.HasValue)
        legendVisible = legendVisibilityCheckBox.IsChecked.Value;

      // 495 matches the chart's Width in the XAML. The plot is taken to start 53 pixels from the
      // left edge.
      double chartWidth = (!legendVisible ? 495 : 380) - 53;

      // Not clamped. Example: with the legend hidden, x = 274 gives (274 − 53) / 442 = 0.5.
      double percentX = ((p.X - 53) / chartWidth);
      MapViewInternal activeMapView = Analyst3DModule.MappingInternal.ActiveMapView;            
      if (activeMapView != null)
      {
        // No overlay is requested when the map URI is empty.
        String uri = activeMapView.Map.URI;        
        if (uri.Length > 0)
        {
          await Analyst3DModule.LineOfSightService.AddAndRemoveChartPointLineOverlay(uri, percentX);          
        }
      }
    }     
  }
}
