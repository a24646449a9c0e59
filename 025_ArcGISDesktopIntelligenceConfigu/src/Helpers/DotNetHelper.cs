using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
  /// <summary>
  /// Static helpers for timeline pane geometry; they hold no state.
  /// </summary>
  internal static class DotNetHelper
  {
    /// <summary>
    /// Calculates the crop rectangle associated with a particular storyboard lane element. The translate points are passed in to determine the crop area (relative to the timeline frame).
    /// The width and height are passed in to determine the bounds of the storyboard lane element.
    /// </summary>
    /// <param name="translatePointTopLeft">Translate point for the top left of the element.</param>
    /// <param name="translatePointBottomRight">Translate point for the bottom right of the element.</param>
    /// <param name="elementWidth">Viewport width of the element.</param>
    /// <param name="elementHeight">Viewport height of the element.</param>
    /// <returns>A crop rectangle corresponding to the specified translate points within the specified element viewport width &amp; height.</returns>
    public static Int32Rect GetCropRect(Point translatePointTopLeft, Point translatePointBottomRight, int elementWidth, int elementHeight)
    {
      //Determine total width & height.
      int xTotal = (int)(translatePointBottomRight.X - translatePointTopLeft.X);
      // Each coordinate is truncated toward zero by the int cast, so fractional parts are dropped
      // before the clamping below.
      int yTotal = (int)(translatePointBottomRight.Y - translatePointTopLeft.Y);

      //Determine starting x.
      int xStart = (translatePointTopLeft.X < 0d) ? (-1) * (int)(translatePointTopLeft.X) : 0;
      //Determine starting y.
      int yStart = (translatePointTopLeft.Y < 0d) ? (-1) * (int)(translatePointTopLeft.Y) : 0;

      //Determine additional width available on the right.
      int xAdditional = Math.Max((int)translatePointBottomRight.X, elementWidth) - elementWidth;
      //Determine additional width available on the left.
      int xAdditional2 = Math.Min((int)translatePointTopLeft.X, 0);
      //Determine additional height available on the bottom.
      int yAdditional = Math.Max((int)translatePointBottomRight.Y, elementHeight) - elementHeight;
      //Determine additional height available on the top.
      int yAdditional2 = Math.Min((int)translatePointTopLeft.Y, 0);

      //Determine final width.
      int width = xTotal - xAdditional + xAdditional2;
      //Determine final height.
      int height = yTotal - yAdditional + yAdditional2;

      // The lane is trimmed on each side where it runs past the element area. Example: top left
      // (-10, 5), bottom right (110, 45), element 100 x 40. Totals are 120 x 40, start is (10, 0),
      // and 10 is trimmed from the right and 10 from the left, giving width 100. The bottom is
      // trimmed by 5, giving height 35. Result: (10, 0, 100, 35).
      return new Int32Rect(xStart, yStart, width, height);
    }
  }
}
