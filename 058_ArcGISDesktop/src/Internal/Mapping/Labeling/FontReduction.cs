/*
 * Font reduction mode: none, font size, font width, or both.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum FontReduction
  {
    None,
    FontSize,
    FontWidth,
    Both
  }
}
