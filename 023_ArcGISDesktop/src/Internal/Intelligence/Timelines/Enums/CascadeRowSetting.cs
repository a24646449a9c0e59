namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	internal enum CascadeRowSetting
	{
		/// <summary>
		/// Off is zero, the default for an unassigned setting.
		/// </summary>
		Off,
		Expanded,
		Collapsed,
		// The lane view models' names of another version; no file numbers them.
		Cascade = 3441,
		UnCascade = 3442,
		None = 3443
	}
}
