using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the mindmap tree layout, bottom to top.
/// </summary>
internal sealed class LinkChartLayoutTreeMindmapBottomToTopButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMindmapBottomToTopButton()
        : base(LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop)
    {
    }
}
