/*
 * Default CIM colors for each interactive analysis tool, grouped by tool. All properties are
 * expression-bodied calls to Rgb, so callers never share an instance. The 100 percent alpha
 * default appears on every color except the cut fill wireframe fill.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The colors the interactive analysis tools start with. Each read gives a new color, so a tool
  /// that changes its own copy leaves the defaults as they are.
  /// </summary>
  internal static class IAColors
  {
    /// <summary>
    /// Channels use the 0–255 scale. CIM alpha is a 0–100 opacity percent, so the default 100 is
    /// fully opaque.
    /// </summary>
    private static CIMColor Rgb(float r, float g, float b, float alpha = 100f) => new CIMRGBColor() { R = r, G = g, B = b, Alpha = alpha };

    internal static CIMColor DefaultViewshedVisibleColor => Rgb(0, 255, 0);
    internal static CIMColor DefaultViewshedNotVisibleColor => Rgb(255, 0, 0);
    internal static CIMColor DefaultViewshedMultiCoverageColor => Rgb(255, 255, 0);
    internal static CIMColor DefaultViewshedWireframeColor => Rgb(255, 255, 255);

    internal static CIMColor DefaultLineOfSightVisibleColor => Rgb(0, 255, 0);
    internal static CIMColor DefaultLineOfSightNotVisibleColor => Rgb(255, 0, 0);
    /// <summary>
    /// Mid gray (128 per channel) marks targets that lie out of range.
    /// </summary>
    internal static CIMColor DefaultLineOfSightOutOfRangeColor => Rgb(128, 128, 128);
    internal static CIMColor DefaultLineOfSightWireframeColor => Rgb(255, 255, 255);

    /// <summary>
    /// The threat dome swaps the viewshed pair: visible is red and not visible is green.
    /// </summary>
    internal static CIMColor DefaultThreatDomeVisibleColor => Rgb(255, 0, 0);
    internal static CIMColor DefaultThreatDomeNotVisibleColor => Rgb(0, 255, 0);
    internal static CIMColor DefaultThreatDomeWireframeColor => Rgb(255, 255, 255);

    internal static CIMColor DefaultSliceWireframeColor => Rgb(255, 255, 255);
    internal static CIMColor DefaultSliceConstructionColor => Rgb(0, 255, 255);
    internal static CIMColor DefaultSliceCutOutlineColor => Rgb(255, 255, 0);

    internal static CIMColor DefaultCutFillVisibleColor => Rgb(0, 0, 255);
    internal static CIMColor DefaultCutFillNotVisibleColor => Rgb(255, 0, 0);
    internal static CIMColor DefaultCutFillWireframeColor => Rgb(255, 255, 255);
    /// <summary>
    /// White at alpha 30, about 30 percent opaque, lets the surface show through the wireframe
    /// fill.
    /// </summary>
    internal static CIMColor DefaultCutFillWireframeFillColor => Rgb(255, 255, 255, 30f);

    internal static CIMColor DefaultProfileChartBackgroundColor => Rgb(255, 255, 255);
    internal static CIMColor DefaultProfileChartLineColor => Rgb(0, 112, 255);
    internal static CIMColor DefaultProfileChartFillColor => Rgb(190, 232, 255);
    internal static CIMColor DefaultProfileChartHighlightColor => Rgb(255, 255, 0);

    internal static CIMColor DefaultSteepestPathLineColor => Rgb(255, 0, 0);
    internal static CIMColor DefaultSteepestPathOtherLineColor => Rgb(255, 170, 0);
  }
}
