namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Specifies the behavior of knowledge graph relationships during the centrality calculation.
	/// </summary>
	public enum CentralityRelationshipInterpretation
	{
		/// <summary>
		/// Relationships are ignored in the calculation of centrality. Only the destination and origin entities are counted.
		/// </summary>
		Undirected = 0,

		/// <summary>
		/// Relationships are considered when calculating centrality, and counted as leaving the origin and arriving at the destination entity.
		/// </summary>
		Directed = 1,

		/// <summary>
		/// Relationships are considered when calculating centrality, and counted as leaving the destination and arriving at the origin entity.
		/// </summary>
		Reversed = 2
	}
}
