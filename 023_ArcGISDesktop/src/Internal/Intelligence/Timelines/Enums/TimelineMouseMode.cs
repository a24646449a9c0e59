namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	/// <summary>
	/// A way of controlling how the mouse pointer is interpreted.
	/// </summary>
	public enum TimelineMouseMode
	{
		/// <summary>
		/// Values start at 1, so an unassigned zero matches no mode.
		/// </summary>
		Pan = 1,
		Select = 2,
		Zoom = 3
	}
}
