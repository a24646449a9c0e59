/*
 * Button that passes LinkChartLayoutAlgorithm.Organic_Clustered to its base constructor and adds
 * no other behavior.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutOrganicClusteredButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutOrganicClusteredButton() : base(LinkChartLayoutAlgorithm.Organic_Clustered)
    {
    }
}
