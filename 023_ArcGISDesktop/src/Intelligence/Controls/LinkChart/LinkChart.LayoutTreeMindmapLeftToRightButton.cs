using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the mindmap tree layout, left to right.
/// </summary>
internal sealed class LinkChartLayoutTreeMindmapLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMindmapLeftToRightButton()
        : base(LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight)
    {
    }
}
