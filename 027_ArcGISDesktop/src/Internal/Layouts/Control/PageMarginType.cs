/*
 * Names four page margin presets plus Custom, with Normal as the zero default.
 */
namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  internal enum PageMarginType
  {
    Normal = 0,
    Narrow = 1,
    Moderate = 2,
    Wide = 3,
    Custom = 4,
  }
}
