namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// dockpane page names for pie chart
  /// </summary>
  internal enum PieChartDockPanePage
  {
    /// <summary>
    /// Dockpane pages for the pie chart, in page order.
    /// </summary>
    PieChartDataPage,  
    PieChartSlicePage,
    PieChartSeriesPage,
    PieChartFormatPage,
    PieChartGeneralPage
  }
}
