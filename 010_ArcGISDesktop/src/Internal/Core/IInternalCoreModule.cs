/*
 * Gives internal code one entry point into core module services. These include the operation
 * manager, context menus, sign-on, the options sheet, item creation from an ItemInfoValue, the
 * HTTP manager, document import, favorites, Living Atlas and project history.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalCoreModule
	{
		OperationManager OperationManager { get; }

		ContextMenu GetContextMenu(string menuID);

		SignOn GetSignOn();

		/// <summary>
		/// defaultPageID defaults to an empty string, so a call with no argument names no page.
		/// </summary>
		void ShowOptionsSheet(string defaultPageID = "");

		Item Create(ItemInfoValue value);
		EsriHttpManager GetEsriHttpManager();

		void OnMetadataBackstageOptionChanged(EventArgs metadataEventArgs);
		/// <summary>
		/// One ImportDocument overload takes a filter string and browse environment, the other
		/// takes items already chosen plus import parameters.
		/// </summary>
		Task ImportDocument(string filter, BrowseEnvironment env);
		Task ImportDocument(IEnumerable<Item> items, ImportParameters importParams);

		List<Item> OnlineContainers { get; }

		Item GetContextMenuProjectItem();
		/// <summary>
		/// T appears in neither the parameters nor the return type, so callers must name it
		/// explicitly.
		/// </summary>
		IEnumerable<Item> GetContextMenuProjectItems<T>();
		Item GetContextItem();
		Task RefreshParentAsync(string itemURI);
		ArcGIS.Desktop.Core.FavoritesManager GetFavoritesManager();
		LivingAtlasManager GetLivingAtlasManager();
		void ReSortProjectView(IComparer<Item> comparer);
		void ShowHistory(string controlID);
		IProjectHistoryHost GetHistory();
		CIMPayloadUtil CIMPayloadUtil { get; }
		void ShowOptionsSheetWithProperties(string defaultPageID, Dictionary<string, object> properties);
		SystemFavoritesManager GetSystemFavoritesManager();
	}
}
