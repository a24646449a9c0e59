using System.Windows.Media;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Fast
{
  /// <summary>
  /// Draws a label as a plain stroke along its box, flipped upright as its mode says.
  /// </summary>
  internal sealed class FastLabelStyle : ILabelStyle
  {
    public FastLabelStyle(AutoFlipMode autoFlipMode)
    {
      AutoFlipMode = autoFlipMode;
    }

    public AutoFlipMode AutoFlipMode { get; }

    public Pen Stroke { get; set; }
  }
}
