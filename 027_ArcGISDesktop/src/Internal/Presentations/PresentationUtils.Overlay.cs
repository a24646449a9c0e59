using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>The presenter window's copy of the view's time slider: a slider over the same view model.</summary>
    internal static TimeSliderControl CreateTimeSliderControl(TimeSliderControl source)
    {
      return new TimeSliderControl { DataContext = source?.DataContext };
    }

    /// <summary>The presenter window's copy of the view's range slider: a slider over the same view model.</summary>
    internal static RangeSliderControl CreateRangeSliderControl(RangeSliderControl source)
    {
      return new RangeSliderControl { DataContext = source?.DataContext };
    }
  }
}
