using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

/// <summary>
/// Ribbon button for the multi-parent tree layout, top to bottom.
/// </summary>
internal sealed class LinkChartLayoutTreeMultiParentTreeTopToBottomButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutTreeMultiParentTreeTopToBottomButton()
        : base(LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_TopToBottom)
    {
    }
}
