namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// dockpane page names for matrix heat chart
  /// </summary>
  internal enum MatrixHeatDockPanePage
  {
    /// <summary>
    /// Dockpane pages for the matrix heat chart, in page order.
    /// </summary>
    MatrixHeatDataPage,
    MatrixHeatAxesPage,
    MatrixHeatFormatPage,
    MatrixHeatGeneralPage
  }
}
