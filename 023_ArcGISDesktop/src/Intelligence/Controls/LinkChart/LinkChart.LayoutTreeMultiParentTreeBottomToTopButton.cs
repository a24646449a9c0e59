using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the multi-parent tree layout, bottom to top.
/// </summary>
internal sealed class LinkChartLayoutTreeMultiParentTreeBottomToTopButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMultiParentTreeBottomToTopButton()
        : base(LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_BottomToTop)
    {
    }
}
