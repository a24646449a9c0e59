/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom to its base
 * constructor and adds no other behavior of its own here.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicFlowchartTopToBottomButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicFlowchartTopToBottomButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom)
    {
    }
}
