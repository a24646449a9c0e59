namespace ArcGIS.Desktop.Core.Events
{
	/// <summary>
	/// The mode in which the project is being opened
	/// </summary>
	public enum ProjectOpenMode
	{
		/// <summary>
		/// Indeterminate project mode
		/// </summary>
		None,

		/// <summary>
		/// Opening an existing project
		/// </summary>
		OpenExisting,

		/// <summary>
		/// Create a blank project
		/// </summary>
		CreateBlank,

		/// <summary>
		/// Create a project based off a project template
		/// </summary>
		CreateFromTemplate
		// The workflow client's name for OpenExisting (same value); the comma leads the line so the one above stays as it was.
		, ExistingProject = OpenExisting
	}
}
