/*
 * Four region rule values start at 1, so default 0 matches none.
 */
namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal enum IENCRegionRules
  {
    US = 1,
    EU = 2,
    BR = 3,
    RU = 4
  }
}
