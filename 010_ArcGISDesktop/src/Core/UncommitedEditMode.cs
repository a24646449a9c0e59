namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Defines how to treat uncommited edits when a member's SelectionIsValid is false.
	/// </summary>
	public enum UncommitedEditMode
	{
		/// <summary>
		/// Always prompt the application's UI to supply the user with a choice
		/// </summary>
		AlwaysPrompt,

		/// <summary>
		/// Treat the scenario as if the "Apply" pattern was selected by the user in the UI
		/// </summary>
		Apply,

		/// <summary>
		/// Treat the scenario as if the "Discard" pattern was selected by the user in the UI
		/// </summary>
		Discard
	}
}
