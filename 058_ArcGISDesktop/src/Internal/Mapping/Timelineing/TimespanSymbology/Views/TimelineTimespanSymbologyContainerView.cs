using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing.TimespanSymbology.Views
{
  /// <summary>
  /// The container of a timeline's timespan symbology settings in the symbology pane; the pane passes mouse
  /// wheel scrolling on to its surroundings while this container shows.
  /// </summary>
  public class TimelineTimespanSymbologyContainerView : UserControl
  {
  }
}
