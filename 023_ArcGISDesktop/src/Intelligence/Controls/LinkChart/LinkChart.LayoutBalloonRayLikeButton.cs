/*
 * Button that passes LinkChartLayoutAlgorithm.Balloon_Ray_Like to its base constructor and adds
 * nothing else.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutBalloonRayLikeButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutBalloonRayLikeButton() : base(LinkChartLayoutAlgorithm.Balloon_Ray_Like)
    {
    }
}
