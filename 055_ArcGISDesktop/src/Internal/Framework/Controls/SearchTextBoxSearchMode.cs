namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Auto searches while typing; Manual waits for ENTER. Comments on the members explain the
	/// timing.
	/// </summary>
	public enum SearchTextBoxSearchMode
	{
		//Initiates the search when user is typing in the textbox (after each character if Immediate search is used, or after a wait period if Dispatched search is used).
		Auto,
		//Initiates search only when pressing ENTER key.
		Manual
	}
}
