/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop to its base constructor
 * and adds no other behavior of its own.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicCurvesBottomToTopButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicCurvesBottomToTopButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop)
    {
    }
}
