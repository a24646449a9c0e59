namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Determines the Project creation behavior
	/// </summary>
	public enum StartProjectMode
	{
		/// <summary>
		/// Start in the 'new project' without any overrides (default)
		/// </summary>
		ShowStartPage = 0,

		/// <summary>
		/// Start with a project using a blank template (i.e. starting with any other default templates)
		/// </summary>
		WithoutProjectTempate = 1,

		/// <summary>
		/// Start with a project using a specific project folder (regardless of the content of the default templates settings)
		/// </summary>
		WithDefaultProject = 2
	};
}
