/*
 * Text antialiasing choices with explicit values 0 to 3; None is the default.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum TextAntialiasingMode
  {
    None = 0,
    Normal = 1,
    Force = 2,
    ForceForTransformed = 3,
  }
}
