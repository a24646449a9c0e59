/*
 * Declares project item management keyed by container type and path: adding, repathing, renaming,
 * and reading or updating an item's data string. Except for the two AddProjectItem overloads, each
 * operation comes as a synchronous and an asynchronous pair with matching parameters.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalGISProjectItem
	{
		bool AddProjectItem(string containerType, string path, string name, string data);

		bool AddProjectItem(IProjectItem item, ImportParameters parameters);

		bool RepathProjectItem(ItemInfoValue itemInfoValue, string newPath);
		Task<bool> RepathProjectItemAsync(ItemInfoValue itemInfoValue, string newPath);
		void RenameProjectItem(string containerType, string path, string name);
		Task RenameProjectItemAsync(string containerType, string path, string name);
		Task UpdateProjectItemDataAsync(string containerType, string path, string data);
		void UpdateProjectItemData(string containerType, string path, string data);
		Task<string> GetProjectItemDataAsync(string containerType, string path);
		string GetProjectItemData(string containerType, string path);
	}	
}
