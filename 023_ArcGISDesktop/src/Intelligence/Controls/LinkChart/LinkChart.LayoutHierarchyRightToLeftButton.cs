/*
 * Button that passes LinkChartLayoutAlgorithm.Hierarchy_RightToLeft to its base constructor and
 * adds no other behavior.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutHierarchyRightToLeftButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutHierarchyRightToLeftButton() : base(LinkChartLayoutAlgorithm.Hierarchy_RightToLeft)
    {
    }
}
