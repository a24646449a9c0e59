using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the multi-parent tree layout, left to right.
/// </summary>
internal sealed class LinkChartLayoutTreeMultiParentTreeLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMultiParentTreeLeftToRightButton()
        : base(LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_LeftToRight)
    {
    }
}
