/*
 * Pairs an edge element with a junction element of a path, stored as given without validation.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class PathConnectivity
	{
		public Element Edge { get; }

		public Element Junction { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PathConnectivity(Element edge, Element junction)
		{
			Edge = edge;
			Junction = junction;
		}
	}
}
