/*
 * Button that passes LinkChartLayoutAlgorithm.Circular_Substructures to its base constructor and
 * adds no other behavior.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutCircularSubstructuresButton : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutCircularSubstructuresButton()
        : base(LinkChartLayoutAlgorithm.Circular_Substructures)
    {
    }
}
