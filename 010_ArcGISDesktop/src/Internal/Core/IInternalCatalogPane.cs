namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// this interface is used to update a binding in the plugin
	/// </summary>
	public interface IInternalCatalogPane
	{
		/// <summary>
		/// plugin for the catalog display style
		/// </summary>
		object ActiveCatalogStylePlugIn { get; set; }
	}	
}
