/*
 * Command handlers for geoprocessing buttons and context menus: opening, creating, renaming and
 * saving notebooks, repairing toolboxes, opening create and parcel tool dialogs for a geodatabase
 * or folder, and running layer-level tools from the table of contents. Most handlers read the
 * current UI context, meaning the catalog item the context menu was opened on (through
 * currentGDBPath) or the layer selected in the table of contents, and open a tool dialog with
 * those values filled in. The Can* properties decide whether a command is enabled, mostly through
 * IsInContainer, which checks the target item's TypeID against a list. Several handlers first
 * await GetGPEnvironments, which supplies a default output coordinate system only when the
 * environment has none. The shared state is read from the framework's static context, such as the
 * active window, the context-menu data context and the active table of contents.
 */
using System.IO;
using System.Threading.Tasks;
using System;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Mapping;
using Cmd = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;
using GpRes = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;
using ArcGIS.Desktop.Internal.GeoProcessing;
using IGPE = ArcGIS.Desktop.Internal.DesktopService.IGPEnvironmentService;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Portal;
using Cmd2 = ArcGIS.Desktop.Internal.Core.CoreModuleCommands;

using ArcGIS.Desktop.Internal.Mapping;
using System.IO.Compression;
using ArcGIS.Desktop.Core.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
	partial class Commands
	{
		/// <summary>
		/// Clears the progress host of a tool progress item when the context menu belongs to one.
		/// Any other right-click target clears the geoprocessing pane's shared progress instead.
		/// </summary>
		internal static void OnHideMainProgressor()
        {
            var context = FrameworkApplication.ContextMenuDataContextViewModel;
            if(context is ToolProgressViewModel.ItemViewModel) {
                (context as ToolProgressViewModel.ItemViewModel)?._host?.clear();
            } else {
                GPDocPaneViewModel.Progress.clear();
            }
        }
		/// <summary>
		/// An empty path falls back to the notebook item under the catalog context. When that item
		/// is not a notebook the path stays null, File.Exists returns false, and the method returns
		/// before any pane is created.
		/// </summary>
		internal static void OnOpenNotebook(string path)
		{
			var filePath = path;
			if (string.IsNullOrEmpty(filePath))
				filePath = (GetItem(false, "") as
					ArcGIS.Desktop.Internal.Catalog.NotebookItem)?.Path;

			if (!File.Exists(filePath))
				return;

			var pane = ProNotebookPaneViewModel.CreatePane(filePath);
			pane?.Activate();

			FrameworkApplication.ActivateTab("esri_geoprocessing_proNotebookPane");
		}
        /// <summary>
        /// Pass-throughs to the notebook pane view model; the paths are not checked here.
        /// </summary>
        internal static void RenameNotebook(string oldPath, string newPath)
		{
            ProNotebookPaneViewModel.RenameNotebook(oldPath, newPath);
        }		
        internal static void SaveNotebook(string path)
		{
            ProNotebookPaneViewModel.SaveData(path);
        }

		/// <summary>
		/// An existing file is never overwritten, and it is not opened either: the method returns
		/// before creating a pane.
		/// </summary>
		internal static void OnCreateNewNotebook(string notebookPath)
		{
			if (File.Exists(notebookPath))
				return;

			using (var fs = File.Create(notebookPath))
			{
				// The text is a minimal Jupyter notebook in JSON, with nbformat 4 and
				// nbformat_minor 2 and an empty cells list.
				byte[] contents = new System.Text.UTF8Encoding(true).GetBytes(
					"{\n" +
					" \"cells\": [],\n" +
					" \"metadata\": {},\n" +
					"\"nbformat\": 4,\n" +
					" \"nbformat_minor\": 2\n" +
					"}");
				// Add some information to the file.
				fs.Write(contents, 0, contents.Length);
			}

			// The pane is created only after the using block has closed the file stream, so the
			// written JSON is complete on disk when the pane reads it.
			var pane = ProNotebookPaneViewModel.CreatePane(notebookPath);
			if (pane == null)
				return;
			pane.Activate();
		}

		/// <summary>
		/// Works only on items whose IsValid is false and whose physical path contains ".atbx".
		/// This is a substring test, not an extension check. The repaired copy goes next to the
		/// source, and the source file is left in place.
		/// </summary>
		internal static async void OnRepairToolbox()
		{

			var item = get_from_context();
			if (item == null)
				return;

			if (item.IsValid || !item.GetPhysicalPath().Contains(".atbx"))
				return;

			var source_path = item.GetPhysicalPath();
			int counter = 0;
            string new_path;
			// Finds the first free output name. For example, with source C:\tb\Tools.atbx the
			// first candidate is C:\tb/repaired_Tools.atbx. If that exists, the loop tries
			// repaired_Tools_1.atbx, then _2, and so on.
			while (true)
			{
				var filename = Path.GetFileNameWithoutExtension(source_path);
				if (counter == 0)
				{
					new_path = Path.GetDirectoryName(source_path) + "/repaired_" + filename + ".atbx";
				}
				else
				{
					new_path = $"{Path.GetDirectoryName(source_path)}/repaired_{filename}_{counter}.atbx";
				}

				if (!File.Exists(new_path))
				{
					break;
				}
				counter++;
			}

			bool is_failed = false;
			string messages = null;
			// The repair runs on the QueuedTask thread. Results come back through the captured
			// locals, which are read only after the await. When the service is null, messages
			// stays null and is_failed stays false, so the success branch is taken.
			await QueuedTask.Run(() =>
			{
				try
				{
					messages = GeoprocessingModule.getIGPService()?.RepairToolbox(source_path, new_path);
				}
				catch (Exception ex)
				{
					is_failed = true;
					messages = ex.Message;
				}
			});

			if (is_failed)
			{
				// An exception with an empty message still gets a readable error text.
				if (string.IsNullOrEmpty(messages))
					messages = "Failed to repair";
				DialogManager.ShowMessageBox(messages, "", MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			// The source folder is refreshed in the project first, and only then is the new
			// toolbox path selected as a project item.
			var folderPath = System.IO.Path.GetDirectoryName(source_path);
			await Project.Current.GetInternal().RefreshProjectItemsAsync(folderPath);
            await GeoprocessingProjectItem.make_selected(new_path, true);
			var newFileName = System.IO.Path.GetFileName(new_path);
			// The service's own messages, possibly null, are appended after the success line.
			messages = "Toolbox was succesfully repaired, the new version was saved to " + newFileName + "\n" + messages;
			DialogManager.ShowMessageBox(messages, "", MessageBoxButton.OK, MessageBoxImage.Information);

		}
		/// <summary>
		/// Path of the project item the context menu was opened on, or null when there is none.
		/// </summary>
		static string currentGDBPath()
		{
			var tt = GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem();
			var gdbPath = tt?.Path;
            return gdbPath;
        }

		/// <summary>
		/// Returns null when the output coordinate system environment already holds a value,
		/// whether the default or one set by the user; callers pass that null straight to
		/// OpenToolDialog. Otherwise it returns one pair that sets the coordinate system to "3857".
		/// </summary>
		static async Task<KeyValuePair<string, string>[]> GetGPEnvironments()
		{
			// default value for outputCoordinateSystem results in artifacts when
			// elements of the catalog contain 'deleted' in their name
			// default to WGS84 Pseudo-Mercator
			// see TECH00045536
			Environments envService = new Environments(GeoprocessingModule.getIGPService() as IGPE);
			// Progressor.None means the environment loads without showing progress.
			await envService.InitializeAsync(Progressor.None);
			var dataEnvValue = envService[outputCSParamName];
			if (!string.IsNullOrEmpty(dataEnvValue))
				// value by default or set by user - do not override
				return null;
			if (string.IsNullOrEmpty(dataEnvValue))
				// override with WGS84 Pseudo-Mercator
				dataEnvValue = "3857";
			return new KeyValuePair<string, string>[] {
				new KeyValuePair<string,string>(outputCSParamName, dataEnvValue),
			};
		}

		/// <summary>
		/// Only the context item's path is filled in as the first parameter. Because the method is
		/// async void, the dialog opens after the environment lookup finishes, and callers cannot
		/// await it or observe its exceptions.
		/// </summary>
		internal static async void open_gdb_tool_simple(string tool, bool override_env = false)
		{
			var gdbPath = currentGDBPath();
			var env = override_env ? await GetGPEnvironments() : null;
			Cmd.OpenToolDialog(tool, Cmd.MakeValueArray(gdbPath), env);
		}

		//
		// database level
		//
		internal static bool CangdbCreateTable => IsSingleItemSelected;
		internal static void gdbCreateTable()
		{
			open_gdb_tool_simple("management.CreateTable");
		}

		/// <summary>
		/// Shapefiles are offered only when the target item is one of the folder TypeIDs.
		/// </summary>
		internal static bool CangdbCreateShapeFile => IsInContainer(new string[] { "folder_general", "folder_wellknown", "folder_wellknownchild" });
		internal static void gdbCreateShapeFile()
		{
			open_gdb_tool_simple("management.CreateFeatureclass");
		}

		internal static bool CangdbCreateGeoPackage => IsInContainer(new string[] { "folder_general" });
		internal static async void gdbCreateGeoPackage()
		{
			// The output is the context path plus a backslash plus the default name from
			// resources. The second value picks the "GEOPACKAGE_1.4" specification.
			string geoPackageName = string.Format(GpRes.Gdb_GeoPackageDefaultName);
			string[] args = new string[] { currentGDBPath() + "\\" + geoPackageName, "GEOPACKAGE_1.4" };
			// default value for outputCoordinateSystem results in artifacts when
			// elements of the catalog contain 'deleted' in their name
			// default to WGS84 Pseudo-Mercator
			// see TECH00045536
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("management.CreateSQLiteDatabase", args, env);
		}

		/// <summary>
		/// An instance property, unlike the static Can* members around it.
		/// </summary>
		internal bool CangdbCreateLocator => is_ContextMenuProjectItem_folder();

		/// <summary>
		/// With add_path true, the output defaults to the resource locator name inside the context
		/// item. For example, "C:\data" becomes "C:\data\" followed by the default name, and a null
		/// context path gives just the name. With add_path false the output stays null. The first
		/// value is the current region's three-letter ISO code, such as "USA".
		/// </summary>
		internal static void gdbCreateLocator_common(bool add_path)
		{
			var path = currentGDBPath();
			if (add_path)
			{
				if (string.IsNullOrEmpty(path))
				{
					path = "";
				}
				if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					path += Path.DirectorySeparatorChar;
				}
				path = path + GpRes.Gdb_LocatorDefaultName;
			}
			else
			{
				path = null;
			}

			var region = System.Globalization.RegionInfo.CurrentRegion.ThreeLetterISORegionName;
			var args = Cmd.MakeValueArray(region, null, null, path);
			Cmd.OpenToolDialog("geocoding.CreateLocator", args);
		}

		internal static void gdbCreateLocator()
		{
			gdbCreateLocator_common(true);
		}

		internal static void gdbCreateLocatorOnContextMenu()
		{
			gdbCreateLocator_common(false);
		}

		internal static void gdbBuildNetworkDataset()
		{
			open_gdb_tool_simple("na.BuildNetwork");
		}

		internal static void gdbCreateNetworkDataset()
		{
			open_gdb_tool_simple("na.CreateNetworkDataset");
		}

		/// <summary>
		/// Returns true when the target item's TypeID exactly matches one of validTypeIDs; the
		/// match is case-sensitive. If there is no context-menu item and the catalog window is an
		/// IProjectView, its CurrentItem is checked. In every other case exactly one selection is
		/// required, and the first selected item is checked in place of any context-menu item.
		/// </summary>
		internal static bool IsInContainer(string[] validTypeIDs)
		{
			var activeWindow = FrameworkApplication.ActiveWindow;
			if (activeWindow == null)
				return false;
			var pw = Project.GetActiveCatalogWindow();
			if (pw != null)
			{
				var item = FrameworkApplication.ContextMenuDataContext as Item;
				if (item == null && pw is IProjectView)
				{
					item = (pw as IProjectView).CurrentItem;
				}
				else if (pw.SelectionCount != 1)
					return false;
				else
					item = pw.SelectedItems.FirstOrDefault();
				if (item != null)
				{
					var typeId = item.TypeID;
					foreach (var validType in validTypeIDs)
					{
						if (typeId == validType)
							return true;
					}
				}
			}
			else if (activeWindow is DockPane)
			{
				if (pw != null && pw.SelectionCount == 1)
					return true;
			}
			else if (activeWindow is GPDocPaneViewModel)
			{
                return true;
            }
            return false;
		}

        /// <summary>
        /// Any Item in the context-menu data context returns true at once, with no type check.
        /// Otherwise a catalog window is required. With includeSelection, a single selected item
        /// whose TypeID equals selectionTypeID also counts, and the toolbox and toolset check in
        /// IsInContainer comes last.
        /// </summary>
        internal static bool IsInToolbox(bool includeSelection = false, string selectionTypeID = "")
		{
			if (FrameworkApplication.ContextMenuDataContext is Item)
				return true;
			var pw = Project.GetActiveCatalogWindow();
			if (pw != null)
			{
				if (includeSelection && pw.SelectionCount == 1)
				{
					if (pw.SelectedItems.FirstOrDefault().TypeID == selectionTypeID)
						return true;
				}

				return IsInContainer(new string[] { "toolbox", "toolbox_fgdb", "toolbox_egdb", "toolbox_mgdb", "toolset" });
			}

			return false;
		}


		/// <summary>
		/// Three checks are made in order: the module's own single-selection test, then a catalog
		/// view item that is not a container, then an active geoprocessing pane.
		/// </summary>
		internal static bool IsSingleItemSelected
		{
			get
        {
				if (GeoprocessingModule.IsSingleItemSelected())
					return true;

				var cvItem = GeoprocessingModule.CatalogViewItem;
				if (cvItem != null)
				{
					if (!(cvItem is IProjectItemContainer))
						return true;
				}

				if (FrameworkApplication.ActiveWindow is GPDocPaneViewModel)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Feature datasets can be created only inside the three database TypeIDs. Passing true
		/// applies the default coordinate system when none is set.
		/// </summary>
		internal static bool CangdbCreateFeatureDataset=>IsInContainer(new string[] { "database_fgdb", "database_egdb", "database_mgdb" });
		internal static void gdbCreateFeatureDataset()
		{
			open_gdb_tool_simple("management.CreateFeatureDataset", true);
		}

		internal static bool CangdbCreateRelationshipClass =>IsInContainer(new string[]{"database_fgdb","database_egdb","database_mgdb","dataset_fgdb","dataset_egdb","dataset_mgdb"});

		internal static void gdbCreateRelationshipClass()
		{
			// No values are filled in for this tool.
			Cmd.OpenToolDialog("management.CreateRelationshipClass", null);
		}

		internal static void gdbCreateRasterCatalog()
		{
			open_gdb_tool_simple("management.CreateRasterCatalog", true);
		}

		internal static bool CangdbCreateRasterDataset =>IsInContainer(new string[]{"database_fgdb","database_egdb","database_mgdb"});
		internal static void gdbCreateRasterDataset()
		{
			open_gdb_tool_simple("management.CreateRasterDataset", true);
		}

		internal static bool CangdbCreateMosaicDataset =>IsInContainer(new string[]{"database_fgdb","database_egdb","database_mgdb"});
		internal static void gdbCreateMosaicDataset()
		{
			open_gdb_tool_simple("management.CreateMosaicDataset", true);
		}

		internal static bool CangdbCreateTrajectoryDataset =>IsInContainer(new string[]{"database_fgdb","database_egdb","database_mgdb"});
		internal static void gdbCreateTrajectoryDataset()
		{
			open_gdb_tool_simple("management.CreateTrajectoryDataset", true);
		}

		internal static void gdbCreateOrientedImageryDataset()
		{
			open_gdb_tool_simple("oi.CreateOrientedImageryDataset");
		}

		internal static void gdbCreateAddressLocator()
		{
			open_gdb_tool_simple("geocoding.CreateAddressLocator");
		}

		internal static void gdbCreateCompositeAddressLocator()
		{
			open_gdb_tool_simple("geocoding.CreateCompositeAddressLocator");
		}

		internal static void gdbCreateTopology()
		{
			open_gdb_tool_simple("management.CreateTopology");
		}

		internal static void gdbCreateParcelFabric()
		{
			open_gdb_tool_simple("fabric.MakeParcelFabricLayer");
		}

		internal static void gdbCreateGeometricNetwork()
		{
			open_gdb_tool_simple("management.CreateGeometricNetwork");
		}

		internal static bool CangdbCreateUnregisteredView => IsInContainer(new string[] { "database_egdb", "database_fgdb", "database_mgdb" });
		internal static void gdbCreateUnregisteredView()
		{
			open_gdb_tool_simple("management.CreateDatabaseView");
		}

		internal static async void gdbCreateParcelDataset()
		{
			// The parcel tools put the context path first; the remaining entries are left empty or
			// null, and the default coordinate system is applied.
			string[] args = new string[] { currentGDBPath(), "", null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("parcel.CreateParcelFabric", args, env);
		}

		internal static async void gdbAddParcelType()
		{
			string[] args = new string[] { currentGDBPath(), "", null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("parcel.AddParcelType", args, env);
		}

		internal static async void gdbRemoveParcelType()
		{
			string[] args = new string[] { currentGDBPath(), "", null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("parcel.RemoveParcelType", args, env);
		}

		internal static async void gdbEnableParcelTopology()
		{
			string[] args = new string[] { currentGDBPath(), null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("parcel.EnableParcelTopology", args, env);
		}

		internal static async void gdbDisableParcelTopology()
		{
			string[] args = new string[] { currentGDBPath(), null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("parcel.DisableParcelTopology", args, env);
		}

		internal static async void gdbUpgradeDataset()
		{
			string[] args = new string[] { currentGDBPath(), null };
			var env = await GetGPEnvironments();
			Cmd.OpenToolDialog("management.UpgradeDataset", args, env);
		}

		//
		// feature level
		//
		static MapMember currentTOCItem()
		{
			var layer = GeoprocessingModule.MappingInternal.ActiveTOC.SelectedLayers;
			if (layer.Count > 0)
			{
				var ll = layer.FirstOrDefault(it => it != null && (it as IInternalLayer).LayerType == "CIMFeatureLayer" || (it as IInternalMapMember).MemberIDHonoringServiceSubMember >= 0);
				if (ll != null)
					return ll;
			}
			else
			{
				var tt = GeoprocessingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables;
				if (tt.Count > 0 && (tt[0] as IInternalMapMember).MemberIDHonoringServiceSubMember >= 0)
					return tt[0];
			}
			return null;
		}

		static Layer GetMostRecentlySelectedLayer()
		{
			return GeoprocessingModule.MappingInternal.ActiveTOC?.MostRecentlySelectedLayer;
		}

		internal static void SelectLayerByAttribute()
		{
			MapMember member = currentTOCItem();
			var selection = GeoprocessingModule.MappingInternal.SelectionSettings.CombinationMethod;

            // Arguments remembered from an earlier run of this tool for the same member take
            // priority. The member and the current selection combination method are used only when
            // no earlier arguments exist.
            var recentArgs = GeoprocessingModule.GeoprocessingInternal.query_recent_args("management.SelectLayerByAttribute", 0, member);
			var args = recentArgs ?? Cmd.MakeValueArray(member, selection);

			Cmd.OpenToolDialogAsync(
				"management.SelectLayerByAttribute", args, null, null, GPExecuteToolFlags.AddOutputsToMap
				| GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.RefreshTOC,
				GPToolDialogFlags.CreateSelectionLayers
				| GPToolDialogFlags.PrivateParameterLayouts,
				GpRes.SelectByAttributes
			);
		}

		internal static void SelectByLocation()
		{
			// Prefers the selected map member when it is a FeatureLayer, and otherwise falls back
			// to the table-of-contents item. A ServiceSubTable is cleared to null, so the dialog
			// opens with no input layer.
			MapMember firstlayerMember = GetSelectedMapMember(false, false);
			if (!(firstlayerMember is FeatureLayer))
				firstlayerMember = currentTOCItem();

			if (firstlayerMember is ServiceSubTable)
				firstlayerMember = null;

			var recentArgs = GeoprocessingModule.GeoprocessingInternal.query_recent_args("management.SelectLayerByLocation", 0, firstlayerMember);
			var args = recentArgs
						?? Cmd.MakeValueArray(firstlayerMember);

			Cmd.OpenToolDialogAsync(
				"management.SelectLayerByLocation", args, null, null, GPExecuteToolFlags.AddOutputsToMap
				| GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.RefreshTOC,
				GPToolDialogFlags.CreateSelectionLayers
				| GPToolDialogFlags.PrivateParameterLayouts,
				GpRes.SelectByLocation
			);
		}

		internal static void SpatialJoin()
		{
			MapMember member = currentTOCItem();
			var args = Cmd.MakeValueArray(member);

			Cmd.OpenToolDialogAsync(
				"management.AddSpatialJoin", args, null, null, GPExecuteToolFlags.AddOutputsToMap
				| GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.RefreshTOC,
				GPToolDialogFlags.PrivateParameterLayouts
			);
		}

		internal static bool CanNewSelectionLayer => false;
		/// <summary>
		/// Only Layer members go through Make Feature Layer; for anything else the method returns
		/// before any dialog is shown. The progress dialog and progressor source are disposed when
		/// the method ends. The tool's cancellation token comes from the progressor tied to that
		/// dialog.
		/// </summary>
		internal static async void NewSelectionLayer()
		{
			// Only need to do a Make FL for actual layers, not Services or TableViews
			Layer lyr = GetSelectedMapMember(false, false) as Layer;
			if (lyr is null) return;
			using var progDlg = new ProgressDialog(GpRes.LayerNewSelectionLayerMsg,
				GpRes.Cancel, false);
			progDlg.Show();
			using var cps = new CancelableProgressorSource(progDlg);
			var result = await Cmd.ExecuteToolAsync("management.MakeFeatureLayer", Cmd.MakeValueArray(lyr),
				null, cps.Progressor.CancellationToken, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
			// A null result shows no message. A failed result shows the tool messages before the
			// progress dialog is hidden.
			if (result is not null && result.IsFailed)
				Cmd.ShowMessageBox(result.Messages, "", GPMessageBoxStyle.Error);
			progDlg.Hide();
		}

		/// <summary>
		/// Enabled only for a Layer whose internal CanExportData is not explicitly false. A member
		/// that is not an IInternalMapMember gives null, which still counts as allowed.
		/// </summary>
		internal static bool CanExportData => GetSelectedMapMember(true, false) is Layer lyr
			&& (lyr as IInternalMapMember)?.CanExportData != false;
		internal static void ExportData()
		{
			var member = GetSelectedMapMember(false, false);
			if (member == null)
				return;

			var args = Cmd.MakeValueArray(member);

			Cmd.OpenToolDialogAsync("conversion.ExportFeatures", args, null, null, GPExecuteToolFlags.AddOutputsToMap
				| GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.RefreshTOC,
				GPToolDialogFlags.NoDatabaseConnections
				| GPToolDialogFlags.PrivateParameterLayouts,
				GpRes.ExportFeatures);
		}

		internal static bool CanExportRasterData=> GetMostRecentlySelectedLayer() is Layer lyr && (lyr is BasicRasterLayer || lyr is MosaicLayer);
		internal static void ExportRasterData()
		{
			var item = GetMostRecentlySelectedLayer();
			if (item == null)
				return;
			if (!(item is BasicRasterLayer || item is MosaicLayer))
				return;

			//usage: CopyRaster_management(in_raster, out_rasterdataset, {background_value}, {nodata_value}, {onebit_to_eightbit}, {colormap_to_RGB}, {pixel_type}, {scale_pixel_value}, {RGB_to_Colormap}, {format}, {transform})
			if (item is ImageMosaicSubLayer)
			{
				if (item.Parent is MosaicLayer mixedLayer)
					item = mixedLayer;
			}

			var args = Cmd.MakeValueArray(item);

			Cmd.OpenToolDialog("management.CopyRaster", args, null, false);
		}

		internal static void ImportSymbology()
		{
			var lyr = GetSelectedMapMember(false, false) as Layer;

			if (lyr == null)
				return;

			// The layer URI is the input, the next two values are empty, and the last value is
			// "MAINTAIN".
			var args = new List<string>
			{
				lyr.URI,
				"",
				"",
				"MAINTAIN"
			};

			Cmd.OpenToolDialogAsync("management.ApplySymbologyFromLayer", args, null, null,
				GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.RefreshTOC,
				GPToolDialogFlags.CreateSelectionLayers | GPToolDialogFlags.PrivateParameterLayouts, GpRes.ImportSymbology);
		}

		internal static bool CanNextExtent => (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).CanNextExtent;
		internal static void NextExtent()
		{
			(ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).NextExtent();
		}
		internal static bool CanPreviousExtent => (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).CanPreviousExtent;
		internal static void PreviousExtent()
		{
			(ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).PreviousExtent();
		}
		/// <summary>
		/// Returns false rather than failing when the active pane is not a ModelBuilder pane.
		/// </summary>
		internal static bool IsPaneLoaded => (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.isPaneLoaded ?? false;

		internal static bool CanSaveModel => SaveCheck();
	} // class Commands
} // namespace
