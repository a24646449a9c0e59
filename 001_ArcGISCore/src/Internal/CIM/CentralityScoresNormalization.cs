namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Defines the normalization used for all scores in the centrality output.
	/// </summary>
	public enum CentralityScoresNormalization
	{
		/// <summary>
		/// No normalization.
		/// </summary>
		None = 0,

		/// <summary>
		/// Scale the scores between 0 and 1 across the whole network.
		/// </summary>
		Global = 1,

		/// <summary>
		/// Scale the scores between 0 and 1 in each subgraph (single chain of connected entities) of the network.
		/// </summary>
		ByComponent = 2
	}
}
