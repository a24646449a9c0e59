/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight to its base constructor
 * and adds no other behavior of its own.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicCurvesLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicCurvesLeftToRightButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight)
    {
    }
}
