namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Interface for management taksk for in Catalog components.
	/// </summary>
	public interface IItemManagement
	{
		/// <summary>
		/// Check CanDelete before calling Delete.
		/// </summary>
		bool CanDelete();

		void Delete();
	}
}
