namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	internal enum CascadeRowSetting
	{
		/// <summary>
		/// Off is zero, the default for an unassigned setting.
		/// </summary>
		Off,
		Expanded,
		Collapsed
	}
}
