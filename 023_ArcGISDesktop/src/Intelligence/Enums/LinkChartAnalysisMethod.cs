using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Intelligence.Enums
{
	/// <summary>
	/// Enumerator to represent the different LinkChartAnalysisMethod.
	/// </summary>
	public enum LinkChartAnalysisMethod
	{
		/// <summary>
		/// Represents none
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_None", typeof(Resource))]
		None,
		/// <summary>
		/// Represents all paths
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_AllPaths", typeof(Resource))]
		AllPaths,
		/// <summary>
		/// Represents shortest path
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_ShortestPath", typeof(Resource))]
		ShortestPath,
		/// <summary>
		/// Represents reachability analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_Reachability", typeof(Resource))]
		Reachability,
		/// <summary>
		/// Represents betweenness centrality
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_BetweennessCentrality", typeof(Resource))]
		BetweennessCentrality,
		/// <summary>
		/// Represents closeness centrality
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_ClosenessCentrality", typeof(Resource))]
		ClosenessCentrality,
		/// <summary>
		/// Represents degree centrality
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_DegreeCentrality", typeof(Resource))]
		DegreeCentrality,
		/// <summary>
		/// Represents neighborhood analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_Neighborhood", typeof(Resource))]
		Neighborhood,
		/// <summary>
		/// Represents neighborhood proximity comparison analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_NeighborhoodCompare", typeof(Resource))]
		NeighborhoodCompare,
		/// <summary>
		/// Represents biconnected component analysis
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_BiconnectedComponent", typeof(Resource))]
		BiconnectedComponent,
		/// <summary>
		/// Represents edge betweenness
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_EdgeBetweenness", typeof(Resource))]
		EdgeBetweenness,
		/// <summary>
		/// Represents hierarchical clustering
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_HierarchicalClustering", typeof(Resource))]
		HierarchicalClustering,
		/// <summary>
		/// Represents k-means clustering
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_KMeansClustering", typeof(Resource))]
		KMeansClustering,
		/// <summary>
		/// Represents eigenvector Centrality
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_EigenvectorCentrality", typeof(Resource))]
		EigenvectorCentrality,
		/// <summary>
		/// Represents PageRank Centrality
		/// </summary>
		[LocalizableDescription("EnumLinkChartAnalysisMethod_PageRankCentrality", typeof(Resource))]
		PageRankCentrality
	}
}
