using ArcGIS.Core.SystemCore;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Update M Value methods.
	/// </summary>
	[GISEnum]
	public enum UpdateMMethod
	{
		/// <summary>
		/// Interpolate. ((1.0 - t) * prevNode.getM + t * newNode.getM);.
		/// </summary>
		Interpolate = 1,
		
		/// <summary>
		/// Extrapolate before.
		/// </summary>
		ExtrapolateBefore = 2,
		
		/// <summary>
		/// Extrapolate after.
		/// </summary>
		ExtrapolateAfter = 4
	}
}
