/*
 * Which part of a time slider value is meant; End is 0, so default(SliderValuePart) is End.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  internal enum SliderValuePart
  {
    End,
    Start,
    Duration,
  }
}
