/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_LeftToRight to its base constructor and
 * adds no other behavior.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchyLeftToRightButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchyLeftToRightButton() : base(LinkChartLayoutAlgorithm.Hierarchy_LeftToRight)
    {
    }
}
