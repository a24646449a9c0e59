using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the mindmap tree layout, top to bottom.
/// </summary>
internal sealed class LinkChartLayoutTreeMindmapTopToBottomButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMindmapTopToBottomButton()
        : base(LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom)
    {
    }
}
