using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button that switches the chart to the default radial layout.
/// </summary>
internal sealed class LinkChartLayoutRadialDefaultButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutRadialDefaultButton() : base(LinkChartLayoutAlgorithm.Radial_Default)
    {
    }
}
