namespace ArcGIS.Desktop.Core.Utilities
{
	/// <summary>
	/// DMS coordinate units struct
	/// </summary>
	public struct DMS
	{
		/// <summary>
		/// Degrees
		/// </summary>
		public int degrees;

		/// <summary>
		/// Minutes
		/// </summary>
		public int minutes;

		/// <summary>
		/// Seconds
		/// </summary>
		public double seconds;
	}
}
