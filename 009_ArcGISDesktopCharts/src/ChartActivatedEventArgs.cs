/*
 * Holds read-only event data for a chart whose activation changed: the chart, whether it is now
 * active, and optionally its chart pane view model.
 */
namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// ChartActivatedEventArgs
  /// </summary>
  internal sealed class ChartActivatedEventArgs : System.EventArgs
  {
    private Chart _activeChart;
    private bool _bIsActive;
    private ChartPaneViewModel _chartPaneVM;

    /// <summary>
    /// Built this way, ChartPaneVM returns null.
    /// </summary>
    public ChartActivatedEventArgs(Chart activeChart, bool bIsActive)
    {
      _activeChart = activeChart;
      _bIsActive = bIsActive;
    }

    public ChartActivatedEventArgs(Chart activeChart, bool bIsActive, ChartPaneViewModel chartPaneVM)
    {
      _activeChart = activeChart;
      _bIsActive = bIsActive;
      _chartPaneVM = chartPaneVM;
    }

    public Chart ActiveChart => _activeChart;

    public bool IsActive => _bIsActive;

    public ChartPaneViewModel ChartPaneVM => _chartPaneVM;
  }
}
