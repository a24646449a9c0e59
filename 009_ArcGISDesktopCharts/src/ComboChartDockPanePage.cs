/*
 * Names the combo chart dock pane's pages, in their declaration order.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum ComboChartDockPanePage
  {
    ComboChartDataPage,
    ComboChartSeriesPage,
    ComboChartAxesPage,
    ComboChartGuidesPage,
    ComboChartFormatPage,
    ComboChartGeneralPage
  }
}
