namespace ArcGIS.Desktop.Core.Utilities
{
	/// <summary>
	/// DDM coordinate units struct
	/// </summary>
	public struct DDM
	{
		/// <summary>
		/// Degrees
		/// </summary>
		public int degrees;

		/// <summary>
		/// Minutes
		/// </summary>
		public double minutes;
	}
}
