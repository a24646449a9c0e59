/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight to its base
 * constructor and adds no other behavior of its own here.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicFlowchartLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicFlowchartLeftToRightButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight)
    {
    }
}
