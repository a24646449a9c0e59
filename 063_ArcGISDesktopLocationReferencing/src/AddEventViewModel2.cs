namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The add event edit's second screen as a location method knows it: the parent that a route and
  /// measure method reports to (BaseMethodViewModel.ParentAddEventViewModel2). No caller reads a
  /// member of it.
  /// </summary>
  internal class AddEventViewModel2
  {
  }
}
