/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop to its base
 * constructor and adds no other behavior of its own here.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicFlowchartBottomToTopButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicFlowchartBottomToTopButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop)
    {
    }
}
