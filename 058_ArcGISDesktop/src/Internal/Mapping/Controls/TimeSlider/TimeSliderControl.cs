using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  /// <summary>
  /// The time slider laid over a map view; its data context is the view's <see cref="TimeSliderViewModel"/>.
  /// </summary>
  public class TimeSliderControl : ContentControl
  {
  }
}
