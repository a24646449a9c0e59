/*
 * Trace path that, on top of the TracePath data, records an ID and an order ID read from the same
 * path helper passed to the base constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public sealed class OrderedTracePath : TracePath
	{
		public int ID { get; }

		public int OrderID { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal OrderedTracePath(ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper pathHelper, Element startLocation, Element stopLocation, IReadOnlyList<PathConnectivity> pathConnectivities)
			: base(pathHelper, startLocation, stopLocation, pathConnectivities)
		{
			// Both numbers are copied once at construction, so they do not follow later changes to
			// the helper.
			ID = pathHelper.ID;
			OrderID = pathHelper.OrderID;
		}
	}
}
