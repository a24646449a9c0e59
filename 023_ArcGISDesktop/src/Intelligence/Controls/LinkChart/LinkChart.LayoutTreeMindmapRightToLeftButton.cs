using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the mindmap tree layout, right to left.
/// </summary>
internal sealed class LinkChartLayoutTreeMindmapRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMindmapRightToLeftButton()
        : base(LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft)
    {
    }
}
