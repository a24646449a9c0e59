namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// dockpane page names for calendar heat chart
  /// </summary>
  internal enum CalendarHeatDockPanePage
  {
    /// <summary>
    /// Dockpane pages for the calendar heat chart, in page order.
    /// </summary>
    CalendarHeatDataPage,
    CalendarHeatFormatPage,
    CalendarHeatGeneralPage
  }
}
