using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button that switches the chart to the radial dendrogram layout.
/// </summary>
internal sealed class LinkChartLayoutRadialDendrogramButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutRadialDendrogramButton() : base(LinkChartLayoutAlgorithm.Radial_Dendrogram)
    {
    }
}
