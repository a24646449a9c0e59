using System.Collections.Generic;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A path with an ID and order ID as well as a start and stop location.
	/// </summary>
	public sealed class OrderedPath : Path
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// ID and OrderID are taken from the same helper that the base constructor reads the
		/// geometry from.
		/// </summary>
		internal OrderedPath(PathHelper pathHelper, Element startLocation, Element stopLocation,
			IReadOnlyList<PathConnectivity> pathConnectivities)
			: base(pathHelper, startLocation, stopLocation, pathConnectivities)
		{
			// ID groups the paths of a circuit, while OrderID gives the order in which they were
			// generated.
			ID = pathHelper.ID;
			OrderID = pathHelper.OrderID;
		}

		#endregion

		/// <summary>
		/// The trace ID for all different paths in a circuit.
		/// </summary>
		public int ID { get; }

		/// <summary>
		/// The order ID in which paths are generated throughout the circuit.
		/// </summary>
		public int OrderID { get; }
	}
}
