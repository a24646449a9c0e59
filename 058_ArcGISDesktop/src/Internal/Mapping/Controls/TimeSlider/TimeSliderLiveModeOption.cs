/*
 * Enumerates three time slider live mode options, with implicit values 0 through 2.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
    internal enum TimeSliderLiveModeOption
    {
      Past,
      Future,
      PastAndFuture
    }
}
