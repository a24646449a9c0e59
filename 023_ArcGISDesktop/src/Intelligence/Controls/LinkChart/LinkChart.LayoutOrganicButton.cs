/*
 * Button that passes LinkChartLayoutAlgorithm.Organic to its base constructor and adds nothing
 * else.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutOrganicButton : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutOrganicButton() : base(LinkChartLayoutAlgorithm.Organic)
    {
    }
}
