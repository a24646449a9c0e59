using ArcGIS.Desktop.Internal.DesktopService;


namespace ArcGIS.Desktop.Internal.Core.Events
{
    /// <summary>
    /// Specifies values for special indexes in mandir to be used with OnMapMarkerLocationUpdating
    /// </summary>
	public enum CandidateIndexValues : long
	{
		/// <summary>
		/// indicates nothing
		/// </summary>
		None = 0,

		/// <summary>
		/// indicates the Project Point is selected
		/// </summary>
		CandidatePP = -1,

		/// <summary>
		/// indicates the matched candidate is selected
		/// </summary>
		CandidateMatched = -2
	}
}
