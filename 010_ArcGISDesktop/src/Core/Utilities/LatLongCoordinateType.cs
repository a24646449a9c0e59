namespace ArcGIS.Desktop.Core.Utilities
{
	/// <summary>
	/// Coordinate type
	/// </summary>
	public enum LatLongCoordinateType
	{
		/// <summary>
		/// Latitude
		/// </summary>
		Latitude,


		/// <summary>
		/// Longitude
		/// </summary>
		Longitude
	}
}
