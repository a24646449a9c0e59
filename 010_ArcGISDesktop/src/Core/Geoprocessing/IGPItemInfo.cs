namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// Interface that represents the info about a control within the Geoprocessing pane
	/// </summary>
	public interface IGPItemInfo
	{
		/// <summary>
		/// The title of the item
		/// </summary>
		string Title { get; }

		/// <summary>
		/// The item info name
		/// </summary>
		string ItemName { get; }

		/// <summary>
		/// The item info id
		/// </summary>
		string ItemID { get; }

		/// <summary>
		/// The description of the item
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Indicates what type of item this based on the HTML attributes of the item
		/// </summary>
		string ItemType { get; }

		/// <summary>
		/// Is the item valid in the Geoprocessing pane
		/// </summary>
		bool IsValid { get; }

		/// <summary>
		/// Is this a system owned item in the geoprocessing tool tree
		/// </summary>
		bool IsSystem { get; }

		/// <summary>
		/// Is this a portal item
		/// </summary>
		bool IsPortal { get; }

		/// <summary>
		/// Is this a container item
		/// </summary>
		bool IsContainer { get; }

		/// <summary>
		/// Is the item executable
		/// </summary>
		bool IsExecutable { get; }

		/// <summary>
		/// Any limit description
		/// </summary>
		string Limits { get; }

		/// <summary>
		/// Get the category of the item within the geoprocessing pane
		/// </summary>
		/// <returns></returns>
		string GetCategory();

		/// <summary>
		/// Get the catalog path of the item within the Geoprocessing tab
		/// </summary>
		/// <returns></returns>
		string GetPath();

		/// <summary>
		/// Get the geodatabase physical path of the item within the Geoprocessing tab
		/// </summary>
		/// <returns></returns>
		string GetPhysicalPath();

		/// <summary>
		/// Get the container path of the item within the Geoprocessing tab
		/// </summary>
		/// <returns></returns>
		string GetContainerPath();
	}
}
