using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Static helper that turns item graph nodes into tree view models and filters the children
	/// shown under a node in the project browse tree.
	/// </summary>
	internal class ProjectContainerVMHelper
	{
		#region Private fields
		private static Dictionary<string, BrowseProjectFilter> _componentIDToFilterMap = new Dictionary<string, BrowseProjectFilter>();
		#endregion Private fields

		#region internal methods
		/// <summary>
		/// Returns null when the cache item is not a project item container, but the view model is
		/// still built first, so any side effects of CreateViewModel2 happen either way.
		/// </summary>
		internal static ItemBaseVM CreateContainerViewModel(GraphItem containerGraph, ItemBaseVM parent)
		{
			IProjectItemContainer container = containerGraph.CacheItem as IProjectItemContainer;

			ItemBaseVM container_VM = CreateViewModel2(containerGraph, parent);

			if (container is null)
				return null;

			return container_VM;
		}

		/// <summary>
		/// Prefixes a virtual catalog path with the name of the owning project container. For
		/// example, a map item with virtual path "Maps\A" becomes container name + "\Maps\A". Other
		/// type IDs, or an empty virtual path, return the value unchanged.
		/// </summary>
		private static string GetUpdatedCatalogPath(ref ItemInfoValue iiv)
		{
			var catalogPath = ItemInfoHelper.GetPropertyValue(ref iiv, "virtualCatalogPath");
			if (!String.IsNullOrEmpty(catalogPath))
			{
				var containerType = string.Empty;
				if (iiv.typeID.StartsWith("cim_map") || iiv.typeID == "cim_layer" || iiv.typeID == "cim_standalonetable")
					containerType = "Map";
				else if (iiv.typeID == "cim_layout")
					containerType = "Layout";
				else if (iiv.typeID == "cim_report")
					containerType = "Report";
				else if (iiv.typeID == "taskItem")
					containerType = "Task";
				else
					return catalogPath;

				// The container looked up here has its Name dereferenced with no null check, so
				// each of these container types must be registered.
				var container = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
				catalogPath = container.Name + "\\" + catalogPath;
			}
			return catalogPath;
		}

		/// <summary>
		/// Builds a tree view model for one graph item. Two environment paths are skipped and
		/// return null, so callers must handle a null result.
		/// </summary>
		internal static ItemBaseVM CreateViewModel2(GraphItem graphItem, ItemBaseVM parentVM)
		{
			// Input : A graphItem representing a cacheItem that needs to be displayed as a tree item view
			// Output : An instance of a view model class
			// The attributes of the view model are taken from the cache item and its ItemInfoValue.

			ItemBaseVM item_VM = null;
			string descTitle = string.Empty;
			// field used to remember whether the item has an OSA connection or not.
			bool fOSAConnection = false;
			// Check for invalid/Null item
			if (graphItem.CacheItem.Path == "DisplayUnitEnvironment")
				return null;

			if (graphItem.CacheItem.Path == "FMVWorkspaceEnvironment")
				return null;

			if (graphItem.CacheItem is ShellItem)
			{
				// if the root is the project dock pane start with it expanded
				if (parentVM?.Root is ProjectDockPaneVM)
				{
					// Under the project dock pane, children are loaded before the view model is
					// created as expanded, so the expanded node has content to show.
					graphItem.InitChildren();
					item_VM = new ItemBaseVM(true, parentVM);
				}
				else
				{
					item_VM = new ItemBaseVM(false, parentVM);
				}
			}
			else if (graphItem.CacheItem is OnlineItem)
			{
				item_VM = new ArcGIS.Desktop.Core.OnlineChildItemVM(graphItem.CacheItem as OnlineItem, Util.IsGraphItemExpandable(graphItem, true), parentVM);
			}
			else
			{
				//instead of "false", pass isExpandable as true by default
				item_VM = new ItemBaseVM(Util.IsGraphItemExpandable(graphItem, true), parentVM);
			}

			//Alias is needed for the BrowseDialog Search which needs Alias to display alias names in it.
			item_VM.Name = graphItem.CacheItem.Name;
			item_VM.Alias = graphItem.CacheItem.Alias;

			// Special case for computing the hyperlink. If item type child of project container look at the URL for the actual hyperlink
			if (graphItem.CacheItem is IProjectItemContainer)
			{
				var projCont = graphItem.CacheItem as IProjectItemContainer;
				item_VM.ItemTypeID = projCont.ComponentType;
				item_VM.Path = graphItem.CacheItem.Path;
				// With no URL, the hyperlink is the folder that holds the container path, not the
				// path itself.
				item_VM.Hyperlink = string.IsNullOrEmpty(graphItem.CacheItem.Url) ? System.IO.Path.GetDirectoryName(graphItem.CacheItem.Path) : ItemBaseVM.ConvertToHyperlink(graphItem.CacheItem);
				item_VM.IsProjectContainer = true;
				item_VM.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
			}
			else
			{
				Item child = graphItem.CacheItem;

				item_VM.ItemTypeID = child.TypeID;
				// Styles and XY locators keep a null Path on the view model.
				if (item_VM.ItemTypeID != "core_style" && item_VM.ItemTypeID != "locator_xy")
				{
					string path = child.Path;
					// CIM and task items show their container-relative catalog path instead of the
					// raw cache path.
					if (item_VM.ItemTypeID.StartsWith("cim_") || item_VM.ItemTypeID == "taskItem")
					{
						ItemInfoValue iiv = child.ItemInfoValue;
						path = GetUpdatedCatalogPath(ref iiv);
						string dataSourceUri = ItemInfoHelper.GetPropertyValue(ref iiv, "dataSourceUri");
						if (!string.IsNullOrWhiteSpace(dataSourceUri))
							item_VM.DataSourceUri = dataSourceUri;
					}
					item_VM.Path = path;
				}

				// check for OSA connection.
				fOSAConnection = ItemBaseVM.IsOSAConnection(child);

				try
				{
					if (fOSAConnection)
					{
						string osaName = string.Empty;

						// For a standard enterprise GDB connection the names look like this:
						// geodatabase_table - for tables/views
						// geodatabase_table.FeatureDataset/fc - for feature classes
						// For an OSA Connection the names will look like this :
						// Database.geodatabase_table
						// Database.geodatabase_table.FeatureDataset
						// Database.geodatabase_table.FeatureDataset/fc

						int nameLength = child.Name.LastIndexOf('.');

						// For an OSA Connection the path ends with
						// connection.sde\sde.DEFAULT\geodatabase_table[\FeatureDataset[\fc]]
						int pathLengthFirst = child.Path.LastIndexOf(".sde");
						// we add the length of this extension(only 4 letters .sde) and a '\' separator to pathLengthSecond
						int pathLengthSecond = pathLengthFirst + ".sde".Length + 1;

						// This assumes the path contains ".sde" followed by a separator. If it
						// does not, the index arithmetic is off, Remove can throw, and the outer
						// catch clears the hyperlink.
						string subPath = child.Path.Remove(0, pathLengthSecond);

						// If we have hyperlink related information, like next few lines of code extracts it, for example userconn.sde\SDE.Default\quarter_section_feature
						if (subPath.Length > child.Name.Length)
						{
							string[] names = subPath.Split(new char[] { '\\' });
							// Only a four-level sub-path (version\database\dataset\item) gives
							// both names. Other depths leave descTitle and osaName empty.
							if (names.Count() == 4)
							{
								descTitle = ItemBaseVM.ParseGDBItemName(names[3]);
								osaName = ItemBaseVM.ParseGDBItemName(names[1]);
							}
						}
						else
						{
							descTitle = child.Name.Remove(0, nameLength + 1);
						}

						// Common items for all scenarios no matter the complexity of the path
						try
						{
							// A failure here is ignored, so the hyperlink keeps whatever value it
							// had before.
							item_VM.Hyperlink = System.IO.Path.GetDirectoryName(child.PhysicalPath);
						}
						catch
						{
						}

						// do not display the hyperlink for some item types
						if (!ProjectContainerVMHelper.CanShowHyperlink(child))
						{
							item_VM.Hyperlink = "NA";
						}
					}
					else if (graphItem.CacheItem is IDesktopItem)
					{
						// project items use their path directly as the hyperlink
						item_VM.Hyperlink = graphItem.CacheItem.Path;
					}
					else
					{
						item_VM.Hyperlink = ProjectContainerVMHelper.GetHyperLink(child);
					}
				}
				catch
				{
					// Any failure while building the hyperlink leaves it empty instead of stopping
					// the view model from being built.
					item_VM.Hyperlink = string.Empty;
				}

				// Get the Display Type
				item_VM.DisplayType = child.DisplayType;

				if (child.TypeID == "folder_general" || child.TypeID == "folder_wellknown" || child.TypeID == "folder_wellknownchild")
				{
					if (graphItem.IsParentProjectItemContainer)
					{
						item_VM.DisplayType = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectItem_DisplayType_FolderConnection;
					}
				}
				if (String.IsNullOrEmpty(item_VM.DisplayType))
				{
					item_VM.DisplayType = child.Type;
				}

				// A hosted parent also marks its children as hosted. The view check takes
				// priority, so a hosted view gets the view suffix instead of the service suffix.
				if (IsItemHosted(graphItem) || IsItemHosted(parentVM?.GraphItem))
				{
					if (IsItemHostedView(graphItem) || IsItemHostedView(parentVM?.GraphItem))
					{
						item_VM.DisplayType = item_VM.DisplayType + " " + ArcGIS.Desktop.Internal.Core.Properties.Resources.HostedViewService;
					}
					else
					{
						item_VM.DisplayType = item_VM.DisplayType + " " + ArcGIS.Desktop.Internal.Core.Properties.Resources.HostedService;
					}
				}

				// Get the Summary
				item_VM.Summary = child.ItemInfoValue.snippet;

				// Get the Modified DateTime
				item_VM.DataLastModifiedTime = Util.GetFormattedDateModifiedTime(child.ItemInfoValue);

				// Get the creation Time
				item_VM.DateCreatedTime = child.CreatedTime;

				// Get the Tags
				if (!string.IsNullOrEmpty(child.ItemInfoValue.tags))
				{
					item_VM.Tags = child.ItemInfoValue.tags;
				}

				string strThumbnailPath = child.ItemInfoValue.thumbnailPath;

				item_VM.ThumbnailPath = "";
				if (!string.IsNullOrEmpty(strThumbnailPath))
				{
					if (System.IO.Path.IsPathRooted(strThumbnailPath))
					{
						try
						{
							// A rooted thumbnail is used only if the file exists and is not empty.
							// Relative paths are passed through without a check.
							if (File.Exists(strThumbnailPath) && new System.IO.FileInfo(strThumbnailPath).Length != 0)
								item_VM.ThumbnailPath = strThumbnailPath;
						}
						catch { }
					}
					else
					{
						item_VM.ThumbnailPath = strThumbnailPath;
					}
				}
			}

			// This is common for both files and projects

			// Now set the DisplayName
			string title = graphItem.CacheItem.Title;
			// Check if we are displaying datasource from sde connection e.g. Database_1.Portal (name)/Portal Short Name (title)
			if (!string.IsNullOrEmpty(title) &&
				(graphItem.CacheItem.TypeID.StartsWith("portal_") || graphItem.CacheItem.TypeID.StartsWith("service_wms_") ||
				graphItem.CacheItem.TypeID.StartsWith("service_wfs_") || graphItem.CacheItem.TypeID.StartsWith("service_ogcapi_") || graphItem.CacheItem.TypeID.StartsWith("service_wcs_")))
			{
				item_VM.DisplayName = title;
			}
			else
			{
				// Compute the Enhanced Title of the Item for display in the treeView
				item_VM.DisplayName = ProjectContainerVMHelper.ComputeDisplayName(graphItem);

				// Title is written back to the shared cache item here, so later readers see the
				// name when no title is set.
				if (String.IsNullOrEmpty(graphItem.CacheItem.Title))
				{
					graphItem.CacheItem.Title = graphItem.CacheItem.Name;
				}
			}

			// Finally set the root
			if (parentVM != null)
			{
				item_VM.RootVM = parentVM.RootVM;
			}

			// store the link on the VM to the graphItem
			item_VM.GraphItem = graphItem;
			// store the catalog cacheItem
			((ViewModelBase)item_VM).Model = graphItem.CacheItem;

			// add it to the ContentsVM item list
			ContentRootVM rootVM = item_VM.RootVM as ContentRootVM;
			if (rootVM != null)
				rootVM.AddToList(graphItem, item_VM, true);

			return item_VM;
		}
		/// <summary>
		/// Based off of the user setting returns the display name of the item
		/// </summary>
		/// <param name="graphItem"></param>
		/// <returns></returns>
		internal static string ComputeDisplayName(GraphItem graphItem)
		{
			string displayName = graphItem?.CacheItem?.Name ?? "";
			if (graphItem != null && graphItem.CacheItem.TypeID == "folder_general" && graphItem.IsParentProjectItemContainer) //only do this if parent is project item container
			{
				if (!string.IsNullOrEmpty(graphItem.CacheItem.Alias))
				{
					//when alias is available, get alias
					displayName = graphItem.CacheItem.Alias ?? "";
				}
				else
				{
					//when alias is not available, change based on config settings
					switch ((CatalogItemDisplayName)ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.CatalogItemDisplayName)
					{
						case CatalogItemDisplayName.Name:
							displayName = graphItem.CacheItem.Name;
							break;
						case CatalogItemDisplayName.Path:
							{
								try
								{
									var allDrives = DriveInfo.GetDrives().ToList();
									// Network drive roots parse the name "name (server/share)
									// (user)" into "server/share\name". If the name does not
									// match, the groups are empty and the result is just "\".
									if (allDrives.Any(d => d.Name == graphItem.CacheItem.Path && d.DriveType == DriveType.Network))
									{
										//See BrowseProjectNode/BrowseProjectDataSource..EnhanceName() for the logic
										//See TransitionalProject.SerializeFolderConnection() for naming convention
										const string pattern = @"(?<a>[^(]*) \((?<b>.*)\) \((?<c>.*)\)"; //name (server/shareName) (userName)
										var m = Regex.Match(graphItem.CacheItem.Name, pattern);
										displayName = $"{m.Groups["b"]}\\{m.Groups["a"]}";
									}
									else
										displayName = graphItem.CacheItem.Path;
								}
								catch (Exception)
								{
								}
								break;
							}
						default:
							displayName = graphItem.CacheItem.Name;
							break;
					}
				}
			}
			if (string.IsNullOrEmpty(displayName))
				displayName = "";
			return displayName;
		}

		/// <summary>
		/// Check if a hosted is a view. A view item is a special case. We do not show the Item Type as hosted features service.
		/// </summary>
		/// <param name="graphItem"></param>
		/// <returns></returns>
		private static bool IsItemHostedView(GraphItem graphItem)
		{
			Item child = graphItem?.CacheItem;
			if (child == null)
				return false;

			if (!string.IsNullOrEmpty(child.TypeID) && (child.TypeID.EndsWith("_view")))
			{
				return true;
			}

			return false;
		}

		private static bool CanShowHyperlink(Item item)
		{
			// SDE connections typeID is sde_[non-versioned|versioned]_database
			// fgdb_database is the file geodatabase typeID
			// gdb's do not offer a physical path (such as c:\temp\northamerica.gdb) and rather a logical path
			// This function determines if the item (typeId) is of a type that
			// a physical disk path exists for the item
			if (item.TypeID.Contains("dataset_egdb") || item.TypeID.Contains("dataset_fgdb") ||
				item.TypeID == "acs_cloudStorageFolder" || item.TypeID == "toolset" ||
				item.TypeID == "file_ppkx" || item.TypeID == "file_lpkx_schema" || item.TypeID == "file_lpk_schema" ||
				item.TypeID == "map_bpkx" || item.TypeID == "map_general" || item.TypeID == "map_mxt" || item.TypeID == "map_pmf" || item.TypeID == "map_msd" || item.TypeID == "map_nmf" || item.TypeID == "map_ncfg" ||
				item.TypeID == "ags_serverFolder" || item.TypeID == "bimfile_dataset" || item.TypeID == "text_asc" ||
				item.TypeID.StartsWith("egdb_") || item.TypeID.StartsWith("egdb_fc") ||
				item.TypeID.StartsWith("fgdb_") || item.TypeID.StartsWith("fgdb_fc") ||
				item.TypeID.StartsWith("cad_fc") ||
				item.TypeID.StartsWith("tool_") || item.TypeID.StartsWith("toolbox_") ||
				item.TypeID.StartsWith("mgdb_fc") || item.TypeID.StartsWith("sqlite_fc") ||
				item.TypeID.StartsWith("service_") || item.TypeID.StartsWith("bimfile_featureclass_") || item.TypeID.Contains("knowledge"))
			{
				return false;
			}
			return true;
		}

		internal static string GetHyperLink(Item item)
		{
			// Items with a URL, and the listed server and OGC types, always get a portal-style
			// hyperlink.
			if (String.IsNullOrEmpty(item.Url) && item.TypeID != "ags_serverFolder"
				&& !item.TypeID.StartsWith("service_wfs")
				&& !item.TypeID.StartsWith("service_ogcapi")
				&& !item.TypeID.StartsWith("service_wcs")
				&& !item.TypeID.StartsWith("service_wmts")
				&& !item.TypeID.StartsWith("service_wms"))
			{
				// Deal with invalid items - maybe the file no longer exists
				if (item.IsInvalid)
					return item != null ? ((IItemInternal)item).PathHint : "NA";
				if (item.TypeID == "folder_general" || item.TypeID == "folder_wellknown" || item.TypeID == "folder_wellknownchild") //folderConnection, arcgisWorkingFolder and wellknown folders
					return item.Path;
				if (item.TypeID == "locator_portal" || item.TypeID == "locator_portal_item" || item.TypeID == "locator_client_view" || item.TypeID == "locator_public_service") //singleEndpointOnline, endpoint and URL.
					return item.Path;

				if (!CanShowHyperlink(item))
				{
					return "NA";
				}
				try
				{
					string physicalPath = System.IO.Path.GetDirectoryName(item.Path);
					// Show the parent folder only if it exists on disk.
					if (System.IO.Directory.Exists(physicalPath))
						return physicalPath;
					else
						return "NA";
				}
				catch (Exception)
				{
					return "NA";
				}
			}
			else
			{
				return ItemBaseVM.BuildPortalHyperlink(item);
			}
		}

		/// <summary>
		/// Check if a hosted item (feature/image/tile service).
		/// </summary>
		/// <param name="graphItem"></param>
		/// <returns></returns>
		private static bool IsItemHosted(GraphItem graphItem)
		{
			Item child = graphItem?.CacheItem;
			if (child == null)
				return false;

			if (!string.IsNullOrEmpty(child.TypeID) && (child.TypeID.EndsWith("_hosted")))
			{
				return true;
			}
			else if (!string.IsNullOrEmpty(child.ItemInfoValue.typeKeywords) && child.ItemInfoValue.typeKeywords.Contains("Hosted Service"))
			{
				// check if the keyword in the GP connection has Hosted Service
				string[] keyWords = child.ItemInfoValue.typeKeywords.Split(',');
				if (keyWords.Contains("Hosted Service"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Filters children using the active filter's deny and allow sets, or by file extension
		/// when dragnet browsing is on and either filter is in file mode. Null filters or no
		/// children return the input unchanged.
		/// </summary>
		internal static IEnumerable<GraphItem> ProcessAllowsDenies(IEnumerable<GraphItem> children, BrowseProjectFilter browseProjectFilter,
			BrowseProjectFilter activeFilter)
		{
			bool useDragNet = CoreModule.UseDragnet;
			if (browseProjectFilter == null || activeFilter == null || children.Count() == 0)
				return children;

			List<GraphItem> currentChildren = children.ToList();
			List<string> dragnetFileExtensions = null;
			bool showAll = false;

			// lets gather the file extensions if needed, do this up front
			// the active filter is what the central content wants, that is the location we are trying to get to.
			if (useDragNet && browseProjectFilter.BrowsingFilesMode && !string.IsNullOrEmpty(activeFilter.FileExtension))
			{
				// The extension list is ';'-separated. For example, "*.shp;*.*" adds ".shp" and
				// sets showAll.
				string[] aExtentions = activeFilter.FileExtension.Split(';');
				dragnetFileExtensions = new List<string>();
				foreach (string s in aExtentions)
				{
					if (s == "*.*")
						showAll = true;
					else if (!string.IsNullOrEmpty(s))
						dragnetFileExtensions.Add(Path.GetExtension(s).ToLower());
				}
			}

			// The list is rebuilt from children in the loop below, and the earlier copy is only
			// used as storage.
			currentChildren.Clear();
			bool showNoExtensionFiles = false;
			if (!showAll && activeFilter.FileExtension != null && activeFilter.FileExtension.Count() > 0)
				showNoExtensionFiles = true;

			// now loop through all the children we gathered
			foreach (GraphItem child in children)
			{
				// skip items without a cache item
				if (child.CacheItem == null)
					continue;

				if (useDragNet)
				{
					if ((browseProjectFilter.BrowsingFilesMode || activeFilter.BrowsingFilesMode))
					{
						if (showAll || child.CacheItem.TypeID == "folder_general")
						{
							currentChildren.Add(child);
							continue;
						}

						// Extension matching is lowercase. Style files take their extension from
						// Path because their Name can lack it.
						string currentExtension = Path.GetExtension(child.CacheItem.Name).ToLower();
						if (child.CacheItem.TypeID == "file_stylx" && !string.IsNullOrEmpty(child.CacheItem.Path))
							currentExtension = Path.GetExtension(child.CacheItem.Path).ToLower();

						bool activeFilterIncludedExtension = dragnetFileExtensions != null && dragnetFileExtensions.Contains(currentExtension);
						bool alwaysIncludedExtension = activeFilter.FileExtension != null && activeFilter.FileExtension.Contains(currentExtension);

						if (!(alwaysIncludedExtension || activeFilterIncludedExtension))
						{
							continue;
						}

						// An item has no extension - like pkg dirs, geodatabase, coverages, mosaics...
						bool noExtension = false;

						// Items with no extension are dropped whenever a specific extension list
						// is active.
						if (showNoExtensionFiles && string.IsNullOrEmpty(currentExtension))
							noExtension = true;

						if (noExtension)
						{
							continue;
						}

						currentChildren.Add(child);
						continue;
					}
				}

				// Deny always wins. Containers pass the allow set so they can still be browsed
				// into.
				if (!((IInternalBrowseFilter)activeFilter).DenySet.Contains(child.CacheItem.TypeID) && (child.CacheItem.IsContainer || ((IInternalBrowseFilter)activeFilter).AllowSet.Count == 0 || ((IInternalBrowseFilter)activeFilter).AllowSet.Contains(child.CacheItem.TypeID)))
				{
					currentChildren.Add(child);
				}
			}

			return currentChildren;
		}

		/// <summary>
		/// Projects keep only the containers whose ComponentType is in Includes, in Includes order.
		/// Non-project nodes drop children whose guid is in Excludes. Online nodes with a place
		/// include keep only matching type IDs. Only the first match for each ID is used.
		/// </summary>
		internal static IEnumerable<GraphItem> ProcessIncludesExcludes(IEnumerable<GraphItem> children, BrowseProjectFilter filter, bool isProject = false, bool isOnline = false)
		{
			if (filter == null || children.Count() == 0)
				return children;

			List<GraphItem> currentChildren = children.ToList();

			// now remove any items that are not included
			if (isProject && filter.Includes.Count() > 0)
			{
				// there are includes so reset the currentChildren
				currentChildren.Clear();

				// now add the includes
				foreach (string id in filter.Includes)
				{
					// find the item within children whose type id matches
					// if it is a project container (v isProjectContainer) only include the one
					// that has the ComponentType equal to the incoming componentID
					GraphItem gfound = children.FirstOrDefault(x => x.CacheItem != null && (x.CacheItem is IProjectItemContainer && (x.CacheItem as IProjectItemContainer).ComponentType == id));
					if (gfound != null)
						currentChildren.Add(gfound);
				}
			}
			if (!isProject && filter.Excludes.Count() > 0)
			{
				// now remove the excludes
				foreach (string id in filter.Excludes)
				{
					// find the item within children whose guid matches
					GraphItem gfound = children.FirstOrDefault(x => x.CacheItem != null && x.CacheItem.ItemInfoValue.guid == id);
					if (gfound != null)
						currentChildren.Remove(gfound);
				}
			}
			if (isOnline && filter.Includes.Count() > 0)
			{
				// check if any item types in Includes are applicable to "Groups"
				// via PortalEnvironment this can come through as either of the 4 item types, thus handling all 4
				if (filter.Includes.Contains("esri_browsePlaces_Online_UserContent") || filter.Includes.Contains("esri_browsePlaces_Online_FeaturedItems")
					|| filter.Includes.Contains("esri_browsePlaces_Online_UserGroups") || filter.Includes.Contains("esri_browsePlaces_OnlineLivingAtlasPlace"))
				{
					// there are includes so reset the currentChildren
					currentChildren.Clear();

					// now add the includes
					foreach (string id in filter.Includes)
					{
						// apply same logic to add an item based on the type
						GraphItem gfound = children.FirstOrDefault(x => x.CacheItem != null && x.CacheItem.ItemInfoValue.typeID == id);
						if (gfound != null)
							currentChildren.Add(gfound);
					}
				}
			}
			return currentChildren;
		}

		#endregion

		#region Protected methods
		/// <summary>
		/// Get the browse project filter based on the filter ID
		/// </summary>
		/// <param name="filterID"></param>
		/// <returns></returns>
		internal static BrowseProjectFilter GetBrowseProjectFilter(string filterID)
		{
			return BrowseProjectFilter.GetFilter(filterID);
		}
		#endregion

		#region Properties

		/// <summary>
		/// A node is searchable if it is a searchable view model, has a searchable type ID, or has
		/// a searchable ancestor. A cache item that reports itself as not searchable overrides all
		/// of these.
		/// </summary>
		internal static bool IsItemSearchable(ItemBaseVM item)
		{
			// if the node represents a searchable item such as a style or a GDB (which are not PIC containers) then include those as well
			if (item != null && item.GraphItem != null)
			{
				if (!item.GraphItem.CacheItem.GetIsSearchable())
					return false;
			}

			bool isItemSearchable = item is SearchableItemVM;
			if (!isItemSearchable && item != null)
			{
				if (item.ItemTypeID == "Map" || item.ItemTypeID == "GP" || item.ItemTypeID == "GDB" ||
					item.ItemTypeID == "Layout" || item.ItemTypeID == "Style" || item.ItemTypeID == "FolderConnection" || item.ItemTypeID == "core_style" || item.ItemTypeID == "file_stylx" || (item.ItemTypeID == "personal_style"))
				{
					isItemSearchable = true;
				}
				else if (item.Parent is ItemBaseVM)
					isItemSearchable = IsItemSearchable(item.Parent as ItemBaseVM);
			}

			return isItemSearchable;
		}

		#endregion
	}
}
