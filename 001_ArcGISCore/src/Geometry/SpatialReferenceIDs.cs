namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// This is preliminary and subject to change.
	/// Individual Well Known IDs that are indepedent of WKText.
	/// Can be used to ask about the property flags.
	/// Some are WTK based and some are not.
	/// But they do have well-known use in other parts of the API.
	/// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal enum SpatialReferenceIDs {
		/// <summary>
		/// Well Known ID for WebMercator.
		/// </summary>
		WebMercator = 3857,

		/// <summary>
		/// Well known ID for WGS_1984.
		/// </summary>
		WGS84 = 4326,

		/// <summary>
		/// Well known ID for UnknownCoordinateSystem.
		/// </summary>
		UnknownCS = 0
	};
}
