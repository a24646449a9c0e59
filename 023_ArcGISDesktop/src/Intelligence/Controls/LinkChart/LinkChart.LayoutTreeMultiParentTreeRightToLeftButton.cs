using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the multi-parent tree layout, right to left.
/// </summary>
internal sealed class LinkChartLayoutTreeMultiParentTreeRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMultiParentTreeRightToLeftButton()
        : base(LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_RightToLeft)
    {
    }
}
