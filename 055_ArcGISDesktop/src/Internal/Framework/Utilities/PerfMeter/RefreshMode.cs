/*
 * Internal refresh choices: reset, auto or manual.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  internal enum RefreshMode
  {
    reset,
    auto,
    manual,
  }
}
