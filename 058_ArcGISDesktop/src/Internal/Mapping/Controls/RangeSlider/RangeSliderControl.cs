using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
  /// <summary>
  /// The range slider laid over a map view; its data context is the view's <see cref="RangeSliderViewModel"/>.
  /// </summary>
  public class RangeSliderControl : ContentControl
  {
  }
}
