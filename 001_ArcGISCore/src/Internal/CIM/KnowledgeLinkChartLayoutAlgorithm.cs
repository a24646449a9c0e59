namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Defines the layout algorithms.
	/// </summary>
	public enum KnowledgeLinkChartLayoutAlgorithm
	{
		/// <summary>
		/// Organic standard layout.
		/// </summary>
		Organic_Standard = 0,

		/// <summary>
		/// Organic leaf circle layout.
		/// </summary>
		Organic_LeafCircle = 1,

		/// <summary>
		/// Organic fusiform cycle layout.
		/// </summary>
		Organic_Fusiform = 2,

		/// <summary>
		/// Organic community layout.
		/// </summary>
		Organic_Community = 3,

		/// <summary>
		/// Geographic organic standard layout.
		/// </summary>
		Geographic_Organic_Standard = 4,

		/// <summary>
		/// Basic gird layout.
		/// </summary>
		Basic_Grid = 5,

		/// <summary>
		/// Tree left to right layout.
		/// </summary>
		Tree_LeftToRight = 6,

		/// <summary>
		/// Tree right to left layout.
		/// </summary>
		Tree_RightToLeft = 7,

		/// <summary>
		/// Tree top to bottom layout.
		/// </summary>
		Tree_TopToBottom = 8,

		/// <summary>
		/// Tree bottom to top layout.
		/// </summary>
		Tree_BottomToTop = 9,

		/// <summary>
		/// Radial root centric layout.
		/// </summary>
		Radial_RootCentric = 10,

		/// <summary>
		/// Radial node centric layout.
		/// </summary>
		Radial_NodeCentric = 11,

		/// <summary>
		/// Hierarchical top to bottom layout.
		/// </summary>
		Hierarchical_TopToBottom = 12,

		/// <summary>
		/// Hierarchical bottom to top layout.
		/// </summary>
		Hierarchical_BottomToTop = 13
	}
}
