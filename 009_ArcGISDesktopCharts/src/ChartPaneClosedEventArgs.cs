/*
 * Carries the chart whose pane was closed, read-only as CurrentChart.
 */
namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// ChartPaneClosedEventArgs
  /// </summary>
  internal sealed class ChartPaneClosedEventArgs : System.EventArgs
  {
    private Chart _curChart;

    public ChartPaneClosedEventArgs(Chart curChart)
    {
      _curChart = curChart;
    }
    
    public Chart CurrentChart => _curChart;
  }
}
