/*
 * Antialiasing levels 0 to 3, read and written through IDisplaySettingsService.AntialiasingMode.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum AntialiasingMode
  {
    None = 0,
    Fast = 1,
    Normal = 2,
    Best = 3,
  }
}
