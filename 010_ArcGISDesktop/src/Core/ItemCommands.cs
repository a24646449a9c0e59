/*
 * Builds the "New" and "Import" context menus for catalog items and runs the item commands for
 * rename, alias, add to project, add to favorites, open file location and remove from project.
 * Each menu finds its target the same way. It takes the selected item and falls back to the root
 * project view model when nothing is selected. It then switches on that item's type ID to choose
 * which command references to add, or whether to enable the menu. The whitespace variants clear
 * the catalog selection before building, so they always build the project-level menu. Most
 * commands check the selection state in OnUpdate and, in OnClick, act on the active catalog
 * window's selection. The project and removal operations run through the shared operation manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Threading;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Dynamic "New" menu whose entries depend on the type of the selected catalog item. Its popup
	/// content and its enabled state are computed separately, and each time they re-read the
	/// current selection.
	/// </summary>
	internal class NewItemsDynamicMenu : BaseDynamicMenu
	{
		protected internal override void OnPopup()
		{
			CreateMenuItems();
		}
		/// <summary>
		/// Adds nothing when no item can be found, when the type ID is null or when the type ID is
		/// not listed. In those cases the menu pops up empty.
		/// </summary>
		private void CreateMenuItems()
		{
			// The project view model is the fallback target when nothing is selected, so a click
			// on empty catalog space still yields project-level entries for whatever type ID that
			// view model reports.
			ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(true, true);
			if (selectedItem == null)
			{
				ProjectVM projectVM = GetCurrentRootProjectDockPaneVM();
				if (projectVM != null)
				{
					selectedItem = projectVM;
				}
			}
			if (selectedItem != null)
			{
				string itemTypeID = selectedItem.ItemTypeID;
				if (itemTypeID != null)
				{
					switch (itemTypeID)
					{
						// The project root gets the broadest menu: creation commands grouped by
						// separators into project items, data and tool containers, server and
						// cloud connections, and the remaining connection types.
						case "project_browse_place_project":
							this.AddReference("esri_core_NewMaps");
							this.AddReference("esri_layouts_gallery");
							this.AddReference("esri_reports_projectContainer_NewReport");
							this.AddReference("esri_presentations_newPresentationButton");
							this.AddReference("esri_tasks_NewProjectTaskItem");
							this.AddReference("esri_knowledgeGraph_newKnowledgeGraphInvestigation");
							this.AddSeparator();
							this.AddReference("esri_core_NewDatabases");
							this.AddReference("esri_core_NewToolboxes");
							this.AddReference("esri_CreateSAModelButton_onContextMenu");
							this.AddReference("esri_CreateSACompareButton_onContextMenu");
							this.AddReference("esri_pnotebook_AddOpenNewNotebook", ArcGIS.Desktop.Internal.Core.Properties.Resources.NewNotebook, null);
							this.AddReference("esri_mapping_newStyleButton");
							this.AddReference("esri_mapping_newMobileStyleButton");
							this.AddSeparator();
							this.AddReference("esri_coreNewServer");
							this.AddReference("esri_projectItemAddNewACSConnection");
							this.AddReference("esri_projectItemNewSTACConnection");
							this.AddReference("esri_projectItemAddNewBIMConnection");
							this.AddSeparator();
							this.AddReference("esri_projectItemCreateStatisticalDataCollectionButton");
							this.AddReference("esri_bdc_newBigDataConnectionButton");
							this.AddReference("esri_workflow_workflowConnectionButton");
							this.AddSeparator();
							this.AddReference("esri_CreateNewLocatorButton_onContextMenu");
							return;
						case "esri_browsePlaces_Favorites":
							this.AddReference("esri_geodatabase_newGeoDatabaseToFavoritesButton");
							this.AddReference("esri_geodatabase_databaseConnectionToFavoritesButton");
							this.AddReference("esri_geodatabase_newToolboxToFavoritesButton");
							this.AddReference("esri_mapping_AGSConnectionToFavoritesButton");
							this.AddReference("esri_mapping_WCSConnectionToFavoritesButton");
							this.AddReference("esri_mapping_WFSConnectionToFavoritesButton");
							this.AddReference("esri_mapping_OGCAPIConnectionToFavoritesButton");
							this.AddReference("esri_mapping_WMSConnectionToFavoritesButton");
							this.AddReference("esri_mapping_WMTSConnectionToFavoritesButton");
							this.AddReference("esri_geodatabase_newStyleToFavoritesButton");
							return;
						case "Map":
							this.AddReference("esri_mapping_newMapButton");
							this.AddReference("esri_mapping_newSceneButton");
							this.AddReference("esri_mapping_newLocalSceneButton");
							this.AddReference("esri_mapping_newStereoMapButton");
							this.AddReference("esri_mapping_newBasemapButton");
							return;
						case "Layout":
							this.AddReference("esri_layouts_gallery");
							return;
						case "Report":
							this.AddReference("esri_reports_projectContainer_NewReport");
							return;
						case "Task":
							this.AddReference("esri_tasks_NewProjectTaskItem");
							return;
						case "database_fgdb":
						case "database_egdb":
						case "database_mgdb":
							this.AddReference("esri_GDBCreateFeatureDatasetButton");
							this.AddReference("esri_GDBCreateFeatureClassButton");
							this.AddReference("esri_GDBCreateAnnotationFeatureClassButton");
							this.AddReference("esri_GDBCreateTableButton");
							this.AddReference("esri_GDBCreateDatabaseViewButton");
							this.AddReference("esri_GDBCreateRelationshipClassButton");
							this.AddReference("esri_GDBCreateRasterDatasetButton");
							this.AddReference("esri_GDBCreateMosaicDatasetButton");
							this.AddReference("esri_GDBCreateTrajectoryDatasetButton");
							this.AddReference("esri_GDBCreateCatalogDatasetButton");
							this.AddReference("esri_GDBCreateNewToolboxButton");
							return;
						case "GDB":
							this.AddReference("esri_geodatabase_newGeoDatabaseButton");
							this.AddReference("esri_geodatabase_newMobileGeoDatabaseButton");
							this.AddReference("esri_geodatabase_databaseConnectionButtonOnContextMenu");
							this.AddReference("esri_geodatabase_newOLEDBConnectionButton");
							this.AddReference("esri_GDBCreateNewGeoPackageButton_contextmenu");
							return;
						case "dataset_fgdb":
						case "dataset_egdb":
						case "dataset_mgdb":
							this.AddReference("esri_GDBCreateFeatureClassButton");
							this.AddReference("esri_GDBCreateRelationshipClassButton");
							this.AddReference("esri_GDBCreateAnnotationFeatureClassButton");
							this.AddReference("esri_GDBCreateTopologyButton");
							this.AddReference("esri_GDBCreateNetworkDatasetButton");
							this.AddReference("esri_GDBCreateParcelFabricButton");
							// For "dataset_fgdb" there are seven entries, the six above plus the
							// terrain button. For "dataset_egdb" or "dataset_mgdb" the code breaks
							// out with only the six.
							if (selectedItem.ItemTypeID != "dataset_mgdb" && selectedItem.ItemTypeID != "dataset_egdb")
							{
								this.AddReference("esri_analyst3D_CreateTerrainDatasetButton");
								return;
							}
							break;
						case "GP":
							this.AddReference("esri_geoprocessing_newToolboxButton_atbx");
							this.AddReference("esri_geoprocessing_newPythonToolboxButton");
							return;
						case "Notebook":
							this.AddReference("esri_GDBCreateNewPythonNotebookButton");
							return;
						case "toolbox_fgdb":
						case "toolbox_egdb":
						case "toolbox_mgdb":
						case "toolbox":
						case "toolset":
							this.AddReference("esri_geoprocessing_Add_ModelTool");
							this.AddReference("esri_geoprocessing_Add_ScriptTool");
							this.AddReference("esri_geoprocessing_Add_Toolset");
							return;
						case "ServerConnection":
							this.AddReference("esri_projectItemAddAGSConnection");
							this.AddReference("esri_projectItemAddWCSConnection");
							this.AddReference("esri_projectItemAddWFSConnection");
							this.AddReference("esri_projectItemAddOGCAPIConnection");
							this.AddReference("esri_projectItemAddWMSConnection");
							this.AddReference("esri_projectItemAddWMTSConnection");
							return;
						case "Style":
							this.AddReference("esri_mapping_newStyleButton");
							this.AddReference("esri_mapping_newMobileStyleButton");
							return;
						case "web_style":
						case "core_style":
						case "file_stylx":
						case "personal_style":
							// Style items get symbol and style-element creation commands only when
							// the active catalog window is both an IProjectVM and an IProjectView.
							// In any other window they fall back to the two new-style buttons.
							IProjectWindow activePane = Project.GetActiveCatalogWindow();
							if (activePane is IProjectVM && activePane is IProjectView)
							{
								this.AddReference("esri_mapping_newPointSymbol");
								this.AddReference("esri_mapping_newLineSymbol");
								this.AddReference("esri_mapping_newPolygonSymbol");
								this.AddReference("esri_mapping_newMeshSymbol");
								this.AddReference("esri_mapping_newTextSymbol");
								this.AddReference("esri_mapping_newDimensionStyle");
								this.AddReference("esri_mapping_newStandardLabelPlacement");
								this.AddReference("esri_mapping_newMaplexLabelPlacement");
								this.AddReference("esri_mapping_newColor");
								this.AddReference("esri_mapping_newColorScheme");
								return;
							}
							this.AddReference("esri_mapping_newStyleButton");
							this.AddReference("esri_mapping_newMobileStyleButton");
							return;
						case "folder_general":
							this.AddReference("esri_core_newFolderButton");
							this.AddReference("esri_GDBCreateNewFileGeodatabaseButton");
							this.AddReference("esri_GDBCreateNewMobileGeodatabaseButton");
							this.AddReference("esri_knowledgeGraphNewFileKnowledgeGraphButton");
							this.AddReference("esri_GDBCreateNewToolboxAtbxButtonInFolder");
							this.AddReference("esri_GDBCreateNewPythonToolboxButtonInFolder");
							this.AddReference("esri_GDBCreateNewPythonNotebookButtonInFolder");
							this.AddReference("esri_GDBCreateNewLasDatasetButton");
							this.AddReference("esri_GDBCreateNewGeoPackageButton");
							this.AddReference("esri_GDBShapeFileButton");
							this.AddReference("esri_CreateSAModelButton");
							this.AddReference("esri_CreateNewLocatorButton");
							return;
						case "esri_browsePlaces_Online_UserContent":
							this.AddReference("esri_core_newFolderButton");
							return;
						case "CloudStorageConnections":
							this.AddReference("esri_projectItemAddNewACSConnection");
							return;
						case "database_sqlite":
							this.AddReference("esri_GDBCreateFeatureClassButton");
							this.AddReference("esri_GDBCreateTableButton");
							return;
						case "BimCloudContainer":
							this.AddReference("esri_projectItemAddNewBIMConnection");
							return;
						case "KnowledgeGraph":
							this.AddReference("esri_knowledgeGraph_newKnowledgeGraphInvestigation");
							return;
						case "BigDataContainer":
							this.AddReference("esri_bdc_newBigDataConnectionButton");
							return;
						case "SAM":
							this.AddReference("esri_CreateSAModelButton_onContextMenu");
							return;
						case "SAC":
							this.AddReference("esri_CreateSACompareButton_onContextMenu");
							return;
						case "LocatorsConnection":
							this.AddReference("esri_CreateNewLocatorButton_onContextMenu");
							return;
						default:
							break;
					}
				}
			}
		}
		/// <summary>
		/// Enables the menu only for the type IDs listed below. The list is kept apart from the
		/// switch in CreateMenuItems, so a new type must be added in both places to get a
		/// populated, enabled menu.
		/// </summary>
		protected internal override void OnUpdate()
		{
			// The context check comes first. The selection lookup runs only when the framework
			// context already allows the menu.
			bool enabled = this.IsContextCorrect();
			if (enabled)
			{
				ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(true, true);
				if (selectedItem == null)
				{
					ProjectVM projectVM = GetCurrentRootProjectDockPaneVM();
					if (projectVM != null)
					{
						selectedItem = projectVM;
					}
				}
				if (selectedItem != null)
				{
					string itemTypeID = selectedItem.ItemTypeID;
					// A null or unlisted type ID falls to the default case and disables the menu.
					switch (itemTypeID)
					{
						case "project_browse_place_project":
						case "esri_browsePlaces_Favorites":
						case "esri_browsePlaces_Online_UserContent":
						case "Map":
						case "GDB":
						case "SAM":
						case "SAC":
						case "Layout":
						case "Report":
						case "Task":
						case "database_fgdb":
						case "database_egdb":
						case "database_mgdb":
						case "database_sqlite":
						case "dataset_fgdb":
						case "toolbox_fgdb":
						case "dataset_egdb":
						case "toolbox_egdb":
						case "dataset_mgdb":
						case "toolbox_mgdb":
						case "GP":
						case "Notebook":
						case "toolbox":
						case "toolset":
						case "ServerConnection":
						case "BigDataContainer":
						case "CloudStorageConnections":
						case "Style":
						case "core_style":
						case "file_stylx":
						case "personal_style":
						case "folder_general":
						case "KnowledgeGraph":
						case "web_style":
						case "folder_wellknownchild":
						case "BimCloudContainer":
						case "LocatorsConnection":
							enabled = true;
							break;
						default:
							enabled = false;
							break;
					}
				}
				else
				{
					enabled = false;
				}
			}
			this.Enabled = enabled;
		}
	}
	/// <summary>
	/// Variant for the context menu on empty catalog space. The target there is the project itself
	/// rather than a selected item.
	/// </summary>
	internal class NewItemsDynamicMenuForCatalogDockPaneWhitespaceContextMenu : NewItemsDynamicMenu
	{
		protected internal override void OnPopup()
		{
			// Clearing the selection before the base popup makes GetSelectedItem return nothing,
			// so CreateMenuItems falls back to the root project view model. Without this, a stale
			// selection would decide the entries.
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow != null)
			{
				activeCatalogWindow.ClearSelection();
			}
			base.OnPopup();
		}
		/// <summary>
		/// Skips the type-ID check entirely. The menu is enabled whenever the context is correct
		/// and a root project view model exists.
		/// </summary>
		protected internal override void OnUpdate()
		{
			bool enabled = this.IsContextCorrect();
			if (enabled && GetCurrentRootProjectDockPaneVM() == null)
			{
				enabled = false;
			}
			this.Enabled = enabled;
		}
	}
	/// <summary>
	/// Dynamic "Import" menu. It follows the same selection-fallback pattern as the "New" menu,
	/// with its own set of type IDs and import command references.
	/// </summary>
	internal class ImportItemsDynamicMenu : BaseDynamicMenu
	{
		protected internal override void OnPopup()
		{
			CreateMenuItems();
		}
		private void CreateMenuItems()
		{
			ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(true, true);
			if (selectedItem == null)
			{
				ProjectVM projectVM = GetCurrentRootProjectDockPaneVM();
				if (projectVM != null)
				{
					selectedItem = projectVM;
				}
			}
			if (selectedItem != null)
			{
				string itemTypeID = selectedItem.ItemTypeID;
				if (itemTypeID != null)
				{
					switch (itemTypeID)
					{
						case "project_browse_place_project":
							this.AddReference("esri_layouts_importMap");
							this.AddReference("esri_layouts_importLayout");
							this.AddReference("esri_reports_projectContainer_importReportFile");
							this.AddReference("esri_presentations_importPresentationButton");
							this.AddReference("esri_tasks_ImportTaskFile");
							this.AddReference("esri_mapping_importStyleRibbonButton");
							return;
						case "Map":
							this.AddReference("esri_layouts_importMap");
							return;
						case "Layout":
							this.AddReference("esri_layouts_importLayout");
							return;
						case "Report":
							this.AddReference("esri_reports_projectContainer_importReportFile");
							return;
						case "Presentation":
							this.AddReference("esri_presentations_importPresentationButton");
							return;
						case "Task":
							this.AddReference("esri_tasks_ImportTaskFile");
							return;
						case "Style":
							this.AddReference("esri_mapping_importStyleRibbonButton");
							return;
						// "database_fgdb" and "database_egdb" put a separator before the XML
						// workspace import. "database_mgdb" and "database_sqlite" list the same
						// five imports with no separator.
						case "database_fgdb":
						case "database_egdb":
							this.AddReference("esri_GDBImportFeatureClassButton");
							this.AddReference("esri_GDBImportFeatureClassesButton");
							this.AddReference("esri_GDBImportTableButton");
							this.AddReference("esri_GDBImportTablesButton");
							this.AddSeparator();
							this.AddReference("esri_GDBImportXMLWorkspaceDocumentsButton");
							return;
						case "dataset_fgdb":
						case "dataset_egdb":
						case "dataset_mgdb":
							this.AddReference("esri_GDBImportFeatureClassButton");
							this.AddReference("esri_GDBImportFeatureClassesButton");
							return;
						case "database_mgdb":
						case "database_sqlite":
							this.AddReference("esri_GDBImportFeatureClassButton");
							this.AddReference("esri_GDBImportFeatureClassesButton");
							this.AddReference("esri_GDBImportTableButton");
							this.AddReference("esri_GDBImportTablesButton");
							this.AddReference("esri_GDBImportXMLWorkspaceDocumentsButton");
							return;
						default:
							break;
					}
				}
			}
		}
		/// <summary>
		/// Must stay consistent with the switch in CreateMenuItems, because an enabled type with no
		/// case there would pop up empty.
		/// </summary>
		protected internal override void OnUpdate()
		{
			bool enabled = this.IsContextCorrect();
			if (enabled)
			{
				ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(true, true);
				if (selectedItem == null)
				{
					ProjectVM projectVM = GetCurrentRootProjectDockPaneVM();
					if (projectVM != null)
					{
						selectedItem = projectVM;
					}
				}
				if (selectedItem != null)
				{
					string itemTypeID = selectedItem.ItemTypeID;
					switch (itemTypeID)
					{
						case "project_browse_place_project":
						case "Map":
						case "Layout":
						case "Report":
						case "Presentation":
						case "Task":
						case "Style":
						case "database_fgdb":
						case "database_egdb":
						case "database_mgdb":
						case "database_sqlite":
						case "dataset_fgdb":
						case "dataset_egdb":
						case "dataset_mgdb":
							enabled = true;
							break;
						default:
							enabled = false;
							break;
					}
				}
				else
				{
					enabled = false;
				}
			}
			this.Enabled = enabled;
		}
	}
	/// <summary>
	/// Import counterpart of the whitespace "New" menu. It clears the selection before popup so the
	/// project-level import entries are shown.
	/// </summary>
	internal class ImportItemsDynamicMenuForCatalogDockPaneWhitespaceContextMenu : ImportItemsDynamicMenu
	{
		protected internal override void OnPopup()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow != null)
			{
				activeCatalogWindow.ClearSelection();
			}
			base.OnPopup();
		}
		protected internal override void OnUpdate()
		{
			bool enabled = this.IsContextCorrect();
			if (enabled && GetCurrentRootProjectDockPaneVM() == null)
			{
				enabled = false;
			}
			this.Enabled = enabled;
		}
	}
	/// <summary>
	/// Rename command. It is enabled only for a single, valid, non-fetching item that is neither a
	/// place nor a project item container.
	/// </summary>
	internal class RenameCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			if (CoreModule.Current.IsSingleItemSelected())
			{
				ItemBaseVM selectedItem = base.GetSelectedItem();
				if (selectedItem != null && selectedItem.GraphItem != null && !selectedItem.IsInvalid)
				{
					Item cacheItem = selectedItem.GraphItem.CacheItem;
					IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
					// The checks run in order. Fetching items, places and containers are rejected
					// first. Then, in any window other than the project pane or browse dialog, an
					// item with a non-empty alias is rejected. Only items that pass both reach
					// CanRenameItem.
					if (cacheItem.IsFetching || cacheItem is ItemPlace || cacheItem is IProjectItemContainer)
					{
						enabled = false;
					}
					else if (!(activeCatalogWindow is ProjectPaneVM) && !(activeCatalogWindow is BrowseDialogVM) && !string.IsNullOrEmpty(cacheItem.Alias))
					{
						enabled = false;
					}
					else
					{
						enabled = CoreModule.Current.CanRenameItem(selectedItem);
					}
				}
			}
			this.Enabled = enabled;
		}
		/// <summary>
		/// The rename is handed to the active catalog window, which acts on its own current
		/// selection. With no active catalog window the click does nothing.
		/// </summary>
		protected internal override void OnClick()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null)
			{
				return;
			}
			activeCatalogWindow.RenameSelectedItem();
		}
	}
	/// <summary>
	/// Sets an alias on a "folder_general" item. The folder's parent must be a project item
	/// container or a favorites place.
	/// </summary>
	internal class RenameAliasCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			if (CoreModule.Current.IsSingleItemSelected())
			{
				ItemBaseVM selectedItem = base.GetSelectedItem();
				if (selectedItem != null && selectedItem.GraphItem != null && !selectedItem.IsInvalid)
				{
					Item cacheItem = selectedItem.GraphItem.CacheItem;
					if (!cacheItem.IsFetching && !(cacheItem is ItemPlace) && !(cacheItem is IProjectItemContainer) && cacheItem.TypeID == "folder_general" && (selectedItem.GraphItem.IsParentProjectItemContainer || selectedItem.GraphItem.IsParentFavoritesPlace))
					{
						enabled = true;
					}
				}
			}
			this.Enabled = enabled;
		}
		protected internal override void OnClick()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null)
			{
				return;
			}
			activeCatalogWindow.RenameAliasSelectedItem();
		}
	}
	/// <summary>
	/// Removes an alias. This is narrower than the alias rename: the parent must be a project item
	/// container, not a favorites place, and the folder must already have a non-empty alias.
	/// </summary>
	internal class RemoveAliasCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			if (CoreModule.Current.IsSingleItemSelected())
			{
				ItemBaseVM selectedItem = base.GetSelectedItem();
				if (selectedItem != null && selectedItem.GraphItem != null && !selectedItem.IsInvalid)
				{
					Item cacheItem = selectedItem.GraphItem.CacheItem;
					if (!cacheItem.IsFetching && !(cacheItem is ItemPlace) && !(cacheItem is IProjectItemContainer) && cacheItem.TypeID == "folder_general" && selectedItem.GraphItem.IsParentProjectItemContainer && !string.IsNullOrEmpty(cacheItem.Alias))
					{
						enabled = true;
					}
				}
			}
			this.Enabled = enabled;
		}
		protected internal override void OnClick()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null)
			{
				return;
			}
			activeCatalogWindow.RemoveAliasSelectedItem();
		}
	}
	/// <summary>
	/// Adds the catalog selection to the project one item at a time, each through an operation run
	/// by the shared operation manager.
	/// </summary>
	internal class AddToProjectCmd : BaseCmd
	{
		protected internal override void OnClick()
		{
			// The asynchronous add is started without awaiting, so OnClick returns before the
			// items are added.
			Util.NonAwaitCall(() => this.AddProjectItems());
		}
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			// With a context item, the command looks up the project container for that item's
			// type. It is enabled only if that container exists, does not already hold the item,
			// and CanAddItemToProject agrees. Without a valid context item it uses the module-wide
			// CanAddToProject flag.
			ItemBaseVM contextItem = base.GetContextItem();
			if (contextItem != null && contextItem.GraphItem != null && !contextItem.IsInvalid)
			{
				Item cacheItem = contextItem.GraphItem.CacheItem;
				string containerType = ItemCacheFactory.Current.GetContainerType(contextItem.ItemTypeID);
				IProjectItemContainer projectItemContainer = ItemCacheFactory.Current.GetProjectItemContainer2(containerType);
				if (projectItemContainer != null)
				{
					Item item = projectItemContainer as Item;
					if (!CoreModule.Current.ProjectItemExists(item, cacheItem))
					{
						enabled = CoreModule.Current.CanAddItemToProject(contextItem.GraphItem.CacheItem);
					}
				}
			}
			else
			{
				enabled = CoreModule.Current.CanAddToProject;
			}
			this.Enabled = enabled;
		}
		/// <summary>
		/// Awaits each item before starting the next, so the add operations reach the operation
		/// manager in selection order.
		/// </summary>
		internal async Task AddProjectItems()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null)
			{
				return;
			}
			IEnumerable<Item> selectedItems = activeCatalogWindow.SelectedItems;
			if (selectedItems != null)
			{
				foreach (Item current in selectedItems)
				{
					await this.AddProjectItemOp(current);
				}
			}
			// Selection observers are notified after all adds finish. The active window is passed
			// as null when it is not an IProjectWindow.
			CoreModule.Current.NotifySelectionChanged(FrameworkApplication.ActiveWindow as IProjectWindow, false);
		}
		/// <summary>
		/// Only non-null IProjectItem instances are added; any other item is skipped without error.
		/// </summary>
		private async Task AddProjectItemOp(Item item)
		{
			if (item != null && item is IProjectItem)
			{
				// The type comparison ignores case. For locators, subscribers to the adding event
				// can set Cancel, and a cancelled locator is skipped while the caller's loop goes
				// on to the next item.
				if (string.Compare(item.Type, "Locator", true) == 0)
				{
					LocatorAddingEventArgs e = new LocatorAddingEventArgs();
					await LocatorAddingEvent.PublishAsync(e);
					if (e.Cancel)
					{
						return;
					}
				}
				AddProjectItemOperation op = new AddProjectItemOperation(item);
				await CoreModule.OperationManager.DoAsync(op);
			}
		}
	}
	/// <summary>
	/// Adds the active catalog window's selection to favorites. Enablement is per context item, or
	/// the module-wide flag when there is no valid context item.
	/// </summary>
	internal class AddToFavoritesCmd : BaseCmd
	{
		protected internal override void OnClick()
		{
			this.AddItems();
		}
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			ItemBaseVM contextItem = base.GetContextItem();
			if (contextItem != null && contextItem.GraphItem != null && !contextItem.IsInvalid)
			{
				enabled = CoreModule.Current.CanAddFavorite(contextItem.GraphItem.CacheItem);
			}
			else
			{
				enabled = CoreModule.Current.CanAddToFavorites;
			}
			this.Enabled = enabled;
		}
		private void AddItems()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null)
			{
				return;
			}
			IEnumerable<Item> selectedItems = activeCatalogWindow.SelectedItems;
			CoreModule.Current.AddFavorite(selectedItems, false, -1);
		}
	}
	/// <summary>
	/// Opens an item's location. The work runs on a background task, and the enabled state comes
	/// from a static flag set elsewhere.
	/// </summary>
	internal class OpenFileLocationCmd : BaseCmd
	{
		/// <summary>
		/// Shared by all instances and set only by UpdateCanOpenFileLocation. It keeps the button
		/// disabled until that method has run for a qualifying item.
		/// </summary>
		private static bool _isEnabled;
		protected internal override void OnClick()
		{
			ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(false, true);
			if (selectedItem != null)
			{
				OpenFileLocationCmd.OpenFileLocation(selectedItem);
			}
		}
		/// <summary>
		/// A null item returns at once. Otherwise the lookup and the launch run at high priority on
		/// a background task, and errors are written to the event log instead of being thrown.
		/// </summary>
		internal static void OpenFileLocation(ItemBaseVM itemVM)
		{
			if (itemVM == null)
			{
				return;
			}
			BackgroundTask.Run(TaskPriority.high, delegate
			{
				ItemBaseVM itemBaseVM = itemVM;
				// In the browse dialog or the project pane, the parent view model shows the busy
				// state instead of the item itself. If that parent is not an ItemBaseVM, no busy
				// state is shown.
				ContentRootVM contentRootVM = itemVM.RootVM as ContentRootVM;
				if (contentRootVM != null && (contentRootVM.MainVM is BrowseDialogVM || contentRootVM.MainVM is ProjectPaneVM))
				{
					itemBaseVM = (itemVM.Parent as ItemBaseVM);
				}
				if (itemBaseVM != null)
				{
					itemBaseVM.IsBusy = true;
				}
				string path = null;
				try
				{
					// A well-formed absolute URI hyperlink takes priority and is opened through
					// the shell. The file-system checks below run only when there is no such
					// hyperlink.
					path = itemVM.Hyperlink;
					if (!string.IsNullOrEmpty(path) && Uri.IsWellFormedUriString(path, UriKind.Absolute))
					{
						Process.Start(new ProcessStartInfo
						{
							FileName = path,
							UseShellExecute = true
						});
					}
					else
					{
						path = itemVM.BreadcrumbPath;
						if (itemVM.ItemTypeID == "folder_lnk")
						{
							// Link folders use the catalog path of their cached item rather than
							// the breadcrumb path. The null-conditional chain gives a null path if
							// the graph item is missing, and the empty-path check below then skips
							// opening.
							path = itemVM?.GraphItem?.CacheItem.ItemInfoValue.catalogPath;
						}
						if (!string.IsNullOrEmpty(path))
						{
							// openHyperlink opens the item's hyperlink through the shell. showInFileBrowser shows the
							// path in the system file browser. When neither is set, nothing opens.
							bool openHyperlink = false;
							bool showInFileBrowser = false;
							// Known folder types open their hyperlink instead of the browser, but
							// only when the path is an existing directory.
							if ((itemVM.ItemTypeID == "folder_general" || itemVM.ItemTypeID == "folder_wellknown" || itemVM.ItemTypeID == "folder_wellknownchild" || itemVM.ItemTypeID == "folder_lnk") && Directory.Exists(path))
							{
								openHyperlink = true;
							}
							else if (itemVM.ItemTypeID.StartsWith("bimCloud") && itemVM.ItemTypeID != "bimCloud_connection")
							{
								// For bimCloud items other than the connection itself, the
								// hyperlink is opened only when the path is not an existing file.
								// When it is a file, nothing opens.
								if (!File.Exists(path))
								{
									openHyperlink = true;
								}
							}
							else if (itemVM.ItemTypeID == "database_fgdb" || itemVM.ItemTypeID == "shapefile_network" || itemVM.ItemTypeID == "tin_dataset")
							{
								// These types are shown in the file browser only when the path is
								// a directory. An existing file at that path shows nothing.
								if (Directory.Exists(path))
								{
									showInFileBrowser = true;
								}
							}
							else if (itemVM.ItemTypeID == "raster_file_general")
							{
								// A general raster file can be either a directory or a file, so
								// both checks are accepted.
								if (Directory.Exists(path) || File.Exists(path))
								{
									showInFileBrowser = true;
								}
							}
							else if (File.Exists(path))
							{
								showInFileBrowser = true;
							}
							if (openHyperlink)
							{
								string hyperlink = itemVM.Hyperlink;
								if (!string.IsNullOrEmpty(hyperlink))
								{
									Process.Start(new ProcessStartInfo
									{
										FileName = hyperlink,
										UseShellExecute = true
									});
								}
							}
							else if (showInFileBrowser)
							{
								CoreUtil.ShowFileInBrowser(path);
							}
						}
					}
				}
				catch
				{
					// The error is logged with the last path tried, which may be the hyperlink,
					// the breadcrumb path or null.
					string message = string.Format("Error opening folder for : {0}.", path);
					ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, message, false);
				}
				// The busy flag is reset after the try/catch, so it is cleared whether or not the
				// open failed.
				if (itemBaseVM != null)
				{
					itemBaseVM.IsBusy = false;
				}
			}, BackgroundProgressor.None, TaskContinuationOptions.None);
		}
		/// <summary>
		/// Recomputes the shared enabled flag for one item. Every valid item with a graph item is
		/// enabled except a "raster_file_general" that sits under a "cloudStorageConnection_acs"
		/// item.
		/// </summary>
		internal static void UpdateCanOpenFileLocation(ItemBaseVM itemVM)
		{
			bool enabled = false;
			if (itemVM != null && itemVM.GraphItem != null && !itemVM.IsInvalid)
			{
				if (itemVM.ItemTypeID == "raster_file_general")
				{
					enabled = true;
					// Walks up through ItemBaseVM parents. For example, with raster → folder →
					// "cloudStorageConnection_acs", the third step finds the connection and
					// disables the command. The walk stops at the first parent that is not an
					// ItemBaseVM.
					for (ItemBaseVM itemBaseVM = itemVM.Parent as ItemBaseVM; itemBaseVM != null; itemBaseVM = (itemBaseVM.Parent as ItemBaseVM))
					{
						if (itemBaseVM.ItemTypeID == "cloudStorageConnection_acs")
						{
							enabled = false;
							break;
						}
					}
				}
				else
				{
					enabled = true;
				}
			}
			OpenFileLocationCmd._isEnabled = enabled;
		}
		/// <summary>
		/// Only reflects the cached flag. If UpdateCanOpenFileLocation is not called when the
		/// selection changes, this shows the state of the previous item.
		/// </summary>
		protected internal override void OnUpdate()
		{
			this.Enabled = OpenFileLocationCmd._isEnabled;
		}
	}
	/// <summary>
	/// Marks the selection to be added to new projects. Items under the system favorites are always
	/// disabled.
	/// </summary>
	internal class AddItemToNewProjectsCmd : BaseCmd
	{
		protected internal override void OnClick()
		{
			CoreModule.Current.AddFavorite(true);
		}
		protected internal override void OnUpdate()
		{
			bool enabled = false;
			ItemBaseVM contextItem = base.GetContextItem();
			// The null-conditional operator makes a missing context item fall through to the
			// module-wide check rather than disable the command here.
			if (contextItem?.Parent is SystemFavoritesVM)
			{
				this.Enabled = false;
				return;
			}
			if (contextItem != null && contextItem.GraphItem != null && !contextItem.IsInvalid)
			{
				enabled = CoreModule.Current.CanAddItemToProjectFavorites(contextItem.GraphItem.CacheItem);
			}
			else
			{
				enabled = CoreModule.Current.CanAddProjectItemToNewProjects;
			}
			this.Enabled = enabled;
		}
	}
	/// <summary>
	/// Removes selected items from the project, or from favorites when they sit under a favorites
	/// place. Its enabled state comes entirely from CanRemoveFromProject.
	/// </summary>
	internal class RemoveProjectItemCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			this.Enabled = CoreModule.Current.CanRemoveFromProject;
		}
		/// <summary>
		/// The handler is async void, so the removals finish after OnClick returns, and an
		/// exception here is not seen by the caller.
		/// </summary>
		protected internal override async void OnClick()
		{
			IProjectWindow projectWindow = Project.GetActiveCatalogWindow();
			if (projectWindow != null && projectWindow.SelectionCount != 0)
			{
				List<GraphItem> selectedGraphItems = null;
				// Graph items come from the project table of contents, the project dock pane, or,
				// failing both, the catalog view model. The first match wins.
				if (projectWindow is ProjectPaneVM.ProjectTOCVM)
				{
					selectedGraphItems = (projectWindow as ProjectPaneVM.ProjectTOCVM).GetSelectedGraphItems();
				}
				else if (projectWindow is ProjectDockPaneVM)
				{
					selectedGraphItems = (projectWindow as ProjectDockPaneVM).GetSelectedGraphItems();
				}
				else
				{
					CatalogViewModel catalogVM = base.GetCatalogVM();
					if (catalogVM != null)
					{
						selectedGraphItems = catalogVM.GetSelectedGraphItems();
					}
				}
				if (selectedGraphItems != null)
				{
					foreach (GraphItem current in selectedGraphItems)
					{
						if (current != null && current.CacheItem != null)
						{
							Item item = current.CacheItem;
							// Unlike the add path, a cancelled locator removal ends the whole
							// loop, so the items after it in the selection are not removed.
							if (string.Compare(item.Type, "LocatorsConnection", true) == 0)
							{
								LocatorRemovingEventArgs e = new LocatorRemovingEventArgs(item);
								await LocatorRemovingEvent.PublishAsync(e);
								if (e.Cancel)
								{
									break;
								}
							}
							// When the first item reached under a favorites place is found, a
							// single operation removes the window's entire selection from
							// favorites. The loop then stops, so no item after it gets a project
							// removal, but items before it have already been removed from the
							// project.
							if (current.Parent != null && current.Parent.CacheItem is FavoritesPlace)
							{
								RemoveFavoritesItemsOperation removeFavoritesOp = new RemoveFavoritesItemsOperation(projectWindow.SelectedItems);
								await CoreModule.OperationManager.DoAsync(removeFavoritesOp);
								break;
							}
							// Each remaining item is removed in its own awaited operation, in
							// selection order.
							RemoveProjectItemOperation removeOp = new RemoveProjectItemOperation(item as IProjectItem);
							await CoreModule.OperationManager.DoAsync(removeOp);
						}
					}
				}
			}
		}
	}
}
