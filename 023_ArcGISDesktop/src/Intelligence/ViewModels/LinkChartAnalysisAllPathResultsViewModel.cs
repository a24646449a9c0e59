/*
 * A path-results view model that always passes the all-paths analysis method to its base and adds
 * no behavior of its own.
 */
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
  internal sealed class LinkChartAnalysisAllPathResultsViewModel : LinkChartAnalysisPathResultsViewModel
  {
    internal LinkChartAnalysisAllPathResultsViewModel(string linkChartUri)
      : base(linkChartUri, LinkChartAnalysisMethod.AllPaths)
    {
    }
  }
}
