namespace ArcGIS.Desktop.Intelligence.Timelines.Enums
{
	/// <summary>
	/// The possible states of the Timeline and other panes
	/// </summary>
	public enum PaneStateType
	{
		/// <summary>
		/// None is zero, the default before any state is set.
		/// </summary>
		None,
		NoLayers,
		Loading,
		Loaded
	}
}
