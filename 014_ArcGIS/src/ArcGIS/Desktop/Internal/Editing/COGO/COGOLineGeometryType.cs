namespace ArcGIS.Desktop.Internal.Editing.COGO
{
	/// <summary>
	/// Geometric type of the COGO line.
	/// </summary>
	public enum COGOLineGeometryType
	{
		/// <summary>
		/// Straight line.
		/// </summary>
		Straight,

		/// <summary>
		/// Circular arc.
		/// </summary>
		CircularArc,

		/// <summary>
		/// Clothoid spiral, aka Euler spiral, Cornu spiral, CLthoid spiral, Radiodromic spiral.
		/// </summary>
		ClothoidSpiral,

		/// <summary>
		/// Partial COGO segment.  May be heterogeneous.
		/// </summary>
		Partial,
	}
}
