/*
 * Stereo modes numbered implicitly; OFF is 0 and therefore the default value.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum StereoscopicMode
  {
    OFF,
    Native,
    Anaglyph,
  }
}
