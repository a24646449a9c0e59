/*
 * Two implicit values, PreserveColorValues 0 and PreserveColorAppearance 1, used by
 * IDisplaySettingsService.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum ColorConversionRule
  {
    PreserveColorValues,
    PreserveColorAppearance,
  }
}
