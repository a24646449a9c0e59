namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Enum that specifies the scope of the types to be included in the search results.
	/// </summary>
	public enum KnowledgeGraphSearchFilterScope
	{
		/// <summary>
		/// The search results should only contain entities.
		/// </summary>
		Entities = 1,

		/// <summary>
		/// The search results should only contain relationships.
		/// </summary>
		Relationships = 2,

		/// <summary>
		/// The search results can contain both entities and relationships.
		/// </summary>
		BothEntitiesAndRelationships = 3,

		/// <summary>
		/// The search results can contain provenance.
		/// </summary>
		Provenance = 4,
	}
}
