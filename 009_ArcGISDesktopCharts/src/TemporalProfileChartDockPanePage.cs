namespace ArcGIS.Desktop.Charts
{
  internal enum TemporalProfileChartDockPanePage
  {
    /// <summary>
    /// Dockpane pages for the temporal profile chart, in page order.
    /// </summary>
    TemporalProfileChartDataPage,
    TemporalProfileChartAxesPage,
    TemporalProfileChartGuidesPage,
    TemporalProfileChartFormatPage,
    TemporalProfileChartGeneralPage
  }
}
