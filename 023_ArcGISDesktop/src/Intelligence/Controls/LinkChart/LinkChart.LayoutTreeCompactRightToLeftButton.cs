using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the compact tree layout, right to left.
/// </summary>
internal sealed class LinkChartLayoutTreeCompactRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeCompactRightToLeftButton()
        : base(LinkChartLayoutAlgorithm.Tree_Compact_RightToLeft)
    {
    }
}
