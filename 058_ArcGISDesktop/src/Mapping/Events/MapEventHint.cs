namespace ArcGIS.Desktop.Mapping.Events
{
	/// <summary>
	/// Specifies which property of a map changed.
	/// </summary>
    public enum MapEventHint
	{
		/// <summary>
		/// Any single property of the map changed.
		/// </summary>
		Any = 0,

		/// <summary>
		/// Name property changed.
		/// </summary>
		Name = 1,

		/// <summary>
		/// ReferenceScale property changed.
		/// </summary>
		ReferenceScale = 2,

		/// <summary>
		/// SpatialReference property changed.
		/// </summary>
		SpatialReference = 3,

		/// <summary>
		/// The map's editing mode changed (the utility network's association view follows it).
		/// </summary>
		EditingMode = 14,

		/// <summary>
		/// The elevation surface properties (from Map.GetSurfaces() method) of the map changed.
		/// </summary>
		ElevationSurfaces = 13
	}
}
