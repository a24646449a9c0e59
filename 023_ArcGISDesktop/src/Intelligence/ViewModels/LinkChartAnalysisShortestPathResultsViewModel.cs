/*
 * Specializes the path results view model for shortest-path analysis by fixing its method to
 * ShortestPath; everything else is inherited.
 */
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal sealed class LinkChartAnalysisShortestPathResultsViewModel : LinkChartAnalysisPathResultsViewModel
    {
        internal LinkChartAnalysisShortestPathResultsViewModel(string linkChartUri) : base(linkChartUri, LinkChartAnalysisMethod.ShortestPath) { }
    }
}
