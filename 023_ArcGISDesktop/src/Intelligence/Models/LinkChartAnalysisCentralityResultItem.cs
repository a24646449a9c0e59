using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Centrality Analysis Results
	/// </summary>
	internal sealed class LinkChartAnalysisCentralityResultItem : LinkChartAnalysisResultItem
	{
		/// <summary>
		/// Both statics are built on first access and shared by every instance.
		/// </summary>
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		/// <summary>
		/// Create a new <see cref="LinkChartAnalysisCentralityResultItem" />.
		/// </summary>
		public LinkChartAnalysisCentralityResultItem(
			INode node,
			double centrality)
		{
			NodeItem = node;
			CentralityScore = centrality;
			Name = NodeItem.INodeToString();
			// Pipe-separated copy text, for example a centrality of 0.5 gives "A | 0.5".
			CopyResult = $"{Name} | {CentralityScore}";
		}

		public INode NodeItem { get; }

		public double CentralityScore { get; }

		public override string CopyResult { get; protected set; }

		/// <summary>
		/// Built with nameof so a property rename keeps these sort names in step.
		/// </summary>
		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(Name),
					nameof(CentralityScore)
				};

		internal static string CustomSortFallbackPropertyName =>
			_customSortFallbackPropertyName ??= nameof(Name);

		public override string ToString()
		{
			// Formatting is for a better display in the ArcGIS Graph output.
			return $"{Name} : {CentralityScore}";
		}
	}
}
