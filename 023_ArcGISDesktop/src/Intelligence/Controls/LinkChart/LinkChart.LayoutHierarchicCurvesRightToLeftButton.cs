/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft to its base constructor
 * and adds no other behavior of its own.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicCurvesRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicCurvesRightToLeftButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft)
    {
    }
}
