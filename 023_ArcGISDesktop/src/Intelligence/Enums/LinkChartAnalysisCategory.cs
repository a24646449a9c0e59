using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Intelligence.Enums
{
	/// <summary>
	/// Enumerator to represent the different categories of link chart analysis.
	/// </summary>
	public enum LinkChartAnalysisCategory
	{
		/// <summary>
		/// Represents none
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisCategory_None", typeof(Resource))]
		None,
		/// <summary>
		/// Represents path analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisCategory_Path", typeof(Resource))]
		Path,
		/// <summary>
		/// Represents centrality analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisCategory_Centrality", typeof(Resource))]
		Centrality,
		/// <summary>
		/// Represents neighborhood analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisCategory_Neighborhood", typeof(Resource))]
		Neighborhood,
		/// <summary>
		/// Represents clustering analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisCategory_Clustering", typeof(Resource))]
		Clustering
	}
}
