using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ColorDepthItem
  {
    /// <summary>A GIF's color mode (its numbers are the color modes': adaptive palette 0, gray 1, threshold 6).</summary>
    internal ColorDepthItem(GIFColorMode mode) : this((ColorMode)(int)mode) { }

    /// <summary>A JPEG's color mode (its numbers are the color modes': gray 1, 24 bit 2).</summary>
    internal ColorDepthItem(JPEGColorMode mode) : this((ColorMode)(int)mode) { }
  }
}
