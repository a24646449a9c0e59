/*
 * Four rendering intents numbered 0 to 3 in declaration order, exposed through
 * IDisplaySettingsService.RenderingIntent.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum RenderingIntent
  {
    Perceptual,
    RelativeColorimetric,
    Saturation,
    AbsoluteColorimetric,
  }
}
