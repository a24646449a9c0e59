using yWorks.Analysis;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding All Path Analysis Results
	/// </summary>
	internal sealed class LinkChartAllPathResultItem : LinkChartPathResultItem
	{
		/// <summary>
		/// Same data and formatting as LinkChartPathResultItem. Only the type differs.
		/// </summary>
		internal LinkChartAllPathResultItem(
			Path path,
			int iterator)
			: base(path, iterator)
		{
		}
	}
}
