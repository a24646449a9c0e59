using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A path with a start and stop location.
	/// </summary>
	public class Path
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// The geometry comes from the helper, but the locations and connectivities come from
		/// separate arguments, so they are not checked against each other.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Path(PathHelper pathHelper, Element startLocation, Element stopLocation,
			IReadOnlyList<PathConnectivity> pathConnectivities)
		{
			// Geometry is read from pathHelper, so pathHelper must not be null.
			Geometry = pathHelper.Geometry;
			StartLocation = startLocation;
			StopLocation = stopLocation;
			PathConnectivities = pathConnectivities;
		}

		#endregion

		/// <summary>
		/// The starting location element.
		/// </summary>
		public Element StartLocation { get; }

		/// <summary>
		/// The stopping location element.
		/// </summary>
		public Element StopLocation { get; }

		/// <summary>
		/// Get the connectivities that compose the path.
		/// </summary>
		public IReadOnlyList<PathConnectivity> PathConnectivities { get; }

		/// <summary>
		/// The geometry that describes this path.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Geometry { get; }
	}
}
