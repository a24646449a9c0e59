namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The available template types
	/// </summary>
	public enum TemplateType
	{
		/// <summary>
		/// Values are implicit from 0, so inserting a member renumbers every later one.
		/// </summary>
		Catalog,
		Map,
		LocalScene,
		GlobalScene,
        Untitled
	}
}
