/*
 * Button that passes LinkChartLayoutAlgorithm.Circular_Default to its base constructor and adds
 * nothing else.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutCircularDefaultButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutCircularDefaultButton() : base(LinkChartLayoutAlgorithm.Circular_Default)
    {
    }
}
