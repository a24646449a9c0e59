using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the compact tree layout, top to bottom.
/// </summary>
internal sealed class LinkChartLayoutTreeCompactTopToBottomButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeCompactTopToBottomButton()
        : base(LinkChartLayoutAlgorithm.Tree_Compact_TopToBottom)
    {
    }
}
