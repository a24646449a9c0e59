/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft to its base
 * constructor and adds no other behavior of its own here.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicFlowchartRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicFlowchartRightToLeftButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft)
    {
    }
}
