namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Preference setting for repairing default items after import
	/// </summary>
	public enum DefaultItemRepairPreference
	{
		/// <summary>
		/// Repair is automatic
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Prompt ask for confirmation to repair
		/// </summary>
		Prompt = 1
	}
}
