/*
 * Button that passes LinkChartLayoutAlgorithm.Organic_Clustered_Substructures to its base
 * constructor and adds no other behavior of its own here.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutOrganicClusteredSubstructuresButton
    : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutOrganicClusteredSubstructuresButton()
        : base(LinkChartLayoutAlgorithm.Organic_Clustered_Substructures)
    {
    }
}
