using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the compact tree layout, left to right.
/// </summary>
internal sealed class LinkChartLayoutTreeCompactLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeCompactLeftToRightButton()
        : base(LinkChartLayoutAlgorithm.Tree_Compact_LeftToRight)
    {
    }
}
