/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom to its base constructor
 * and adds no other behavior of its own.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchicCurvesTopToBottomButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchicCurvesTopToBottomButton()
        : base(LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom)
    {
    }
}
