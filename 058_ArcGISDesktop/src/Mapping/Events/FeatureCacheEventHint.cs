namespace ArcGIS.Desktop.Mapping.Events
{
	/// <summary>
	/// Specifies the state of a feature cache operation.
	/// </summary>
	public enum FeatureCacheEventHint
	{
		/// <summary>
		/// Filling the cache started.
		/// </summary>
		Started = 0,

		/// <summary>
		/// Filling the cache completed.
		/// </summary>
		Completed = 1,

		/// <summary>
		/// Clearing the cache started.
		/// </summary>
		Clear_Started = 2,

		/// <summary>
		/// Clearing the cache completed.
		/// </summary>
		Clear_Completed = 3,

		/// <summary>
		/// The cache operation failed.
		/// </summary>
		Error = 4,

		/// <summary>
		/// There are no layers to cache.
		/// </summary>
		NoLayers = 5,

		/// <summary>
		/// The cache operation was canceled.
		/// </summary>
		Canceled = 6,
	}
}
