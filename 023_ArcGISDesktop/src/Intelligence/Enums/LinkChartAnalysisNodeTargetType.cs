namespace ArcGIS.Desktop.Intelligence.Enums
{
	/// <summary>
	/// Enumerator to represent the different options for where analysis results appear.
	/// </summary>
	internal enum LinkChartAnalysisNodeTargetType
	{
		/// <summary>
		/// Represents the source node in a linkchart.
		/// </summary>
		Source,
		/// <summary>
		/// Represents target node in a linkchart.
		/// </summary>
		Target
	}
}
