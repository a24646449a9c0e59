namespace ArcGIS.Desktop.LocationReferencing.Controls
{
  /// <summary>
  /// A saved configuration listed in a drop-down (the attribute set view's sets): its name, the event
  /// type it is kept for, and the tooltip shown for it (which the view copies to the clipboard).
  /// </summary>
  internal class ConfigurationDropDownItem
  {
    public string Name { get; set; }
    public string EventType { get; set; }
    public string Tooltip { get; set; }
  }
}
