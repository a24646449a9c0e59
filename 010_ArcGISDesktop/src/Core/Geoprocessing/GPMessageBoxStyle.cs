namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// The style of message (i.e. icon displayed)
	/// </summary>
	public enum GPMessageBoxStyle
	{
		/// <summary>
		/// Information (blue icon)
		/// </summary>
		Default,


		/// <summary>
		/// Error style (red icon)
		/// </summary>
		Error,


		/// <summary>
		/// Warning style (yellow icon)
		/// </summary>
		Warning
	}
}
