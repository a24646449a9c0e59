using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Defines a structure that uses an edge and a junction element to determine a particular connectivity in a path.
	/// </summary>
	public class PathConnectivity
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// Pairs one edge with one junction. Neither element is checked for null or for its kind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PathConnectivity(Element edge, Element junction)
		{
			Edge = edge;
			Junction = junction;
		}

		#endregion

		/// <summary>
		/// The <see cref="Element"/> for the edge in the connectivity.
		/// </summary>
		public Element Edge { get; }

		/// <summary>
		/// The <see cref="Element"/> for the junction in the connectivity.
		/// </summary>
		public Element Junction { get; }
	}
}
