namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The add multiple events edit's second screen as a location method knows it: the parent that a
  /// route and measure method reports to (BaseMethodViewModel.ParentAddMultiEventViewModel2). No
  /// caller reads a member of it.
  /// </summary>
  internal class AddMultiEventViewModel2
  {
  }
}
