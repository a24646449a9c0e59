/*
 * Time slider date precision levels, from the coarsest, Year (0), to the finest, Second (5).
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  internal enum TimeSliderDatePrecision
  {
    Year,
    Month,
    Day,
    Hour,
    Minute,
    Second,
  }
}
