/*
 * Opens the Catalog property sheet that fits one project item. The item is either passed in or
 * taken from the context menu. ShowProjectItemProperties picks a title, a sheet id and usually a
 * default page id, either from the item's own property-sheet parameters or from the first matching
 * substring of its type id. It then turns on framework states that depend on the item, such as
 * location referencing or the BIM/CAD file kind, builds the parameter array and caches the item
 * info. Last it calls PropertySheet.ShowDialog, and once that returns it turns those states off
 * again. GetIsView and LoadFromRasterRegistry are helpers that feed some of the branches.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework;
using Item = ArcGIS.Desktop.Core.Item;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	/// <summary>
	/// Framework module holding the static singleton reference and the logic that routes an item to
	/// its property sheet.
	/// </summary>
	internal class PropertyPageModule : Module
	{
		#region Private Members

		/// <summary>
		/// Set only by the constructor, so it stays null until the framework has created this
		/// module.
		/// </summary>
		private static PropertyPageModule _this = null;
		/// <summary>
		/// Lazily filled by the ServerConnectionService getter.
		/// </summary>
		private static IServerConnectionService _serverConnectionService = null;
		/// <summary>
		/// Item info of the last item whose sheet was opened. It is overwritten on each call just
		/// before the dialog is shown and is never cleared.
		/// </summary>
		private static ItemInfoValue _cachedItemInfo;
		#endregion

		#region Constructor

		/// <summary>
		/// Records the instance so that Current can return it without asking the framework each
		/// time.
		/// </summary>
		internal PropertyPageModule()
		{
			_this = this;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Retrieve the singleton instance to this module here
		/// </summary>
		public static PropertyPageModule Current
		{
			// If the module has not been built yet, FindModule is called only for its side effect
			// of creating the module, whose constructor sets _this. Its return value is not used,
			// and if nothing is created the getter returns null.
			get
			{
				if (_this == null)
					FrameworkApplication.FindModule("esri_propertyPage_module");
				return _this;
			}
		}

		/// <summary>
		/// Looked up on every access. It is null if the core module is not found or does not
		/// implement IInternalCoreModule, and callers check for that.
		/// </summary>
		internal static IInternalCoreModule InternalCoreModule => (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule);
	
		private static IServerConnectionService ServerConnectionService
		{
			// Caches the first non-null result. A null lookup is not cached, so the next access
			// tries ServiceManager again.
			get
			{
				if (_serverConnectionService == null)
					_serverConnectionService = ServiceManager.Find<IServerConnectionService>() as IServerConnectionService;

				return _serverConnectionService;
			}
		}

		/// <summary>
		/// Read-only view of _cachedItemInfo, which is set in ShowProjectItemProperties right
		/// before PropertySheet.ShowDialog.
		/// </summary>
		internal static ItemInfoValue CachedItemInfo => _cachedItemInfo;

		#endregion Public Methods

		/// <summary>
		/// Asks the item info service on the queued task whether the item is a database view. Any
		/// failure leaves the answer false.
		/// </summary>
		private async Task<bool> GetIsView(Item item)
		{
			// Defaults to false, so a missing directory or a COM error counts as "not a view"
			// rather than blocking the caller.
			bool isView = false; //bug NIM178146 DH Designer hangs 
			// The lambda writes the captured isView, and the await makes sure that write is done
			// before it is returned.
			await QueuedTask.Run(() =>
			{
				var itemInfoSvc = ServiceManager.Find<IItemInfoService>();
				try
				{
					// The service takes the value by ref, so it is first copied into a local.
					var itemInfoValue = item.ItemInfoValue;
					isView = itemInfoSvc.GetIsView(ref itemInfoValue);
				}
				catch (DirectoryNotFoundException) { }
				catch (COMException ex) //Bug NIM178146. DH Designer hangs
				{
					Trace.WriteLine(ex.Message);
				}
			});
			return isView;
		}
		
		/// <summary>
		/// Reads one value from HKCU\Software\ESRI\&lt;ProductID&gt;\Raster. It returns null when
		/// the key or value is missing or reading fails.
		/// </summary>
		private object LoadFromRasterRegistry(string keyName)
		{
			try
			{
				string rasterRegKey = @"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Raster";
				// OpenSubKey returns null when the key does not exist. GetValue then throws, and
				// the catch below turns that into a null result.
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(rasterRegKey);
				return regKey.GetValue(keyName);
			}
			catch
			{
				Trace.WriteLine("Failed to read from raster registry.");
			}
			return null;
		}

		/// <summary>
		/// True only when exactly one catalog item is selected. Zero or several selections disable
		/// the manage page.
		/// </summary>
		internal bool CanShowProjectItemManagePage
		{
			get
			{
				if (DatabaseModule.CatalogSelectionCount == 1)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Passes a fixed page id through the overload with no item, so the context-menu item is
		/// used.
		/// </summary>
		internal void ShowProjectItemManagePage()
		{
			ShowProjectItemProperties("esri_catalog_managePropertyPage");
		}

		/// <summary>
		/// Call this to show the Properties Sheet for the project item
		/// </summary>
		internal bool CanShowProjectItemProperties
		{
			// Same rule as CanShowProjectItemManagePage: exactly one catalog selection.
			get
			{
				if (DatabaseModule.CatalogSelectionCount == 1)
					return true;
				return false;
			}
		}

		/// <summary>
		/// A null item makes the main overload fall back to the context-menu project item.
		/// </summary>
		internal void ShowProjectItemProperties(string pageId = "")
		{
			ShowProjectItemProperties(null, pageId);
		}

		/// <summary>
		/// Async void, so the caller cannot await it or see its exceptions. Everything is caught
		/// below. readyToOpenCallback is called with true just before the dialog opens and always
		/// with false at the end. On an early return it only gets false.
		/// </summary>
		internal async void ShowProjectItemProperties(Item item, string pageId = "", Action<bool> readyToOpenCallback = null)
		{
			try
			{
				//Get the context menu item
				var coreModule = InternalCoreModule;
				if (coreModule == null)
					return;

				// An explicitly passed item wins over the context-menu item.
				Item projectItem = (item != null) ? item : coreModule.GetContextMenuProjectItem();
				if (projectItem == null)
					return;

				var selectedItems = new List<Item> { projectItem };
				// Wraps the single item. The manager is always the first element of the parameter
				// array given to the sheet.
				ProjectItemManager projectItemManager = new ProjectItemManager(selectedItems);

				// Title and sheetId stay empty unless a branch below sets them. pageId keeps the
				// caller's value unless a branch fills in a default.
				string contextName = projectItem.ItemInfoValue.name;
				string title = string.Empty;
				string sheetId = string.Empty;
				string typeId = projectItem.ItemInfoValue.typeID;
				string path = projectItem.Path;
				object customData = null;

				// Item-supplied sheet parameters take precedence over every type-id rule. In that
				// case pageId is left as the caller gave it, and CustomData may be added to the
				// sheet parameters.
				var ipss = projectItem is ItemInfo info ? info.PropertySheetParams() : null;
				if (ipss != null)
				{
					title = $"{ipss.Title}: {contextName}";
					sheetId = ipss.SheetId;
					customData = ipss.CustomData;
				}

				#region Arcgis Server Connection

				else if (typeId.Contains("serverConnection_ags") || typeId.Contains("cim_agsConnection"))
				{
					// The type-id checks are substring tests evaluated top to bottom, and the
					// first match wins, so moving a branch can change which sheet an item gets.
					title = $"{PropertyPagesRes.ArcGISServerConnProperties}: {contextName}";
					sheetId = "esri_catalog_agsConnectionPropertySheet";
				}

				#endregion

				#region WMS/WMTS/WCS/WFS/OGCAPI server connection

				else if (typeId.Contains("serverConnection_wms") || typeId.Contains("cim_wmsConnection"))
				{
					title = $"{PropertyPagesRes.WMSServerConnProperties}: {contextName}";
					// All OGC service types share one sheet and differ only in the title resource.
					sheetId = "esri_catalog_ogcConnectionPropertySheet";
				}
				else if (typeId.Contains("serverConnection_wmts") || typeId.Contains("cim_wmtsConnection"))
				{
					title = $"{PropertyPagesRes.WMTSServerConnProperties}: {contextName}";
					sheetId = "esri_catalog_ogcConnectionPropertySheet";
				}
				else if (typeId.Contains("serverConnection_wcs") || typeId.Contains("cim_wcsConnection"))
				{
					title = $"{PropertyPagesRes.WCSServerConnProperties}: {contextName}";
					sheetId = "esri_catalog_ogcConnectionPropertySheet";
				}
				else if (typeId.Contains("serverConnection_wfs") || typeId.Contains("cim_wfsConnection"))
				{
					title = $"{PropertyPagesRes.WFSServerConnProperties}: {contextName}";
					sheetId = "esri_catalog_ogcConnectionPropertySheet";
				}
				else if (typeId.Contains("serverConnection_ogcapi") || typeId.Contains("cim_ogcapiConnection"))
				{
					title = $"{PropertyPagesRes.OGCAPIServerConnProperties}: {contextName}";
					sheetId = "esri_catalog_ogcConnectionPropertySheet";
				}

				#endregion

				#region ACS Cloud Storage Connection

				else if (typeId.Contains("cloudStorageConnection_acs"))
				{
					title = $"{PropertyPagesRes.ACSProperties}: {contextName}";
					var isNewEnabled = false;
					// A registry flag picks the newer or legacy ACS sheet. A DWORD of 1 or the
					// string "True" selects the new one. A missing value keeps the legacy sheet,
					// and a string Convert.ToBoolean cannot parse throws into the outer catch, so
					// no sheet opens.
					var newACSValue = LoadFromRasterRegistry("EnableNewACSDialog");
					if (newACSValue != null)
						isNewEnabled = Convert.ToBoolean(newACSValue);
					sheetId = isNewEnabled ? "esri_datasourcesraster_cloudStorageConnectionPropertySheet" : "esri_datasourcesraster_cloudStorageConnectionPropertySheetLegacy"; 
				}

				#endregion

				#region Enterprise table

				else if (typeId.Contains("egdb_table") || typeId.Contains("egdb_cdw_table") || typeId.Contains("egdb_db_table") || typeId.Contains("dbconn_table"))
				{
					// The item is cast to GDBItem here. The view flag is stored on the item as
					// well as used for the title.
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);
					// GetValueOrDefault treats an unknown registration state (null) as
					// unregistered, which selects the unregistered-table sheet.
					if (((GDBItem)projectItem).IsRegisteredWithGDB.GetValueOrDefault())
					{
						sheetId = "esri_catalog_tablePropertySheet";
						// A caller-supplied page id is kept; only an empty one gets the source
						// page as default.
						if (string.IsNullOrEmpty(pageId))
							pageId = "esri_catalog_tableSourcePropertyPage";
					}
					else
					{
						sheetId = "esri_catalog_unregisteredTablePropertySheet";
						if (string.IsNullOrEmpty(pageId))
							pageId = "esri_catalog_tableSourcePropertyPage"; //BUG-000137674
					}

					// Built after the await, so the title reflects the view check. For example, a
					// view named "Parcels_v" gets the DatabaseViewProperties title followed by ":
					// Parcels_v".
					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.TableProperties)}: {contextName}";
				}

				#endregion

				#region OrientedImagery

				else if (typeId.Contains("oriented_imagery_"))
				{
					// Checked before the feature-class rules, so an oriented imagery type id does
					// not fall into them.
					title = $"{PropertyPagesRes.OrientedImageryDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_orientedImageryDatasetPropertySheet";
				}

				#endregion 

				#region Enterprise feature class

				else if (typeId.Contains("egdb_fc") || typeId.Contains("dbconn_fc"))
				{
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);
					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.FeatureClassProperties)}: {contextName}";
					sheetId = "esri_catalog_featureClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureClassSourcePropertyPage";
				}

				#endregion

				#region Enterprise relationship class

				else if (typeId.Contains("egdb_relationship") || typeId.Contains("fgdb_relationship")) // projectItem is ArcGIS.Desktop.Core.Geodatabase.GDBItem
				{
					// This branch tests fgdb_relationship too, so such items take this branch
					// rather than the later file-geodatabase one.
					title = $"{Resources.RelationshipClassProperties}: {contextName}";
					sheetId = "esri_catalog_relationshipClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_relationshipClassGeneralPropertyPage";
				}

				#endregion

				#region GDB utility network

				else if (typeId.Contains("egdb_utility_network"))
				{
					// Enterprise utility networks. File and multiuser variants are matched further
					// down with the same sheet.
					title = $"{Resources.UtilityNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_utilityNetworkPropertySheet";
				}

				#endregion

				#region Excel table

				else if (typeId.Contains("excel_table"))
				{
					title = $"{Resources.TableProperties}: {contextName}";
					// Excel tables use the general table sheet, but no default page is set.
					sheetId = "esri_catalog_tablePropertySheet";
				}

				#endregion

				#region Parquet featureclass

				else if (typeId.Contains("parquet_fc_general"))
				{
					title = $"{Resources.FeatureClassProperties}: {contextName}";
					sheetId = "esri_catalog_featureClassPropertySheet";
					// Parquet feature classes reuse the feature-class sheet and source page
					// without a view check.
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureClassSourcePropertyPage";
				}

				#endregion

				#region Mosaic dataset

				else if (typeId.Contains("mosaic_"))
				{
					// Mosaic, trajectory and raster type ids also get the data connection path
					// added to the sheet parameters further below.
					title = $"{PropertyPagesRes.MosaicDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_mosaicDatasetPropertySheet";
				}

				#endregion

				#region Trajectory dataset

				else if (typeId.Contains("trajectory_"))
				{
					title = $"{PropertyPagesRes.TrajectoryDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_trajectoryDatasetPropertySheet";
				}

				#endregion

				#region File geodatabase

				else if (typeId.Contains("fgdb_fc")) // projectItem is ArcGIS.Desktop.Core.Geodatabase.GDBItem
				{
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);
					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.FeatureClassProperties)}: {contextName}"; //BUG-000083828: GDB: File Geodatabase, Properties reads feature class, regardless of type of resource
					sheetId = "esri_catalog_featureClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureClassSourcePropertyPage";
				}
				else if (typeId.Contains("fgdb_relationship"))
				{
					title = $"{Resources.RelationshipClassProperties}: {contextName}";
					sheetId = "esri_catalog_relationshipClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_relationshipClassGeneralPropertyPage";
				}
				else if (typeId.Contains("fgdb_utility_network"))
				{
					// File, multiuser and enterprise utility and trace networks each map to one
					// shared sheet per network kind.
					title = $"{Resources.UtilityNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_utilityNetworkPropertySheet";
				}
				else if (typeId.Contains("mgdb_utility_network"))
				{
					title = $"{Resources.UtilityNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_utilityNetworkPropertySheet";
				}
				else if (typeId.Contains("fgdb_trace_network"))
				{
					title = $"{Resources.TraceNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_traceNetworkPropertySheet";
				}
				else if (typeId.Contains("mgdb_trace_network"))
				{
					title = $"{Resources.TraceNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_traceNetworkPropertySheet";
				}
				else if (typeId.Contains("egdb_trace_network"))
				{
					title = $"{Resources.TraceNetworkProperties}: {contextName}";
					sheetId = "esri_catalog_traceNetworkPropertySheet";
				}
				else if (typeId.Contains("fgdb_table")) // projectItem is ArcGIS.Desktop.Core.Geodatabase.GDBItem
				{
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);
					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.TableProperties)}: {contextName}"; //BUG-000137674: GDB: Database view in FGDB throws invalid command ID error when clicking Properties in contents pane
					sheetId = "esri_catalog_tablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage";

				}

				#endregion

				#region SQLite

				else if (typeId.Contains("sqlite_fc"))
				{
					// SQLite feature classes and tables reuse the general sheets and default pages
					// without a view check.
					title = $"{Resources.FeatureClassProperties}: {contextName}";
					sheetId = "esri_catalog_featureClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureClassSourcePropertyPage";
				}
				else if (typeId.Contains("sqlite_table"))
				{
					title = $"{Resources.TableProperties}: {contextName}";
					sheetId = "esri_catalog_tablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage"; //BUG-000137674
				}
		
				#endregion

				#region fGDB Feature Dataset

				else if (typeId.Contains("dataset_fgdb"))
				{
					title = $"{Resources.FeatureDatasetProperties}: {contextName}";
					// Feature datasets open on the general page by default, for both file and
					// enterprise geodatabases.
					sheetId = "esri_catalog_featureDatasetPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureDatasetGeneralPropertyPage";
				}

				#endregion

				#region SDE Feature Dataset

				else if (typeId.Contains("dataset_egdb"))
				{
					title = $"{Resources.FeatureDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_featureDatasetPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureDatasetGeneralPropertyPage"; //BUG-000053595 - Don't show the Import Schema sub-tab for Feature Datasets
				}

				#endregion

				#region Network

				else if (Array.Exists(new[] { "fgdb_network", "egdb_network", "shapefile_network", "network_general" }, s => s.Equals(typeId)))
				{
					// Uses exact equality, not Contains. "shapefile_network" matches here, but a
					// longer id that merely contains "fgdb_network" does not.
					title = $"{Resources.NetworkDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_networkDatasetPropertySheet";
				}

				#endregion

				#region Topology

				else if (typeId.Contains("fgdb_topology") || typeId.Contains("egdb_topology") || typeId.Contains("mgdb_topology"))
				{
					// One sheet covers file, enterprise and multiuser topologies.
					title = $"{PropertyPagesRes.TopologyProperties}: {contextName}";
					sheetId = "esri_catalog_topologyPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_topologyGeneralPropertyPage";
				}

				#endregion

				#region Shapefile

				else if (typeId.Contains("shapefile") && !typeId.Contains("shapefile_network"))
				{
					// Ids containing "shapefile_network" are excluded so that a shapefile network
					// is never given the plain shapefile sheet.
					title = $"{PropertyPagesRes.ShapefileProperties}: {contextName}";
					sheetId = "esri_catalog_shapeFilePropertySheet";
				}

				#endregion

				#region Multiuser geodatabases
				else if (typeId.Contains("mgdb_fc"))
				{
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);

					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.FeatureClassProperties)}: {contextName}";
					sheetId = "esri_catalog_featureClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureClassSourcePropertyPage";
				}
				else if (typeId.Contains("mgdb_table"))
				{
					bool isView = false;
					(projectItem as GDBItem).IsDatabaseView = isView = await GetIsView(projectItem);
					title = $"{(isView ? Resources.DatabaseViewProperties : Resources.TableProperties)}: {contextName}";
					sheetId = "esri_catalog_tablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage";
				}
				else if (typeId.Contains("dataset_mgdb")) // dataset_mgdb if multiuser database
				{
					title = $"{Resources.FeatureDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_featureDatasetPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_featureDatasetGeneralPropertyPage"; // BUG-000053595 - Don't show the Import Schema sub-tab for Feature Datasets
				}
				else if (typeId.Contains("mgdb_relationship"))
				{
					title = $"{Resources.RelationshipClassProperties}: {contextName}";
					sheetId = "esri_catalog_relationshipClassPropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_relationshipClassGeneralPropertyPage";
				}

				#endregion

				#region ParcelDataset

				else if (typeId.Contains("fgdb_parcel_dataset") ||
						 typeId.Contains("egdb_parcel_dataset") ||
						 typeId.Contains("mgdb_parcel_dataset"))
				{
					// One sheet for parcel datasets in all three geodatabase kinds.
					title = $"{PropertyPagesRes.ParcelDatasetProperties}: {contextName}";
					sheetId = "esri_catalog_parcelDatasetPropertySheet";
				}

				#endregion

				#region WindowsTableModule

				else if (typeId.Contains("oledb_table"))
				{
					// OLE DB tables use the general table sheet with the source page default.
					title = $"{Resources.TableProperties}: {contextName}";
					sheetId = "esri_catalog_tablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage"; //BUG-000137674
				}

				#endregion

				#region BIM or CAD file properties

				//BIM or CAD feature class within File System Connections.
				else if (typeId.Contains("bimfile_featureclass") || typeId.Contains("cad_fc"))
				{
					// For BIM and CAD items the page id is always overwritten, even when the
					// caller passed one.
					title = $"{Resources.FeatureClassProperties}: {contextName}";
					sheetId = "esri_catalog_DataSourcesFilePropertySheet";
					pageId = "esri_catalog_datasourcesFilePropertyPage";
				}
				//BIM workspace.
				else if (typeId.Contains("bimfile_workspace") || typeId.Contains("bimfile_dataset") || typeId.Contains("cad_dataset"))
				{
					title = $"{PropertyPagesRes.DataSourcesFileProperties}: {contextName}";
					sheetId = "esri_catalog_DataSourcesFilePropertySheet";
					pageId = "esri_catalog_datasourcesFilePropertyPage";
				}

				#endregion

				#region BIM Cloud properties

				//BIM Cloud Item.				
				else if (typeId.Contains("bimCloud_"))
				{
					// BIM cloud items get their own sheet with no default page.
					title = $"{PropertyPagesRes.DataSourcesBimCloudItemProperties}: {contextName}";
					sheetId = "esri_catalog_BimCloudItemPropertySheet";
				}

				#endregion

				#region dbase Table 

				else if (typeId.Contains("table_dbase"))
				{
					title = $"{Resources.TableProperties}: {contextName}";
					// dBASE tables use the shapefile table sheet rather than the general table
					// sheet.
					sheetId = "esri_catalog_shapeFileTablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage";
				}

				#endregion

				#region STAC properties

				else if (typeId.Contains("stacConnection_astac"))
				{
					title = $"{PropertyPagesRes.STACProperties}: {contextName}";
					// STAC connections use a raster data-sources sheet.
					sheetId = "esri_datasourcesraster_STACConnectionPropertySheet";
				}

				#endregion

				#region NITF Raster

				else if (typeId.Contains("raster_nitf_feature_layer"))
				{
					// NITF feature layers reuse the shapefile sheet and title. Like other ids
					// containing "raster_", they also get the raster parameter layout.
					title = $"{PropertyPagesRes.ShapefileProperties}: {contextName}";
					sheetId = "esri_catalog_shapeFilePropertySheet";
				}
				else if (typeId.Contains("raster_nitf_table"))
				{
					title = $"{Resources.TableProperties}: {contextName}";
					sheetId = "esri_catalog_unregisteredTablePropertySheet";
					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_tableSourcePropertyPage";
				}
				#endregion

				#region Scene Layer Packages
				else if (typeId.Contains("file_spk"))
				{
					// Scene layer packages open on their source page unless the caller named one.
					title = $"{Resources.SceneLayerPackageProperties}: {contextName}";
					sheetId = "esri_catalog_slpkFilePropertySheet";

					if (string.IsNullOrEmpty(pageId))
						pageId = "esri_catalog_slpkFileSourcePropertyPage";
				}
				#endregion

				#region closing
				else
					return;

				// Any type id with no matching branch has already returned. The
				// location-referencing page state is turned on only for feature-class and table
				// sheets, only with the extension license, and only for an item registered with
				// the geodatabase.
				if (sheetId == "esri_catalog_featureClassPropertySheet" || sheetId == "esri_catalog_tablePropertySheet")
				{
					try
					{
						// Tests the context-menu item, which may differ from an item passed in by
						// the caller. Any exception here is swallowed, so licensing problems do
						// not stop the sheet from opening.
						if (LicensingUtilities.HasLocationReferencingExtensionLicense(true) && InternalCoreModule != null)
						{
							var gdbItem = InternalCoreModule.GetContextMenuProjectItem() as GDBItem;
							if (gdbItem != null)
							{
								// An unknown registration state (null) is treated like false, so
								// the state is not activated.
								if (gdbItem.IsRegisteredWithGDB.HasValue) //cannot test for true/false
								{
									if (gdbItem.IsRegisteredWithGDB.Value) //cannot use this state and bool type in xaml
									{
										FrameworkApplication.State.Activate("esri_catalog_showLocationReferencingPropertyPage");
									}
								}
							}
						}
					}
					catch
					{
						// ignored
					}
				}

				// Turns on states that name the BIM/CAD item kind and its source file format,
				// taken from the extension of the item path or one of its parent folders.
				if (sheetId == "esri_catalog_DataSourcesFilePropertySheet")
				{
					// Checking the condition of 'typeId' to set the proper state of the proper File System Connection item(s).
					if (typeId.Contains("bimfile_workspace"))
					{
						FrameworkApplication.State.Activate("esri_project_bimFileWorkspaceSelected");

						// Now checking the file extensions.
						var file_extension = Path.GetExtension(path);
						if (string.Compare(file_extension, ".rvt", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimRvtFileSelected");
						}
						else if (string.Compare(file_extension, ".ifc", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimIfcFileSelected");
						}
					}
					else if (typeId.Contains("bimfile_dataset"))
					{
						FrameworkApplication.State.Activate("esri_project_bimFileDatasetSelected");

						// Now checking the file extensions (of the folder where the dataset resides).
						var file_extension = Path.GetExtension(Path.GetDirectoryName(path));
						if (string.Compare(file_extension, ".rvt", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimRvtFileSelected");
						}
						else if (string.Compare(file_extension, ".ifc", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimIfcFileSelected");
						}
					}
					else if (typeId.Contains("cad_dataset"))
					{
						FrameworkApplication.State.Activate("esri_project_cadFileSelected");

						// Now checking the file extensions.
						var file_extension = Path.GetExtension(path);
						// Both .dwg and .dxf map to the DWG state; any other extension only sets
						// the general CAD state.
						if (string.Compare(file_extension, ".dgn", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_cadDgnFileSelected");
						}
						else if (string.Compare(file_extension, ".dwg", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(file_extension, ".dxf", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_cadDwgFileSelected");
						}
					}

					else if (typeId.Contains("bimfile_featureclass"))
					{
						FrameworkApplication.State.Activate("esri_project_bimFileFeatureClassSelected");

						// Now checking the file extension  (using double Directory Name - goes with the .gdb folder (.gdb.db) and then over one more to be with the original importing file (RVT file).
						var file_extension = Path.GetExtension(Path.GetDirectoryName(Path.GetDirectoryName(path)));
						if (string.Compare(file_extension, ".rvt", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimRvtFileSelected");
						}
						else if (string.Compare(file_extension, ".ifc", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_bimIfcFileSelected");
						}
					}
					else if (typeId.Contains("cad_fc"))
					{
						FrameworkApplication.State.Activate("esri_project_cadFileFeatureClassSelected");

						// Now checking the file extension using a single Directory Name, which is the original CAD file (DWG, DXF or DGN file).
						var file_extension = Path.GetExtension(Path.GetDirectoryName(path));
						if (string.Compare(file_extension, ".dgn", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_cadDgnFileSelected");
						}
						else if (string.Compare(file_extension, ".dwg", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(file_extension, ".dxf", StringComparison.OrdinalIgnoreCase) == 0)
						{
							FrameworkApplication.State.Activate("esri_project_cadDwgFileSelected");
						}
					}
				}
				#endregion

				// Layouts are [manager, typeId, filePath] for mosaic, raster and trajectory ids,
				// otherwise [manager] or [manager, customData]. customData is set only from the
				// item's own sheet parameters.
				object[] param = null;

				//special case for Mosaics and Raster, get the file path from the item
				//NIM048083 Raster Function Template Creator - Template Editor tab is not enabled for raster datasets
				if (typeId.Contains("mosaic_") || typeId.Contains("raster_") || typeId.Contains("trajectory_"))
				{
					// Awaited before the dialog opens, so the sheet receives the resolved data
					// connection path.
					var filePath = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(projectItem.ItemInfoValue);
					param = new object[] { projectItemManager, typeId, filePath };
				}
				else
				{
					param = customData == null ?
						new object[] { projectItemManager } : new object[] { projectItemManager, customData };
				}

				// Signals the caller that the dialog is about to open. The finally block later
				// sends false.
				readyToOpenCallback?.Invoke(true);
				// Stored before ShowDialog so that the value read through CachedItemInfo belongs
				// to the item being shown.
				_cachedItemInfo = projectItem.ItemInfoValue; //BUG-000090428

				// pageId may still be empty for types that set no default.
				PropertySheet.ShowDialog(sheetId, title, pageId, param);

				// Deactivating the location referencing properties page state            

				FrameworkApplication.State.Deactivate("esri_catalog_showLocationReferencingPropertyPage");

				// Deactivating the (ALL) possible, and anticipated, BIM and CAD file type selections state.
				FrameworkApplication.State.Deactivate("esri_license_hasReviewerExtensionBeyondBasicLicenseState");

				FrameworkApplication.State.Deactivate("esri_project_bimFileWorkspaceSelected");
				FrameworkApplication.State.Deactivate("esri_project_bimFileDatasetSelected");
				FrameworkApplication.State.Deactivate("esri_project_bimFileFeatureClassSelected");
				FrameworkApplication.State.Deactivate("esri_project_bimRvtFileSelected");
				FrameworkApplication.State.Deactivate("esri_project_bimIfcFileSelected");

				FrameworkApplication.State.Deactivate("esri_project_cadFileSelected");

				FrameworkApplication.State.Deactivate("esri_project_cadFileFeatureClassSelected");
				FrameworkApplication.State.Deactivate("esri_project_cadDwgFileSelected");
				FrameworkApplication.State.Deactivate("esri_project_cadDwgFileFeatureClassSelected");
				FrameworkApplication.State.Deactivate("esri_project_cadDgnFileSelected");
				FrameworkApplication.State.Deactivate("esri_project_cadDgnFileFeatureClassSelected");
			}
			catch
			{
				// ignored
			}
			finally
			{
				// Runs on every exit path, including early returns and swallowed exceptions, so
				// the caller always ends with a false callback.
				readyToOpenCallback?.Invoke(false);
			}
		}
	}
}
