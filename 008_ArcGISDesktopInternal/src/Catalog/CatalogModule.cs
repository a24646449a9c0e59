/*
 * Builds context-menu entries for catalog items at popup time: each DynamicMenu reads the item the
 * context menu was opened on and adds command references, separators or sub-menus only when that
 * item's type, geodatabase registration or traits allow them. Most of the menus first require the
 * active catalog window to have exactly one selected item. The favorites and geodatabase menus
 * also switch framework states that other commands can read. For enterprise geodatabase
 * connections, the properties menu reads the connection's properties asynchronously and sets the
 * geodatabase-connection state from the IS_GEODATABASE entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class OpenDesignViewDomainsDynamicMenu : DynamicMenu
	{
		public OpenDesignViewDomainsDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			// With no catalog window, or with zero or several selected items, the menu stays
			// empty.
			if (pw == null || pw.SelectionCount != 1)
				return;
			// The item is taken from the context-menu source rather than from the window's
			// selection, so the selection count above only gates the menu.
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			if (this.CanViewDomains(item))
				AddReference("esri_DomainsViewButton");
		}
		/// <summary>
		/// Returns true only for a database item whose IsRegisteredWithGDB is exactly true and
		/// whose type traits report CanViewDomains. A null registration value counts as not
		/// registered.
		/// </summary>
		private bool CanViewDomains(Item projectItem)
		{

			if (projectItem != null)
			{
				var _idb = projectItem as IDatabaseItem;
				// The nullable comparison makes both null and false fail the check.
				if ((projectItem is IDatabaseItem) && (_idb.IsRegisteredWithGDB == true))
				{
					//they can do other things so check for those things:
					//e.g. feature class
					bool isFeatureClass = ItemTraits.GetTraits(projectItem.TypeID).Capabilities.CanViewDomains;

					return isFeatureClass;
				}
			}

			return false;
		}
	}

	internal class OpenDesignViewContingentValuesDynamicMenu : DynamicMenu
	{
		public OpenDesignViewContingentValuesDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			if (this.CanViewContingentValues(item))
				AddReference("esri_ContingentValueButton");
		}
		/// <summary>
		/// Same registration test as the domains menu, but it reads the CanViewContingentValues
		/// trait.
		/// </summary>
		private bool CanViewContingentValues(Item projectItem)
		{

			if (projectItem != null)
			{
				var _idb = projectItem as IDatabaseItem;
				if ((projectItem is IDatabaseItem) && (_idb.IsRegisteredWithGDB == true))
				{
					//they can do other things so check for those things:
					//e.g. feature class
					bool isFeatureClass = ItemTraits.GetTraits(projectItem.TypeID).Capabilities.CanViewContingentValues;

					return isFeatureClass;
				}
			}

			return false;
		}
	}

	internal class OpenDesignViewAttributeRulesDynamicMenu : DynamicMenu
	{
		public OpenDesignViewAttributeRulesDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			if (this.CanViewAttributeRules(item))
				AddReference("esri_AttributeRulesViewButton");
		}
		/// <summary>
		/// Same registration test as the domains menu, but it reads the CanViewAttributeRules
		/// trait.
		/// </summary>
		private bool CanViewAttributeRules(Item projectItem)
		{

			if (projectItem != null)
			{
				var _idb = projectItem as IDatabaseItem;
				if ((projectItem is IDatabaseItem) && (_idb.IsRegisteredWithGDB == true))
				{
					//they can do other things so check for those things:
					//e.g. feature class
					bool isFeatureClass = ItemTraits.GetTraits(projectItem.TypeID).Capabilities.CanViewAttributeRules;

					return isFeatureClass;
				}
			}

			return false;
		}
	}

	internal class OpenDesignViewDynamicMenu : DynamicMenu
	{
		public OpenDesignViewDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			if (this.CanOpenDesignView(item))
			{
				AddSeparator();
				AddReference("gdbItemDesignViewMenu");
			}
		}
		/// <summary>
		/// Unlike the sibling menus, this one does not require geodatabase registration; only the
		/// type trait decides.
		/// </summary>
		private bool CanOpenDesignView(Item projectItem)
		{
			if (projectItem == null)
				return false;
			return ItemTraits.GetTraits(projectItem.TypeID).Capabilities.CanOpenDesignView;
		}
	}

	internal class OpenFavoritesPersistDynamicMenu : DynamicMenu
	{
		public OpenFavoritesPersistDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			// Persisted favorites get the remove action and an active state; all others get the
			// add action and an inactive state. This keeps the state and the offered button
			// consistent.
			if (item.FavoriteState == FavoriteStates.Persist_Favorite)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("esri_favoriteItem_isPersisted");
				AddReference("esri_favoriteItemRemoveFromNewProjectButton");
			}
			else
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_favoriteItem_isPersisted");
				AddReference("esri_favoriteItemAddToNewProjectsButton");
			}
		}
	}

	internal class OpenFavoritesGeodatabasePropertyDynamicMenu : DynamicMenu
	{
		public OpenFavoritesGeodatabasePropertyDynamicMenu()
			: base()
		{

		}
		/// <summary>
		/// The menu items are added synchronously, before the await, so the geodatabase-connection
		/// state is set only after the menu has been built.
		/// </summary>
		protected override async void OnPopup()
		{
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			// Only enterprise geodatabase connections get the connection and database property
			// buttons. Any type id containing "serverConnection_" gets the generic properties
			// button.
			if (item.TypeID == "database_egdb")
			{
				AddSeparator();
				AddReference("esri_GDBDatabaseConnectionPropertiesButton");
				AddReference("esri_GDBGeoDatabaseConnectionPropertiesButton");
				AddSeparator();
				AddReference("esri_DatabasePropertiesButton");
				await CheckIsGeoDatabase(item.Path);

			}
			else if (item.TypeID.Contains("serverConnection_"))
			{
				AddSeparator();
				AddReference("esri_projectItemPropertiesButton");

			}
		}

		/// <summary>
		/// Scans the connection's "KEY=VALUE" property strings for IS_GEODATABASE. It activates the
		/// state when the value contains "TRUE" or "true" and deactivates it otherwise. If no entry
		/// matches, or the properties cannot be read, the state is left unchanged.
		/// </summary>
		private async Task CheckIsGeoDatabase(string connectionPath)
		{
			try
			{
				string[] connectionParameterList = null;
				try
				{
					connectionParameterList = await DatabaseConnectionManager.GetDatabaseConnectionPropertiesAsync(connectionPath);
				}
				catch { }

				if (connectionParameterList != null)
				{
					int length = 0;
					int lengthEquals = 0;
					length = connectionParameterList.Count();
					for (int i = 0; i < length; i++)
					{
						lengthEquals = connectionParameterList[i].IndexOf("=");
						if (lengthEquals >= 0)
						{
							// Removing everything from the first '=' on leaves the key. For
							// "IS_GEODATABASE=true", '=' is at index 14, so the key is
							// "IS_GEODATABASE". An entry starting with '=' (index 0) is rejected.
							if (connectionParameterList[i].Remove(lengthEquals, connectionParameterList[i].Length - lengthEquals).Equals("IS_GEODATABASE") && (lengthEquals > 0))
							{
								// The value is the text after the first '='; for the example above
								// it is "true".
								string value = connectionParameterList[i].Remove(0, lengthEquals + 1);
								if (value.Contains("TRUE") || value.Contains("true"))
								{
									ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("esri_projectItem_geoDatabaseConnection");
								}
								else
								{
									ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_projectItem_geoDatabaseConnection");
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}
	}

	internal class LocatorFileDynamicMenu : DynamicMenu
	{
		public LocatorFileDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			// A valid locator file gets the full set of commands, while an invalid one can only be
			// deleted.
			if (item.TypeID == "locator_file")
			{
				if (!item.IsInvalid)
				{
					AddReference("esri_itemInfoAddToProjectButton");
					AddSeparator();
					AddReference("esri_sharing_SharingAsGeocodeServiceContextBtn");
					AddReference("esri_sharing_StageLocatorAsOfflineSDGroupBtn");
					AddSeparator();
					AddReference("esri_core_editCutButton");
					AddReference("esri_core_editCopyButton");
					AddReference("esri_core_editCopyPaths");
					AddSeparator();
					AddReference("esri_core_editDeleteButton");
					AddReference("esri_core_rename");
					AddReference("esri_core_openFileLocation");
					AddSeparator();
					AddReference("esri_projectItemViewMetadata");
					AddReference("esri_projectItemEditMetadata");
					AddSeparator();
					AddReference("esri_mapping_locatorFileLocatorProperties");
				}
				else
				{
					AddReference("esri_core_editDeleteButton");
				}
			}
			else if (item.TypeID == "portal_url_geocodingservice")
			{
				AddReference("esri_itemInfoAddToProjectButton");
				AddReference("esri_core_editDeleteButton");
			}
			else if(item.TypeID == "service_geocoding")
			{
				AddReference("esri_itemInfoAddToProjectButton");
			}
		}
	}

	internal class ManageDynamicMenu : DynamicMenu
	{
		public ManageDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
			if (item == null)
				return;

			if (this.CanManageDynamicMenu(item))
			{
				AddSeparator();
				AddReference("esri_gdbItemManageButton");
			}
		}
		private bool CanManageDynamicMenu(Item projectItem)
		{
			// The module's catalog selection count is checked here as well, so both counts must be
			// one.
			if (projectItem == null || DatabaseModule.CatalogSelectionCount != 1)
				return false;
			var gdbItem = projectItem as GDBItem;
			if (gdbItem == null)
				return false;
			// A null registration value yields false, so the Manage button is hidden.
			return gdbItem.IsRegisteredWithGDB.GetValueOrDefault();
		}
	}

	internal class RegisterWithGdbDynamicMenu : DynamicMenu
	{
		public RegisterWithGdbDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBItem;
			if (item == null)
				return;

			// Registration is offered only for items that are not yet registered and that are
			// geodatabase connections. A null in either flag counts as false.
			if (!item.IsRegisteredWithGDB.GetValueOrDefault())
			{
				if (item.IsGeodatabaseConnection.GetValueOrDefault())
				{
					AddSeparator();
					AddReference("esri_RegisterWithGdbButton");
				}
			}
		}
	}
}
