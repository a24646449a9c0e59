using System;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A shape the proportional symbols page offers for its symbols: the image it shows and what
  /// choosing it applies.
  /// </summary>
  internal class ShapeModel
  {
    /// <summary>Applies the shape to the page's symbol.</summary>
    public Action ApplyShape { get; set; }

    /// <summary>The image of the shape.</summary>
    public ImageSource Image { get; set; }
  }
}
