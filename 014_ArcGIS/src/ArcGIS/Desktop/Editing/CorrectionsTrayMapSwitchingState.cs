using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Represents the state of the Corrections tray that needs to be switched when the map is switched.
	/// </summary>
	internal sealed class CorrectionsTrayMapSwitchingState : MapSwitchingState
	{
		#region Properties

		/// <summary>
		/// Units and ground values saved here are restored to the Corrections tray when its map
		/// becomes active again, so each map keeps its own settings.
		/// </summary>
		internal DisplayUnit DirectionUnit { get; set; }
		internal DisplayUnit GroundDirectionUnit { get; set; }
		internal DisplayUnit GroundDistanceUnit { get; set; }
		internal double GroundDirection { get; set; }
		internal double GroundDistance { get; set; }

		#endregion
	}
}
