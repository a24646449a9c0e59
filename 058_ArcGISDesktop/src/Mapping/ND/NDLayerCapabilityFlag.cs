namespace ArcGIS.Desktop.Mapping.ND
{
	/// <summary>
	/// Helper enum used for setting capabilities when initializing a
	/// NDLayerDefinition.  With the exception of Live Traffic, all
	/// other capabilities are fixed.
	/// </summary>
	[System.FlagsAttribute]
	public enum NDLayerCapabilityFlag
	{
		/// <summary>
		/// None flag
		/// </summary>
		None = 0,	// no flag specified

		/// <summary>
		/// Flag for showing network elements
		/// </summary>
		Edges = 1,

		/// <summary>
		/// Flag for showing network elements
		/// </summary>
		UserJunctions = 2,

		/// <summary>
		/// Flag for showing network elements
		/// </summary>
		SystemJunctions = 4,

		/// <summary>
		/// Flag for showing network elements
		/// </summary>
		Turns = 8,

		/// <summary>
		/// Flag for showing network elements
		/// </summary>
		DirtyArea = 16,

		/// <summary>
		/// Flag for showing basic travel time traffic (if available)
		/// </summary>
		BasicTraffic = 32,

		/// <summary>
		/// Flag for showing live traffic (not always available)
		/// </summary>
		LiveTraffic = 64,

		/// <summary>
		/// Flag for showing optimized traffic (if avaiable)
		/// </summary>
		OptimizedTraffic = 128
	}
}
