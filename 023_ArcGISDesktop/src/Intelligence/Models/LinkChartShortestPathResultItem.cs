using yWorks.Analysis;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Shortest Path Analysis Results
	/// </summary>
	internal sealed class LinkChartShortestPathResultItem : LinkChartPathResultItem
	{
		/// <summary>
		/// Same data and formatting as LinkChartPathResultItem. Only the type differs.
		/// </summary>
		internal LinkChartShortestPathResultItem(
			Path path,
			int iterator)
			: base(path, iterator)
		{
		}
	}
}
