namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Type of item in a knowledge graph path filter.
	/// </summary>
	public enum KGPathFilterItemType
	{
		/// <summary>
		/// The item is an entity.
		/// </summary>
		Entity = 0,

		/// <summary>
		/// The item is a relationship.
		/// </summary>
		Relationship = 1
	}

	/// <summary>
	/// Filter of entities and relationships in a knowledge graph.
	/// </summary>
	public enum KGPathFilterType
	{
		/// <summary>
		/// Only items in the filter are searched when finding paths.
		/// </summary>
		IncludeOnly = 0,

		/// <summary>
		/// All items that are not in the filter are searched when finding paths.
		/// </summary>
		Exclude = 1,

		/// <summary>
		/// Paths must go through all mandatory waypoints. Available on specific functions only.
		/// </summary>
		MandatoryWaypoint = 2,

		/// <summary>
		/// Optional waypoints where paths can go through if possible. Available on specific functions only.
		/// </summary>
		OptionalWaypoint = 3
	}

	/// <summary>
	/// Defines if all shortest paths are found or just one.
	/// </summary>
	public enum KGPathMode
	{
		/// <summary>
		/// Find one shortest path between each origin and destination.
		/// </summary>
		Shortest = 0,

		/// <summary>
		/// Find all shortest paths between each origin and destination.
		/// </summary>
		All = 1
	}

	/// <summary>
	/// Defines which direction paths can go across relationships.
	/// </summary>
	public enum KGTraversalDirectionType
	{
		/// <summary>
		/// Paths can go across relationships in both directions.
		/// </summary>
		Any = 0,

		/// <summary>
		/// Paths can only go across relationships in the forward direction.
		/// </summary>
		Forward = 1,

		/// <summary>
		/// Paths can only go across relationships in the backward direction.
		/// </summary>
		Backward = 2
	}
}
