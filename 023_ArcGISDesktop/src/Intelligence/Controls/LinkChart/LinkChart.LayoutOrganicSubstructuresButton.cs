/*
 * Button that passes LinkChartLayoutAlgorithm.Organic_Substructures to its base constructor and
 * adds no other behavior.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutOrganicSubstructuresButton : LinkChartChangeLayoutButtonBase
{
    public LinkChartLayoutOrganicSubstructuresButton()
        : base(LinkChartLayoutAlgorithm.Organic_Substructures)
    {
    }
}
