namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Fast
{
	/// <summary>
	/// Determines if and how an icon decorator should try to flip its icon
	/// so it always appears in an upright fashion.
	/// </summary>
	public enum AutoFlipMode
	{
		/// <summary>
		/// No automatic flipping occurs. Flipping must be enabled
		/// by explicitly setting icon flip factors.
		/// </summary>
		DontFlip,

		/// <summary>
		/// The icon is flipped so it always appears upright.
		/// </summary>
		AutoFlip
	}
}
