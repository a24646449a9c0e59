/*
 * Button that passes LinkChartLayoutAlgorithm.Balloon_Default to its base constructor and adds
 * nothing else.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutBalloonDefaultButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutBalloonDefaultButton() : base(LinkChartLayoutAlgorithm.Balloon_Default)
    {
    }
}
