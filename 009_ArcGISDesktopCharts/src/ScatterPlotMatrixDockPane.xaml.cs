/*
 * Names the scatter plot matrix dock pane's four pages, in order.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum ScatterPlotMatrixDockPanePage
  {
    ScatterPlotMatrixDataPage,
    ScatterPlotMatrixAxesPage,
    ScatterPlotFormatPage,
    ScatterPlotMatrixGeneralPage
  }
}
