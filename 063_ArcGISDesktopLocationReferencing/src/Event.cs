namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// An event that the select event dialog (SelectEventViewModel) lists for the user to pick one of;
  /// the dialog takes the list from its caller and holds the one picked.
  /// </summary>
  internal class Event
  {
  }
}
