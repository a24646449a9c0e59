/*
 * Declares a project's internal surface: its name and ID, item containers looked up by key, path
 * checks, import, item refresh, per-module settings and edit state. Refresh comes in a blocking
 * and an asynchronous form. Module settings are strings stored, read and removed by moduleName
 * through three asynchronous calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalProject
	{
		string Name { get; set; }

		IEnumerable<IProjectItemContainer> ProjectItemContainers { get; }

		IProjectItemContainer GetProjectItemContainer(string key);

		bool ExistsProjectItemContainer(string key);

		Tuple<string, string> GetOnlineItemParentFolderInfo(string Guid);

		bool ExistsProjectItemPath(String path);

		/// <summary>
		/// The nullable return lets this call produce no new ItemInfoValue, which a caller must
		/// handle.
		/// </summary>
		Task<ItemInfoValue?> TryNewProjectItemPathForFileBasedItemsAddCount(
			ItemInfoValue projectItem, string newName, string appendString);

		Task<bool> CloseAsync();

		Task<Tuple<string[], string[], string[][]>> ImportProjectItemAsync(string[] types,
			string[] filePaths,
			ImportParameters parameters,
			CancelableProgressor progressor);

		void RefreshProjectItems(string path);

		Task RefreshProjectItemsAsync(string path);

		Task PutModuleSettingsAsync(string moduleName, string moduleSettings);

		Task<string> GetModuleSettingsAsync(string moduleName);

		Task RemoveModuleSettingsAsync(string moduleName);

		int ID { get; }

		/// <summary>
		/// HasEdits is a nullable bool, so null is a third state beside true and false.
		/// </summary>
		bool? HasEdits { get; }
		void UpdateHasEdits();
		void UpdateIsEditingEnabled();

		string DocVersion { get; }

		string BinaryReferencePath { get; }

		bool ForceRemoveItem(IProjectItem item);
	}
}
