namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Annotation follow mode
	/// </summary>
	public enum AnnotationFollowMode
	{
		/// <summary>
		/// The next annotation will be parallel to the current one.
		/// </summary>
		Parallel = 0,
		/// <summary>
		/// The next annotation will be perpendicular to the current one.
		/// </summary>
		Perpendicular = 1,
		/// <summary>
		/// The next annotation will follow the path of the current one.
		/// </summary>
		Curved = 2
	}
}
