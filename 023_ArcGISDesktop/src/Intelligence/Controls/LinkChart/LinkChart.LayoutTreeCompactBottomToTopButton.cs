using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the compact tree layout, bottom to top.
/// </summary>
internal sealed class LinkChartLayoutTreeCompactBottomToTopButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeCompactBottomToTopButton()
        : base(LinkChartLayoutAlgorithm.Tree_Compact_BottomToTop)
    {
    }
}
