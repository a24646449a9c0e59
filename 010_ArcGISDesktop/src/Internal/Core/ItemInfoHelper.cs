/*
 * Serves as a static front end to the item-info service that ServiceManager finds. It classifies
 * catalog items by their type ID strings, reads and writes item metadata and thumbnails, and
 * fetches dataset, topology, parcel, network, CAD, BIM and replica properties keyed by an
 * ItemInfoValue. Many reads come as a synchronous form that checks the calling thread and an Async
 * form that queues the same work with QueuedTask.Run; the Async form returns a default at once
 * when its input is missing. Metadata and thumbnail calls usually register an ItemInfoHelperSync
 * callback with the service under a named mutex first. Shared state is the cached service, that
 * callback, the mutex, a sign-on object and two cached thumbnail paths.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Threading;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using ESRI.ArcGIS.Internal.ItemIndex;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MapPoint = ArcGIS.Core.Geometry.MapPoint;
using Domain = ArcGIS.Core.Internal.CIM.Domain;
using CodedValueDomain = ArcGIS.Core.Internal.CIM.CodedValueDomain;
using RangeDomain = ArcGIS.Core.Internal.CIM.RangeDomain;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core
{
	public partial class ItemInfoHelper
	{
		/// <summary>
		/// Cached service instance, filled by the ItemInfoService property on first use and reached
		/// by the other members only through that property.
		/// </summary>
		private static IItemInfoService _itemInfoService;

		/// <summary>
		/// COM error codes compared with COMException.ErrorCode in the metadata methods; a method
		/// that sees its own code rethrows it as InvalidMetadataException with the COM message, and
		/// other codes are swallowed there.
		/// </summary>
		private const int E_MD_RETRIEVE_FAILURE = -2147219455;

		private const int E_MD_UPDATE_FAILURE = -2147219454;

		private const int E_MD_SYNC_FAILURE = -2147219453;

		private const int E_MD_IMPORT_FAILURE = -2147219452;

		private const int E_MD_EXPORT_FAILURE = -2147219451;

		private const int E_MD_SAVEAS_FAILURE = -2147219450;

		private const int E_MD_UPGRADE_FAILURE = -2147219449;

		private const int E_MD_DELETE_CONTENT_FAILURE = -2147219445;

		/// <summary>
		/// Looks the service up through ServiceManager on first access and keeps it. If the lookup
		/// yields null, nothing is cached, so the next access searches again; meanwhile callers hit
		/// a null reference, which their try blocks, where present, turn into default results.
		/// </summary>
		internal static IItemInfoService ItemInfoService
		{
			get
			{
				if (_itemInfoService == null)
				{
					_itemInfoService = ServiceManager.Find<IItemInfoService>();
				}
				return _itemInfoService;
			}
		}

		/// <summary>
		/// Callback object handed to the service by AdviseItemInfoService; a single instance is
		/// created with the class and advised again on every such call.
		/// </summary>
		private static IItemInfoHelperSync _helper = new ItemInfoHelperSync();

		/// <summary>
		/// A named mutex is shared by every process on the machine that opens the same name, not
		/// only by threads here; it brackets the Advise call.
		/// </summary>
		internal static Mutex _mut = new Mutex(false, "ItemInfoHelperMutex");

		/// <summary>
		/// Sign-on object fetched from the core module the first time GetMetadata needs a token for
		/// a portal thumbnail, then reused for later calls.
		/// </summary>
		private static SignOn _signOn = null;

		/// <summary>
		/// Last path computed by GetCurrentProjectThumbnailPath; it keeps that value while no
		/// project is open.
		/// </summary>
		private static string _projectThumbnailPath = string.Empty;

		/// <summary>
		/// Thumbnail root folder, built once by GetRecentProjectsThumbnailRootFolder and then
		/// returned from here.
		/// </summary>
		private static string _thumbnailRootFolder = string.Empty;

		/// <summary>
		/// Result of GetVersionReasonsFromItemInfo; any of the three lists is null when the service
		/// returned a null array for it.
		/// </summary>
		public record VersionReasons(List<string> Reasons, List<string> ProVersions, List<string> EnterpriseVersions);

		/// <summary>
		/// Registers _helper only when the service also implements IDesktopServiceRegisterSync,
		/// otherwise it does nothing; the call runs inside an AutoReleaseMutex scope over the named
		/// mutex. Thumbnail generation and most metadata reads and writes call this before their
		/// service call.
		/// </summary>
		private static void AdviseItemInfoService()
		{
			using (new AutoReleaseMutex(_mut))
			{
				IDesktopServiceRegisterSync desktopServiceRegisterSync = ItemInfoService as IDesktopServiceRegisterSync;
				desktopServiceRegisterSync?.Advise(_helper);
			}
		}

		/// <summary>
		/// The Item overloads pass the item's TypeID, so a null item gives a null type ID and a
		/// false result; every Is... pair below follows the same pattern.
		/// </summary>
		public static bool IsFeatureDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsFeatureDataset(item?.TypeID);
		}

		/// <summary>
		/// Exact, case-sensitive matches against the four dataset type IDs and the BIM file dataset
		/// ID; a differently cased ID returns false.
		/// </summary>
		public static bool IsFeatureDataset(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (!(typeID == "featuredataset_general") && !(typeID == "dataset_fgdb") && !(typeID == "dataset_egdb") && !(typeID == "dataset_mgdb"))
			{
				return typeID == "bimfile_dataset";
			}
			return true;
		}

		public static bool IsFeatureClass(ArcGIS.Desktop.Core.Item item)
		{
			return IsFeatureClass(item?.TypeID);
		}

		/// <summary>
		/// Substring tests, so any ID containing one of these fragments counts. For example
		/// "shapefile_network" contains "shapefile_" and returns true here, while IsNetworkDataset
		/// also returns true for it, so the two tests are not exclusive.
		/// </summary>
		public static bool IsFeatureClass(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (typeID.Contains("shapefile_") || typeID.Contains("fgdb_fc_") || typeID.Contains("egdb_fc_") || typeID.Contains("mgdb_fc_") || typeID.Contains("sqlite_fc") || typeID.Contains("featureclass_general") || typeID.Contains("cad_fc_") || typeID.Contains("bimfile_featureclass_"))
			{
				return true;
			}
			// The parquet fragment also matches "parquet_fc_general", which IsTable lists as well,
			// so that ID is both a feature class and a table by these tests.
			return typeID.Contains("parquet_");
		}

		public static bool IsTable(ArcGIS.Desktop.Core.Item item)
		{
			return IsTable(item?.TypeID);
		}

		/// <summary>
		/// Exact matches only, unlike IsFeatureClass; both "excel_table" and "table_excel" are
		/// accepted, and "table_dbase" is the last case tried.
		/// </summary>
		public static bool IsTable(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (!(typeID == "table_general") && !(typeID == "fgdb_table") && !(typeID == "egdb_table") && !(typeID == "egdb_cdw_table") && !(typeID == "egdb_db_table") && !(typeID == "mgdb_table") && !(typeID == "sqlite_table") && !(typeID == "excel_table") && !(typeID == "table_excel") && !(typeID == "parquet_fc_general"))
			{
				return typeID == "table_dbase";
			}
			return true;
		}

		public static bool IsRelationshipClass(ArcGIS.Desktop.Core.Item item)
		{
			return IsRelationshipClass(item?.TypeID);
		}

		/// <summary>
		/// Null returns false through the null-conditional and the ?? fallback; an empty string
		/// cannot contain the fragment, so it is false too. Any ID with "_relationship" anywhere in
		/// it qualifies.
		/// </summary>
		public static bool IsRelationshipClass(string typeID)
		{
			return typeID?.Contains("_relationship") ?? false;
		}

		public static bool IsRasterDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsRasterDataset(item?.TypeID);
		}

		/// <summary>
		/// Any ID containing "raster_" counts except band IDs: "raster_file_general" gives true,
		/// while an ID containing "raster_band" gives false even though it also contains "raster_".
		/// </summary>
		public static bool IsRasterDataset(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (typeID.Contains("raster_"))
			{
				return !typeID.Contains("raster_band");
			}
			return false;
		}

		public static bool IsMosaicDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsMosaicDataset(item?.TypeID);
		}

		/// <summary>
		/// Substring test on "mosaic_dataset_"; null gives false through the null-conditional.
		/// </summary>
		public static bool IsMosaicDataset(string typeID)
		{
			return typeID?.Contains("mosaic_dataset_") ?? false;
		}

		public static bool IsTrajectoryDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsTrajectoryDataset(item?.TypeID);
		}

		/// <summary>
		/// Substring test on "trajectory_dataset_"; null gives false.
		/// </summary>
		public static bool IsTrajectoryDataset(string typeID)
		{
			return typeID?.Contains("trajectory_dataset_") ?? false;
		}

		public static bool IsNetworkDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsNetworkDataset(item?.TypeID);
		}

		/// <summary>
		/// Exact membership in a four-entry array that is built on each call; casing must match.
		/// </summary>
		public static bool IsNetworkDataset(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return new string[4] { "network_general", "fgdb_network", "egdb_network", "shapefile_network" }.Contains(typeID);
		}

		public static bool IsUtilityNetworkDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsUtilityNetworkDataset(item?.TypeID);
		}

		/// <summary>
		/// Two tests are needed because "utility_network_general" has no leading underscore and so
		/// does not contain "_utility_network"; IDs with a prefix before the fragment pass the
		/// first test.
		/// </summary>
		public static bool IsUtilityNetworkDataset(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (!typeID.Contains("_utility_network"))
			{
				return typeID.Contains("utility_network_general");
			}
			return true;
		}

		public static bool IsParcelFabric(ArcGIS.Desktop.Core.Item item)
		{
			return IsParcelFabric(item?.TypeID);
		}

		/// <summary>
		/// Matches any ID containing "_parcel_dataset", so some prefix before the fragment is
		/// required for a match.
		/// </summary>
		public static bool IsParcelFabric(string typeID)
		{
			return typeID?.Contains("_parcel_dataset") ?? false;
		}

		public static bool IsTopology(ArcGIS.Desktop.Core.Item item)
		{
			return IsTopology(item?.TypeID);
		}

		/// <summary>
		/// Substring test on "_topology"; any longer ID containing it also matches, and null gives
		/// false.
		/// </summary>
		public static bool IsTopology(string typeID)
		{
			return typeID?.Contains("_topology") ?? false;
		}

		public static bool IsShapefile(ArcGIS.Desktop.Core.Item item)
		{
			return IsShapefile(item?.TypeID);
		}

		/// <summary>
		/// Prefix test, stricter than IsFeatureClass, which accepts "shapefile_" anywhere in the
		/// ID.
		/// </summary>
		public static bool IsShapefile(string typeID)
		{
			return typeID?.StartsWith("shapefile_") ?? false;
		}

		public static bool IsRasterFile(ArcGIS.Desktop.Core.Item item)
		{
			return IsRasterFile(item?.TypeID);
		}

		/// <summary>
		/// Prefix test, so IDs that extend "raster_file_general" with more text also count.
		/// </summary>
		public static bool IsRasterFile(string typeID)
		{
			return typeID?.StartsWith("raster_file_general") ?? false;
		}

		public static bool IsCadFile(ArcGIS.Desktop.Core.Item item)
		{
			return IsCadFile(item?.TypeID);
		}

		/// <summary>
		/// Exact matches for the three CAD drawing dataset IDs; CAD feature class IDs, which
		/// IsFeatureClass catches through "cad_fc_", return false here.
		/// </summary>
		public static bool IsCadFile(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (!(typeID == "cad_dataset_dwg") && !(typeID == "cad_dataset_dgn"))
			{
				return typeID == "cad_dataset_dxf";
			}
			return true;
		}

		public static bool IsBimFile(ArcGIS.Desktop.Core.Item item)
		{
			return IsBimFile(item?.TypeID);
		}

		/// <summary>
		/// Uses IsNullOrWhiteSpace rather than IsNullOrEmpty, but a blank string would fail the
		/// exact match anyway, so only "bimfile_workspace" returns true.
		/// </summary>
		public static bool IsBimFile(string typeID)
		{
			if (!string.IsNullOrWhiteSpace(typeID))
			{
				return typeID == "bimfile_workspace";
			}
			return false;
		}

		public static bool IsTin(ArcGIS.Desktop.Core.Item item)
		{
			return IsTin(item?.TypeID);
		}

		/// <summary>
		/// Exact match on the TIN dataset ID; null or empty returns false before the comparison.
		/// </summary>
		public static bool IsTin(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return typeID == "tin_dataset";
		}

		public static bool IsTerrain(ArcGIS.Desktop.Core.Item item)
		{
			return IsTerrain(item?.TypeID);
		}

		/// <summary>
		/// File and enterprise geodatabase terrains only, by exact match.
		/// </summary>
		public static bool IsTerrain(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			if (!(typeID == "fgdb_terrain"))
			{
				return typeID == "egdb_terrain";
			}
			return true;
		}

		public static bool IsLasDataset(ArcGIS.Desktop.Core.Item item)
		{
			return IsLasDataset(item?.TypeID);
		}

		/// <summary>
		/// LAS dataset files only, by exact match on "file_lasd".
		/// </summary>
		public static bool IsLasDataset(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return typeID == "file_lasd";
		}

		public static bool IsKGEntityType(ArcGIS.Desktop.Core.Item item)
		{
			return IsKGEntityType(item?.TypeID);
		}

		/// <summary>
		/// Knowledge graph entity types, by exact match on the portal type ID.
		/// </summary>
		public static bool IsKGEntityType(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return typeID == "portal_knowledge_graph_entity_type";
		}

		public static bool IsKGRelationshipType(ArcGIS.Desktop.Core.Item item)
		{
			return IsKGRelationshipType(item?.TypeID);
		}

		/// <summary>
		/// Knowledge graph relationship types, by exact match on the portal type ID.
		/// </summary>
		public static bool IsKGRelationshipType(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return typeID == "portal_knowledge_graph_relationship_type";
		}

		public static bool IsKnowledgeGraph(ArcGIS.Desktop.Core.Item item)
		{
			return IsKnowledgeGraph(item?.TypeID);
		}

		/// <summary>
		/// The knowledge graph item itself; entity and relationship type IDs do not match here.
		/// </summary>
		public static bool IsKnowledgeGraph(string typeID)
		{
			if (string.IsNullOrEmpty(typeID))
			{
				return false;
			}
			return typeID == "portal_knowledge_graph";
		}

		/// <summary>
		/// The value is passed by ref to the service, but the parameter is already a copy, so
		/// nothing the service writes back reaches the caller.
		/// </summary>
		public static string SerializeItemInfo(ItemInfoValue iiv)
		{
			return ItemInfoService.SerializeItemInfo(ref iiv);
		}

		/// <summary>
		/// Deserializes into a fresh default value; a result lacking either a catalog path or a
		/// type ID is treated as a failed parse and returned as null.
		/// </summary>
		public static ItemInfoValue? DeserializeItemInfoValue(string xmlString)
		{
			ItemInfoValue iiv = default(ItemInfoValue);
			ItemInfoService.DeserializeItemInfo(xmlString, ref iiv);
			if (string.IsNullOrEmpty(iiv.catalogPath) || string.IsNullOrEmpty(iiv.typeID))
			{
				return null;
			}
			return iiv;
		}

		/// <summary>
		/// Queues the synchronous call and swallows any exception, so a failed update does not
		/// fault the returned task.
		/// </summary>
		public static Task PutUseSourceMetadataAsync(string uri, bool bUseSourceMD)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					PutUseSourceMetadata(uri, bUseSourceMD);
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Does nothing when no project is open. After the service update, the metadata module, if
		/// it is loaded and implements IArcGISMetadata, is told the new source setting.
		/// </summary>
		public static void PutUseSourceMetadata(string uri, bool bUseSourceMD)
		{
			Project current = Project.Current;
			if (current != null)
			{
				ItemInfoService.PutUseSourceMetadata(current.ID, uri, bUseSourceMD);
				(FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata)?.OnMetadataSourceChanged(bUseSourceMD);
			}
		}

		/// <summary>
		/// Decides editability in stages. A path flagged by Util.IsImportingDocLog is not editable,
		/// and service items are judged from their ConnectionMode property alone. Everything else
		/// asks the service for metadata and returns the inverse of its read-only flag. The out
		/// flags are filled only on that last route and stay false for each earlier return,
		/// including exceptions.
		/// </summary>
		public static bool GetCanEditMetadata(ItemInfoValue iiv, out bool bHasMD, out bool bNeedsUpgrade)
		{
			bHasMD = false;
			bNeedsUpgrade = false;
			// A missing catalog path is accepted only for "elravo_place_project", whose path is
			// later taken from the current project.
			if (string.IsNullOrEmpty(iiv.catalogPath) && (string.IsNullOrEmpty(iiv.typeID) || !iiv.typeID.Equals("elravo_place_project")))
			{
				return false;
			}
			// iiv is a by-value copy, so adding the ProjectReadOnly pair and resolving the path
			// change only this call's copy. With propertyNames "A" and propertyValues "1", the
			// copy becomes "A,ProjectReadOnly" and "1,true"; with empty names, no leading comma is
			// added.
			if (iiv.typeID == "elravo_place_project" || iiv.typeID == "project_browse_place_project")
			{
				if (!string.IsNullOrEmpty(iiv.propertyNames))
				{
					iiv.propertyNames += ",";
					iiv.propertyValues += ",";
				}
				iiv.propertyNames += "ProjectReadOnly";
				iiv.propertyValues += "true";
				iiv.catalogPath = GetUpdatedPath(ref iiv);
			}
			try
			{
				MetadataInfo metadataInfo = default(MetadataInfo);
				// Checked before any type test, so a flagged path returns false for every item
				// type.
				if (Util.IsImportingDocLog(iiv.catalogPath))
				{
					return false;
				}
				// A null typeID throws here and the catch returns false. Service items are
				// editable unless ConnectionMode equals "Consumer" in any casing; a missing or
				// empty ConnectionMode also means not editable. No metadata is read for them, so
				// bHasMD stays false.
				if (iiv.typeID.StartsWith("service_"))
				{
					string propertyValue = GetPropertyValue(ref iiv, "ConnectionMode");
					if (!string.IsNullOrEmpty(propertyValue))
					{
						return !propertyValue.Equals("Consumer", StringComparison.OrdinalIgnoreCase);
					}
					return false;
				}
				// When no project is open, the service receives project ID 0, as in the other
				// calls here that read CurrentProject.
				metadataInfo = ItemInfoService.GetMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref iiv);
				bHasMD = !string.IsNullOrEmpty(metadataInfo.xml);
				bNeedsUpgrade = metadataInfo.needUpgrade;
				return !metadataInfo.isReadOnly;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Convenience overload that discards both out flags.
		/// </summary>
		public static bool GetCanEditMetadata(ItemInfoValue iiv)
		{
			bool bHasMD = default(bool);
			bool bNeedsUpgrade = default(bool);
			return GetCanEditMetadata(iiv, out bHasMD, out bNeedsUpgrade);
		}

		/// <summary>
		/// Repeats the sync method's first guard, so an empty item returns a completed false task
		/// without queuing; the catch also covers anything thrown before the sync method's own try.
		/// </summary>
		public static Task<bool> GetCanEditMetadataAsync(ItemInfoValue iiv)
		{
			if (string.IsNullOrEmpty(iiv.catalogPath) && (string.IsNullOrEmpty(iiv.typeID) || !iiv.typeID.Equals("elravo_place_project")))
			{
				return Task.FromResult(result: false);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					return GetCanEditMetadata(iiv);
				}
				catch (Exception)
				{
					return false;
				}
			});
		}

		/// <summary>
		/// These three wrappers queue the lookups below: the first passes an empty type ID, the
		/// second the caller's, and the sharing form again an empty one.
		/// </summary>
		public static Task<ItemInfoValue?> GetItemInfoValueAsync(string path)
		{
			return QueuedTask.Run(delegate
			{
				return GetItemInfoValue(path, string.Empty);
			});
		}

		public static Task<ItemInfoValue?> GetItemInfoValue2Async(string path, string typeID)
		{
			return QueuedTask.Run(delegate
			{
				return GetItemInfoValue(path, typeID);
			});
		}

		public static Task<ItemInfoValue?> GetItemInfoValueForSharingAsync(string path)
		{
			return QueuedTask.Run(delegate
			{
				return GetItemInfoValueForSharing(path, string.Empty);
			});
		}

		/// <summary>
		/// The three public entry points differ only in the two flags: validation tries GetItemInfo
		/// before GetItemInfo2, and sharing uses the sharing lookup and skips the folder shortcut.
		/// </summary>
		public static ItemInfoValue? GetItemInfoValue(string path, string typeID = "")
		{
			return InternalGetItemInfoValue(path, typeID, bValidate: false, bSharing: false);
		}

		public static ItemInfoValue? GetValidatedItemInfoValue(string path, string typeID)
		{
			return InternalGetItemInfoValue(path, typeID, bValidate: true, bSharing: false);
		}

		public static ItemInfoValue? GetItemInfoValueForSharing(string path, string typeID)
		{
			return InternalGetItemInfoValue(path, typeID, bValidate: false, bSharing: true);
		}

		/// <summary>
		/// Fills one ItemInfoValue through one of three routes and returns null when the result has
		/// no type ID or any exception occurs. A null path, for instance, throws at StartsWith
		/// outside the sharing route and comes back as null.
		/// </summary>
		private static ItemInfoValue? InternalGetItemInfoValue(string path, string typeID, bool bValidate, bool bSharing)
		{
			try
			{
				ItemInfoValue value = default(ItemInfoValue);
				value.Reset();
				if (!bSharing)
				{
					// Local folders are described without calling the service: a path that starts
					// with neither http: nor https: (any casing) and that Dragnet.IsFolder accepts
					// becomes a folder_general container value.
					if (!path.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) && !path.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase) && Dragnet.IsFolder(path))
					{
						// The trailing separator is removed first, so "C:\Data\Maps\" is stored as
						// catalogPath "C:\Data\Maps".
						if (Path.EndsInDirectorySeparator(path))
						{
							path = Path.TrimEndingDirectorySeparator(path);
						}
						DirectoryInfo directoryInfo = new DirectoryInfo(path);
						string folderName = directoryInfo.Name;
						char directorySeparatorChar = Path.DirectorySeparatorChar;
						// When Name still holds a separator, only the text after its last
						// separator is kept as the display name.
						if (folderName.Contains(directorySeparatorChar))
						{
							int separatorIndex = directoryInfo.Name.LastIndexOf(directorySeparatorChar);
							folderName = directoryInfo.Name.Substring(separatorIndex + 1);
						}
						value.catalogPath = path;
						value.name = folderName;
						value.typeID = "folder_general";
						value.type = "Folder";
						value.isContainer = "true";
					}
					else if (bValidate)
					{
						// Validation tries GetItemInfo first and falls back to GetItemInfo2 with
						// dataset type checking only when the first call left no type ID.
						ItemInfoService.GetItemInfo(CoreModule.CurrentProject?.ID ?? 0, path, typeID, string.Empty, ref value);
						if (string.IsNullOrEmpty(value.typeID))
						{
							ItemInfoService.GetItemInfo2(CoreModule.CurrentProject?.ID ?? 0, path, typeID, bCheckDatasetType: true, ref value);
						}
					}
					else
					{
						ItemInfoService.GetItemInfo2(CoreModule.CurrentProject?.ID ?? 0, path, typeID, bCheckDatasetType: true, ref value);
					}
				}
				else
				{
					// The sharing lookup is used for every path, folders and web URLs included.
					ItemInfoService.GetItemInfoForSharing(CoreModule.CurrentProject?.ID ?? 0, path, typeID, string.Empty, ref value);
				}
				// An empty type ID is treated as not found and mapped to null.
				if (string.IsNullOrEmpty(value.typeID))
				{
					return default(ItemInfoValue?);
				}
				return value;
			}
			catch (Exception)
			{
				ItemInfoValue? result = default(ItemInfoValue?);
				return result;
			}
		}

		/// <summary>
		/// Returns false both for a folder the service doesn't skip and when the service call
		/// throws.
		/// </summary>
		public static bool IsSkippablePath(string path)
		{
			try
			{
				return ItemInfoService.IsSkippableFolder(path);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Runs on the calling thread, unlike GetThumbnailURI below, and returns null on any
		/// failure.
		/// </summary>
		public static string GetThumbnailURISync(string xml)
		{
			try
			{
				return ItemInfoService.GetThumbnailURI(xml);
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Queued form of the same lookup, also null on failure.
		/// </summary>
		public static Task<string> GetThumbnailURI(string xml)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetThumbnailURI(xml);
				}
				catch (Exception)
				{
					return (string)null;
				}
			});
		}

		/// <summary>
		/// Registers the callback before asking the service to generate with bSync set to true;
		/// exceptions are swallowed, so the task completes normally.
		/// </summary>
		public static Task GenerateThumbnailAsync(string path, string typeID, bool bProjectItem)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					ItemInfoService.GenerateThumbnail(CoreModule.CurrentProject?.ID ?? 0, path, typeID, bProjectItem, bSync: true);
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// The map URI and viewer ID reach the service as one comma-joined string; a viewer ID of 7
		/// gives "&lt;mapUri&gt;,7". The thumbnail goes to the current project's thumbnail path,
		/// and the last flag is true whenever the project is not a portal project, including when
		/// none is open, since null != true holds.
		/// </summary>
		public static Task GenerateThumbnailFromViewAsync(string mapUri, int viewerID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					string propertyNames = $"{mapUri},{viewerID}";
					string currentProjectThumbnailPath = GetCurrentProjectThumbnailPath();
					ItemInfoService.GenerateThumbnailFromView(CoreModule.CurrentProject?.ID ?? 0, CoreModule.CurrentProject?.Path ?? string.Empty, viewerID, propertyNames, currentProjectThumbnailPath, string.Empty, bGetMetadata: false, bSave: true, CoreModule.CurrentProject?.IsPortalProject != true);
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// iiv is captured by the lambda and passed by ref, so changes the service makes to it stay
		/// inside the lambda.
		/// </summary>
		public static Task GenerateThumbnailFromPreviewAsync(int viewerID, ItemInfoValue iiv)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					ItemInfoService.GenerateThumbnailFromPreview(CoreModule.CurrentProject?.ID ?? 0, viewerID, ref iiv);
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// Returns an image already 200 pixels wide unchanged, with bConvert false. Any other image
		/// is scaled to exactly 200x133, so an 800x600 image becomes 200x133 without keeping its
		/// aspect ratio. On any load or scale error, the result is null and bConvert is true.
		/// </summary>
		private static Bitmap GetImage(string imageUri, out bool bConvert)
		{
			Bitmap bitmap = null;
			try
			{
				Bitmap original = new Bitmap(imageUri);
				if (original.Width == 200)
				{
					bConvert = false;
					return original;
				}
				// The scaled copy is made before the original is disposed, because the Bitmap
				// constructor reads from the original.
				bitmap = new Bitmap(original, new System.Drawing.Size(200, 133));
				((System.Drawing.Image)original).Dispose();
			}
			catch (Exception)
			{
			}
			bConvert = true;
			return bitmap;
		}

		/// <summary>
		/// Builds a single-file open dialog filtered to BMP, GIF, JPG and PNG files and returns its
		/// result; ImportThumbnailAsync treats anything but true as no choice.
		/// </summary>
		internal static bool? ShowThumbnailDialog(out BrowseEnvironment browseEnvironment)
		{
			BrowseProjectFilter browseProjectFilter = new BrowseProjectFilter();
			browseProjectFilter.BrowsingFilesMode = true;
			browseProjectFilter.FileExtension = "*.bmp;*.gif;*.jpg;*.png;";
			browseProjectFilter.Name = string.Format(global::ArcGIS.Desktop.Internal.Core.Properties.Resources.ImageFiles, "(*.PNG;*.JPG;*.BMP;*.GIF)");
			browseEnvironment = new BrowseEnvironment(browseProjectFilter)
			{
				Title = global::ArcGIS.Desktop.Internal.Core.Properties.Resources.ImportThumbnail,
				IsMultipleSelect = false,
				SelectedText = string.Empty,
				FileExtension = browseProjectFilter.FileExtension,
				IsSaveMode = false,
				SaveLocation = true
			};
			return BrowseDialog.ShowDialog(browseEnvironment);
		}

		/// <summary>
		/// Runs the file dialog and the image conversion on the calling thread, then queues only
		/// the import. If no file was picked, or the picked path doesn't exist, it returns a
		/// completed task and imports nothing.
		/// </summary>
		public static Task ImportThumbnailAsync(string path, string typeID)
		{
			BrowseEnvironment browseEnvironment = null;
			string filePath = string.Empty;
			bool? dialogResult = ShowThumbnailDialog(out browseEnvironment);
			if (dialogResult.HasValue && dialogResult == true)
			{
				if (!string.IsNullOrEmpty(browseEnvironment.CurrentRootPath))
				{
					// When the dialog reports a root folder, it is joined with the selected text
					// to form the full file path; otherwise the selected text is used as is.
					filePath = Path.Combine(browseEnvironment.CurrentRootPath, browseEnvironment.SelectedText);
				}
				else
				{
					filePath = browseEnvironment.SelectedText;
				}
			}
			// An empty filePath also lands here, since File.Exists returns false for it.
			if (!File.Exists(filePath))
			{
				return Task.FromResult(0);
			}
			bool bConvert = false;
			Bitmap image = GetImage(filePath, out bConvert);
			string importPath = filePath;
			// A converted image is written as a JPEG under a random name in the temp folder; the
			// queued work deletes that file after the import.
			if (bConvert)
			{
				importPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + ".jpeg";
				image?.Save(importPath, ImageFormat.Jpeg);
			}
			((System.Drawing.Image)image)?.Dispose();
			// The bitmap is disposed before queuing, so the queued work touches only file paths.
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					ItemInfoService.ImportThumbnail(CoreModule.CurrentProject?.ID ?? 0, path, typeID, importPath, true);
					// Only the temporary file is deleted; when no conversion was needed, the
					// user's own file is left in place.
					if (importPath != filePath)
					{
						File.Delete(importPath);
					}
					((DispatcherObject)Application.Current).Dispatcher.Invoke(delegate
					{
						// Published through the UI dispatcher's synchronous Invoke, so the queued
						// worker waits until handlers on the UI thread have run.
						ThumbnailUpdatedEvent.Publish(new ThumbnailUpdatedEventArgs(false));
					});
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// All three metadata UI states follow one answer, whether the type's traits support
		/// metadata. A null or empty type ID leaves the states as they were.
		/// </summary>
		public static void UpdateMetadataControlStatus(string typeID)
		{
			if (!string.IsNullOrEmpty(typeID))
			{
				if (ItemTraits.GetTraits(typeID).Capabilities.SupportsMetadata)
				{
					FrameworkApplication.State.Activate("esri_metadata_canUpgradeMetadata");
					FrameworkApplication.State.Activate("esri_metadata_hasMetadata");
					FrameworkApplication.State.Activate("esri_metadata_canEditMetadata");
				}
				else
				{
					FrameworkApplication.State.Deactivate("esri_metadata_canUpgradeMetadata");
					FrameworkApplication.State.Deactivate("esri_metadata_hasMetadata");
					FrameworkApplication.State.Deactivate("esri_metadata_canEditMetadata");
				}
			}
		}

		/// <summary>
		/// The Async wrappers below follow this shape: a missing value returns a completed default
		/// task at once, otherwise the sync form or the service call is queued.
		/// </summary>
		public static Task<string?> GetDataConnectionFromItemInfoValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((string)null);
			}
			return QueuedTask.Run(delegate
			{
				return GetDataConnectionFromItemInfoValue(itemInfoValue);
			});
		}

		/// <summary>
		/// Checks the thread before anything else, then returns null for a missing item and an
		/// empty string when the service throws, so callers can tell missing input from a failed
		/// call.
		/// </summary>
		public static string GetDataConnectionFromItemInfoValue(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				string value = "";
				// The value is copied into a local because a Nullable's Value is a property and
				// cannot be passed by ref; any changes the service makes to the copy are
				// discarded.
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				ItemInfoService.GetDataConnectionFromItemInfo(ref itemInfoCopy, ref value);
				return value;
			}
			catch
			{
				return "";
			}
		}

		public static Task<VersionReasons?> GetVersionReasonsFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((VersionReasons)null);
			}
			return QueuedTask.Run(delegate
			{
				return GetVersionReasonsFromItemInfo(itemInfoValue);
			});
		}

		/// <summary>
		/// The service's reason string output is read into a local and not returned; only the three
		/// arrays reach the record, each turned into a list or left null.
		/// </summary>
		public static VersionReasons GetVersionReasonsFromItemInfo(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				string reason = "";
				string[] Reasons;
				string[] ProVersions;
				string[] EnterpriseVersions;
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				ItemInfoService.GetVersionReasonsFromItemInfo(ref itemInfoCopy, ref reason, out Reasons, out ProVersions, out EnterpriseVersions);
				return new VersionReasons(Reasons?.ToList(), ProVersions?.ToList(), EnterpriseVersions?.ToList());
			}
			catch
			{
				return null;
			}
		}

		public static Task<CIMDataConnection?> GetCIMDataConnectionFromItemInfoValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((CIMDataConnection)null);
			}
			return QueuedTask.Run(delegate
			{
				return GetCIMDataConnectionFromItemInfoValue(itemInfoValue);
			});
		}

		/// <summary>
		/// Builds on GetDataConnectionFromItemInfoValue; a null or empty connection string gives
		/// null, and other XML is deserialized with bThrow set to false.
		/// </summary>
		public static CIMDataConnection? GetCIMDataConnectionFromItemInfoValue(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			string dataConnectionFromItemInfoValue = GetDataConnectionFromItemInfoValue(itemInfoValue);
			if (!string.IsNullOrEmpty(dataConnectionFromItemInfoValue))
			{
				return XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionFromItemInfoValue, bThrow: false);
			}
			return null;
		}

		/// <summary>
		/// Calls the query-table variant of the service directly on the queued thread; failures
		/// give an empty string.
		/// </summary>
		public static Task<string?> GetStandardDataConnectionFromItemInfoValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((string)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					string value = "";
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetStandardDataConnectionFromItemInfoForQueryTable(ref itemInfoCopy, ref value);
					return value;
				}
				catch
				{
					return "";
				}
			});
		}

		/// <summary>
		/// Asks the service for either the data connection or the standard query-table connection;
		/// null for a missing item, an empty string on failure.
		/// </summary>
		public static string GetDataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				string value = "";
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				ItemInfoService.GetDataConnectionOrStandardDataConnectionForQueryTableFromItemInfo(ref itemInfoCopy, ref value);
				return value;
			}
			catch
			{
				return "";
			}
		}

		public static Task<CIMDataConnection?> GetCIMDataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((CIMDataConnection)null);
			}
			return QueuedTask.Run(delegate
			{
				return GetCIMDataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue(itemInfoValue);
			});
		}

		/// <summary>
		/// Deserializes the combined connection string the same way
		/// GetCIMDataConnectionFromItemInfoValue does; null when it is empty.
		/// </summary>
		public static CIMDataConnection? GetCIMDataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			string dataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue = GetDataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue(itemInfoValue);
			if (!string.IsNullOrEmpty(dataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue))
			{
				return XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionOrStandardDataConnectionForQueryTableFromItemInfoValue, bThrow: false);
			}
			return null;
		}

		/// <summary>
		/// Failures become an empty string in this async form, while the sync form below lets them
		/// propagate after its thread check.
		/// </summary>
		public static Task<string?> GetWorkspaceConnectionFromDataConnectionAsync(string dataConnectionXml)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetWorkspaceConnectionFromDataConnection(dataConnectionXml);
				}
				catch
				{
					return "";
				}
			});
		}

		public static string GetWorkspaceConnectionFromDataConnection(string dataConnectionXml)
		{
			Interop.ThrowOnWrongThread();
			return ItemInfoService.GetWorkspaceConnectionFromDataConnection(dataConnectionXml);
		}

		/// <summary>
		/// This and the INativePropertySet getters below share one contract: null without queuing
		/// for a missing item, the service's set on success, and null when the call throws.
		/// </summary>
		public static Task<INativePropertySet?> GetDataSourceDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDataSourceDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// No try block here, so a service exception faults the returned task instead of giving
		/// null.
		/// </summary>
		public static Task<string?> GetObjectIDBitValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((string)null);
			}
			return QueuedTask.Run(delegate
			{
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				return ItemInfoService.GetObjectIDBitValue(ref itemInfoCopy);
			});
		}

		/// <summary>
		/// Empty arrays stand for a missing item or a failed call, so callers get an array in those
		/// cases; the CAD, building and file reference getters below do the same.
		/// </summary>
		public static Task<CadLayerVisibility[]> GetCadLayersVisibilityAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new CadLayerVisibility[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					CadLayerVisibility[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetCadLayersVisibility(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new CadLayerVisibility[0];
				}
			});
		}

		/// <summary>
		/// Setting is fire-and-forget: a missing item returns a completed task, and any service
		/// error is swallowed.
		/// </summary>
		public static Task SetCadLayersVisibilityAsync(ItemInfoValue? itemInfoValue, CadLayerVisibility[] cadLayers)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.CompletedTask;
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.SetCadLayersVisibility(ref itemInfoCopy, cadLayers);
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Building levels, phases and design options each come back through an out array; a
		/// missing item or a failure gives an empty array.
		/// </summary>
		public static Task<BuildingLevel[]> GetBuildingLevelsFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new BuildingLevel[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					BuildingLevel[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetBuildingLevelProperties(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new BuildingLevel[0];
				}
			});
		}

		public static Task<BuildingPhase[]> GetBuildingPhasesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new BuildingPhase[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					BuildingPhase[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetBuildingPhaseProperties(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new BuildingPhase[0];
				}
			});
		}

		public static Task<BuildingDesignOption[]> GetBuildingDesignOptionsFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new BuildingDesignOption[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					BuildingDesignOption[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetBuildingDesignOptionProperties(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new BuildingDesignOption[0];
				}
			});
		}

		/// <summary>
		/// External file references as plain strings; an empty array stands for a missing item or a
		/// failure.
		/// </summary>
		public static Task<string[]> GetDataSourceFileExternalReferenceFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new string[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDataSourcesFileExternalReferencesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return new string[0];
				}
			});
		}

		public static Task<CadColor[]> GetCadColorsFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new CadColor[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					CadColor[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetCadColorProperties(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new CadColor[0];
				}
			});
		}

		public static Task<CadExternalLayer[]> GetCadExternalLayersFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(new CadExternalLayer[0]);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					CadExternalLayer[] value;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetCadExternalLayerProperties(ref itemInfoCopy, out value);
					return value;
				}
				catch
				{
					return new CadExternalLayer[0];
				}
			});
		}

		/// <summary>
		/// A missing item returns empty domain and keyword arrays without queuing.
		/// </summary>
		public static Task<(Domain[] domains, string[] configKeywords)> GetWorkspacePropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue || !itemInfoValue.HasValue)
			{
				return Task.FromResult((domains: Array.Empty<Domain>(), configKeywords: Array.Empty<string>()));
			}
			return QueuedTask.Run(delegate
			{
				// Domains come back as XML strings. A service failure returns the still-empty
				// domain list with no keywords; errors after that escape through the outer catch's
				// rethrow and fault the task.
				List<Domain> domainList = new List<Domain>();
				try
				{
					string[] DomainsXmlString;
					string[] ConfigKeywords;
					try
					{
						ItemInfoValue itemInfoCopy = itemInfoValue.Value;
						ItemInfoService.GetWorkspacePropertiesFromItemInfo(ref itemInfoCopy, out DomainsXmlString, out ConfigKeywords);
					}
					catch
					{
						return (domains: domainList.ToArray(), configKeywords: Array.Empty<string>());
					}
					if (DomainsXmlString != null)
					{
						foreach (string domainXml in DomainsXmlString)
						{
							// Classified by substring, with the coded value test first, so a
							// string containing both names is read as a coded value domain;
							// strings naming neither type are skipped.
							if (domainXml.Contains("CodedValueDomain"))
							{
								CodedValueDomain codedValueDomain = XmlUtil.DeserializeXMLEx<CodedValueDomain>(domainXml, bThrow: false);
								domainList.Add(codedValueDomain);
							}
							else if (domainXml.Contains("RangeDomain"))
							{
								RangeDomain rangeDomain = XmlUtil.DeserializeXMLEx<RangeDomain>(domainXml, bThrow: false);
								domainList.Add(rangeDomain);
							}
						}
					}
					// Sorted by DomainName; ConfigKeywords is passed through as the service
					// returned it, possibly null.
					domainList = domainList.OrderBy((Domain x) => x.DomainName).ToList();
					return (domains: domainList.ToArray(), configKeywords: ConfigKeywords);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> GetIndexPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetIndexPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetDefinitionPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDefinitionPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetRelationshipDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetRelationshipDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Sync form with the same thread check as the other sync readers. The async wrapper below
		/// queues it without its own missing-item check, so a null input still costs a queued call
		/// that returns null.
		/// </summary>
		public static INativePropertySet? GetRelationshipsDisplayPropertiesCollectionFromItemInfo(ItemInfoValue? itemInfoValue)
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				return ItemInfoService.GetRelationshipsDisplayPropertiesCollectionFromItemInfo(ref itemInfoCopy);
			}
			catch
			{
				return null;
			}
		}

		public static Task<INativePropertySet?> GetRelationshipsDisplayPropertiesCollectionFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				return GetRelationshipsDisplayPropertiesCollectionFromItemInfo(itemInfoValue);
			});
		}

		/// <summary>
		/// Takes raw data connection XML instead of an item; null or empty XML returns a completed
		/// null task without queuing.
		/// </summary>
		public static Task<INativePropertySet?> GetRelationshipsDisplayPropertiesCollectionFromDataConnectionXMLAsync(string dataConnectionXml)
		{
			if (string.IsNullOrEmpty(dataConnectionXml))
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetRelationshipsDisplayPropertiesCollectionFromDataConnectionXML(dataConnectionXml);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetRelationshipRulesPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetRelationshipRulesPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetTopologyDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetTopologyDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetTopologyFeatureClassPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetTopologyFeatureClassPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetTopologyRulesPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetTopologyRulesPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Reads rules from a file path and gives null on failure; the save counterpart below
		/// swallows failures, so a failed save raises nothing.
		/// </summary>
		public static Task<INativePropertySet?> GetTopologyRulesFromFile(string path)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.LoadTopologyRulesFromFile(path);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task SaveTopologyRulesToFile(string path, INativePropertySet rulesSet)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoService.SaveTopologyRulesToFile(path, rulesSet);
				}
				catch
				{
				}
			});
		}

		public static Task<INativePropertySet?> GetTopologyErrorsPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetTopologyErrorsPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Pairs the service's boolean result with its error message; a thrown exception gives a
		/// null tuple, which differs from a false result that carries a message.
		/// </summary>
		public static Task<Tuple<bool, string>?> ModifyTopologyFeatureClassRank(ItemInfoValue? itemInfoValue, string featureClassName, int xyRank, int zRank)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((Tuple<bool, string>)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					string errorMessage;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return new Tuple<bool, string>(ItemInfoService.ModifyTopologyFeatureClassRank(ref itemInfoCopy, featureClassName, xyRank, zRank, out errorMessage), errorMessage);
				}
				catch
				{
					return (Tuple<bool, string>)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetFeatureDatasetDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetFeatureDatasetDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetFeatureDatasetPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetFeatureDatasetPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Returns a task queued like the Async getters, though named without the suffix.
		/// </summary>
		public static Task<INativePropertySet?> GetFeatureDatasetEnvelopFromItemInfo(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetFeatureDatasetEnvelopFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetManageDatasetPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetManageDatasetPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetManageFeatureDatasetPropertiesAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetManageFeatureDatasetProperties(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetManageFileGDBPropertiesAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetManageFileGDBProperties(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// esriMobileGeodatabase is also the result for a missing item or a failed call.
		/// </summary>
		public static Task<esriSQLiteType> GetSqliteType(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(esriSQLiteType.esriMobileGeodatabase);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					esriSQLiteType SQLiteType;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetSqliteType(ref itemInfoCopy, out SQLiteType);
					return SQLiteType;
				}
				catch
				{
					return esriSQLiteType.esriMobileGeodatabase;
				}
			});
		}

		/// <summary>
		/// Skips the service when there is no item or the property set is empty, returning a
		/// completed task; otherwise it registers the callback and lets any update error fault the
		/// task.
		/// </summary>
		public static Task UpdateItemInfoPropertiesAsync(ItemInfoValue? itemInfoValue, INativePropertySet modifiedProps)
		{
			if (!itemInfoValue.HasValue || modifiedProps == null || modifiedProps.Count() == 0)
			{
				return Task.FromResult(0);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.UpdateItemInfoProperties(ref itemInfoCopy, modifiedProps);
				}
				catch (Exception ex)
				{
					throw ex;
				}
			});
		}

		/// <summary>
		/// Same guard and error handling as UpdateItemInfoPropertiesAsync, applied to extent
		/// properties.
		/// </summary>
		public static Task UpdateItemInfoExtentPropertiesAsync(ItemInfoValue? itemInfoValue, INativePropertySet modifiedProps)
		{
			if (!itemInfoValue.HasValue || modifiedProps == null || modifiedProps.Count() == 0)
			{
				return Task.FromResult(0);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					AdviseItemInfoService();
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.UpdateItemInfoExtentProperties(ref itemInfoCopy, modifiedProps);
				}
				catch (Exception ex)
				{
					throw ex;
				}
			});
		}

		/// <summary>
		/// A missing item or any failure reads as no select privilege.
		/// </summary>
		public static Task<bool> GetUserHasSelectPrivilegeAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult(result: false);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetUserHasSelectPriviledge(ref itemInfoCopy);
				}
				catch (Exception)
				{
					return false;
				}
			});
		}

		public static Task<INativePropertySet?> GetConnectionPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetConnectionPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Duplicates the sync form's guard so a blank string returns a completed null task without
		/// queuing.
		/// </summary>
		public static Task<DETable?> GetTableFromDataConnectionAsync(string dataConnectionXml)
		{
			if (string.IsNullOrWhiteSpace(dataConnectionXml))
			{
				return Task.FromResult((DETable)null);
			}
			return QueuedTask.Run(delegate
			{
				return GetTableFromDataConnection(dataConnectionXml);
			});
		}

		/// <summary>
		/// No thread check is made here. A blank string, an empty service result or any exception
		/// gives null.
		/// </summary>
		public static DETable? GetTableFromDataConnection(string dataConnectionXml)
		{
			if (string.IsNullOrWhiteSpace(dataConnectionXml))
			{
				return null;
			}
			try
			{
				string tableXml = ItemInfoService.GetTableFromDataConnection(dataConnectionXml);
				if (string.IsNullOrEmpty(tableXml))
				{
					return null;
				}
				if (tableXml.Contains("<ControllerMemberships"))
				{
					int startIndex = tableXml.IndexOf("<ControllerMemberships");
					// 22 is the length of "ControllerMemberships>", so the removed span runs from
					// the first "<ControllerMemberships" to the end of the first match of that
					// closing text after the opening tag's name. For example, with the opening
					// tag at index 10 and the match at
					// index 200, count is 22 + 200 - 10 = 212, and characters 10 through 221 are
					// cut before the XML is deserialized.
					int count = 22 + tableXml.IndexOf("ControllerMemberships>", startIndex + 2) - startIndex;
					tableXml = tableXml.Remove(startIndex, count);
				}
				return XmlUtil.DeserializeXMLEx<DETable>(tableXml, bThrow: false);
			}
			catch (COMException)
			{
				// COM errors and all other exceptions both yield null.
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// When both path and type ID are given, a value with just those two fields is written
		/// without a lookup. Otherwise the item is looked up, and if that finds nothing, the
		/// default value is passed on. Every exception is swallowed.
		/// </summary>
		public static Task PutMetadata(string path, string typeID, string xml)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue value = default(ItemInfoValue);
					if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(typeID))
					{
						value.catalogPath = path;
						value.typeID = typeID;
					}
					else
					{
						ItemInfoValue? itemInfoValue = GetItemInfoValue(path, typeID);
						if (itemInfoValue.HasValue)
						{
							value = itemInfoValue.Value;
						}
					}
					PutMetadata(ref value, xml);
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// The captured iiv goes through the private overload, which swallows its own errors, so
		/// this task does not fault on service failures.
		/// </summary>
		public static Task PutMetadata(ItemInfoValue iiv, string xml)
		{
			return QueuedTask.Run(delegate
			{
				PutMetadata(ref iiv, xml);
			});
		}

		/// <summary>
		/// Writes in a fixed order: resolve the place-project path, write the metadata, write it
		/// again for a portal project to a copy carrying its URL and item guid, refresh the item
		/// info from the new XML, then refresh the item cache. The second write uses a copy, so iiv
		/// keeps its own URL and guid; all errors are swallowed.
		/// </summary>
		private static void PutMetadata(ref ItemInfoValue iiv, string xml)
		{
			try
			{
				AdviseItemInfoService();
				string updatedPath = GetUpdatedPath(ref iiv);
				iiv.catalogPath = updatedPath;
				MetadataInfo metadata = new MetadataInfo
				{
					xml = xml
				};
				ItemInfoService.PutMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref iiv, string.Empty, ref metadata);
				ItemInfoValue itemInfoValue = iiv;
				if (UpdateItemInfoValueIfPortalProject(ref itemInfoValue))
				{
					ItemInfoService.PutMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref itemInfoValue, string.Empty, ref metadata);
				}
				// The item info is refreshed from the XML just written rather than read back from
				// the service.
				ItemInfoService.UpdateItemInfoByMetadata(ref iiv, xml, bSync: false);
				ItemCacheFactory.Current.UpdateItemInfo(iiv);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Thin pass-throughs to ItemInfoUtils for the comma-joined property name and value lists
		/// inside an ItemInfoValue.
		/// </summary>
		public static string GetPropertyValue(ref ItemInfoValue iiv, string propName)
		{
			return ItemInfoUtils.GetPropertyValue(ref iiv, propName);
		}

		public static void UpdatePropertyValue(ref ItemInfoValue iiv, string propName, string newPropValue)
		{
			ItemInfoUtils.UpdatePropertyValue(ref iiv, propName, newPropValue);
		}

		public static void AppendPropertyValue(ref ItemInfoValue iiv, string propName, string newPropValue)
		{
			ItemInfoUtils.AppendPropertyValue(ref iiv, propName, newPropValue);
		}

		/// <summary>
		/// Only an elravo_place_project value with no catalog path is redirected to the open
		/// project's path; every other value, and that one when no project is open, keeps its own
		/// path.
		/// </summary>
		private static string GetUpdatedPath(ref ItemInfoValue iiv)
		{
			Project current = Project.Current;
			if (string.IsNullOrEmpty(iiv.catalogPath) && iiv.typeID == "elravo_place_project" && current != null)
			{
				return current.Path;
			}
			return iiv.catalogPath;
		}

		/// <summary>
		/// Applies only to a project file path (empty, or ending in ".aprx", case-sensitive) while
		/// the current project is a portal project. It fills a missing URL from the project and
		/// copies the text after "/sharing/rest/content/items/" into guid, so a URL ending
		/// "/sharing/rest/content/items/abc123" gives guid "abc123". It returns true for any portal
		/// project, even when no URL is found.
		/// </summary>
		private static bool UpdateItemInfoValueIfPortalProject(ref ItemInfoValue iiv)
		{
			if (string.IsNullOrEmpty(iiv.catalogPath) || iiv.catalogPath.EndsWith(".aprx"))
			{
				bool? isPortalProject = Project.Current?.IsPortalProject;
				if (isPortalProject.HasValue && isPortalProject.Value == true)
				{
					if (string.IsNullOrEmpty(iiv.url))
					{
						iiv.url = Project.Current.GetProProjectUrl();
					}
					if (!string.IsNullOrEmpty(iiv.url))
					{
						string itemsSegment = "/sharing/rest/content/items/";
						int segmentIndex = iiv.url.IndexOf(itemsSegment, StringComparison.InvariantCultureIgnoreCase);
						// The segment must start after index 0; a URL that begins with it leaves
						// guid untouched.
						if (segmentIndex > 0)
						{
							iiv.guid = iiv.url.Substring(segmentIndex + itemsSegment.Length);
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Passes the XML straight to the service with no error handling, so service exceptions
		/// reach the caller.
		/// </summary>
		public static string TransformMetadata(string inputXML)
		{
			return ItemInfoService.TransformMetadata(inputXML);
		}

		/// <summary>
		/// Registers the callback outside the try, so a failure there propagates, while a failing
		/// metadata read gives an empty string. The portal adjustment is made on a copy, leaving
		/// the caller's iiv unchanged even though it is passed by ref.
		/// </summary>
		public static string GetSimpleMetadata(ref ItemInfoValue iiv)
		{
			AdviseItemInfoService();
			try
			{
				ItemInfoValue iivCopy = iiv;
				UpdateItemInfoValueIfPortalProject(ref iivCopy);
				return ItemInfoService.GetMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref iivCopy).xml;
			}
			catch
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Catches everything, including the InvalidMetadataException the ref overload raises, so
		/// this overload returns a default MetadataInfo on any failure.
		/// </summary>
		public static MetadataInfo GetMetadata(string catalogPath, string typeID)
		{
			MetadataInfo result = default(MetadataInfo);
			try
			{
				ItemInfoValue iiv = default(ItemInfoValue);
				iiv.catalogPath = catalogPath;
				iiv.typeID = typeID;
				result = GetMetadata(ref iiv);
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Reads metadata through a working copy, then folds the XML back into the caller's iiv and
		/// the item cache. Items with neither path nor URL get a read-only, no-upgrade result
		/// without a service call. For portal projects and portal_ types, the copy's thumbnail URL
		/// gains a sign-in token, and the caller's thumbnail path and title are restored after the
		/// metadata update.
		/// </summary>
		public static MetadataInfo GetMetadata(ref ItemInfoValue iiv)
		{
			MetadataInfo result = default(MetadataInfo);
			try
			{
				AdviseItemInfoService();
				// Because iiv is passed by ref, the ProjectReadOnly pair is appended to the
				// caller's own value, unlike GetCanEditMetadata, which works on a copy.
				if (iiv.typeID == "elravo_place_project" || iiv.typeID == "project_browse_place_project")
				{
					if (!string.IsNullOrEmpty(iiv.propertyNames))
					{
						iiv.propertyNames += ",";
						iiv.propertyValues += ",";
					}
					iiv.propertyNames += "ProjectReadOnly";
					iiv.propertyValues += "true";
				}
				else if (string.IsNullOrEmpty(iiv.catalogPath) && string.IsNullOrEmpty(iiv.url))
				{
					// With no path and no URL, the result is marked read-only and returned before
					// any service call.
					result.isReadOnly = true;
					result.needUpgrade = false;
					return result;
				}
				string updatedPath = GetUpdatedPath(ref iiv);
				ItemInfoValue iivCopy = iiv;
				iivCopy.catalogPath = updatedPath;
				string savedThumbnailPath = string.Empty;
				string savedTitle = string.Empty;
				// A non-short-circuit | is used so that UpdateItemInfoValueIfPortalProject always
				// runs and fills iivCopy.url and iivCopy.guid. It runs even for "portal_" types, where
				// its result alone would not change the branch.
				if (UpdateItemInfoValueIfPortalProject(ref iivCopy) | iiv.typeID.StartsWith("portal_", StringComparison.InvariantCultureIgnoreCase))
				{
					if (!string.IsNullOrEmpty(iivCopy.thumbnailPath))
					{
						// The sign-on object is fetched once and kept in _signOn for later calls.
						if (_signOn == null)
						{
							_signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
						}
						// Blocks on the token task through Result; an empty or blank token leaves
						// the copy's thumbnail URL unchanged.
						string token = _signOn.GetTokenAsync("").Result;
						if (!string.IsNullOrWhiteSpace(token))
						{
							iivCopy.thumbnailPath += "?token=" + token;
						}
						// The caller's thumbnail path is saved only when the copy had one, which
						// is also when a token was requested.
						savedThumbnailPath = iiv.thumbnailPath;
					}
					savedTitle = iiv.title;
				}
				// The service reads from the copy, so only the service sees the token-bearing URL.
				result = ItemInfoService.GetMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref iivCopy);
				if (result.xml != null)
				{
					// The caller's iiv is refreshed from the returned XML only when the service
					// returned some XML.
					ItemInfoService.UpdateItemInfoByMetadata(ref iiv, result.xml, bSync: true);
				}
				if (!string.IsNullOrWhiteSpace(savedThumbnailPath))
				{
					iiv.thumbnailPath = savedThumbnailPath;
				}
				if (!string.IsNullOrWhiteSpace(savedTitle))
				{
					iiv.title = savedTitle;
				}
				// The cache is refreshed with the caller's iiv, not with iivCopy, so the
				// token-bearing thumbnail URL never enters the cache.
				ItemCacheFactory.Current.UpdateItemInfo(iiv);
			}
			catch (COMException ex)
			{
				// Only the retrieve failure code escapes, as InvalidMetadataException; other COM
				// errors and all other exceptions are swallowed, and the result built so far is
				// returned.
				if (ex.ErrorCode == E_MD_RETRIEVE_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Runs the ref overload on the queued thread against the captured copy, so the refreshed
		/// item info isn't seen by the caller; any exception, InvalidMetadataException included,
		/// becomes an empty string.
		/// </summary>
		public static Task<string> GetMetadataAsync(ItemInfoValue iiv)
		{
			return QueuedTask.Run(delegate
			{
				string xml = string.Empty;
				try
				{
					return GetMetadata(ref iiv).xml;
				}
				catch (Exception)
				{
					xml = string.Empty;
					return xml;
				}
			});
		}

		/// <summary>
		/// Like GetMetadataAsync but returns the whole MetadataInfo, and null rather than an empty
		/// string on failure.
		/// </summary>
		public static Task<MetadataInfo?> GetMetadataAsync2(ItemInfoValue iiv)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return (MetadataInfo?)GetMetadata(ref iiv);
				}
				catch (Exception)
				{
				}
				return default(MetadataInfo?);
			});
		}

		/// <summary>
		/// Skips the service for portal_ and ags_ items and when the resolved path is blank,
		/// returning an empty string. A null typeID throws at StartsWith, and that is swallowed
		/// into the same empty result; only the retrieve failure code escapes.
		/// </summary>
		public static string Synchronize(ref ItemInfoValue iiv)
		{
			string result = string.Empty;
			try
			{
				AdviseItemInfoService();
				if (!string.IsNullOrWhiteSpace(GetUpdatedPath(ref iiv)) && !iiv.typeID.StartsWith("portal_") && !iiv.typeID.StartsWith("ags_"))
				{
					result = ItemInfoService.Synchronize2(CoreModule.CurrentProject?.ID ?? 0, ref iiv, 1, 0);
				}
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_RETRIEVE_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// When the requested type is the current metadata style, the metadata module's current
		/// transformation supplies both the import option and the stylesheet path, replacing the
		/// caller's; without the module, the option passes through unchanged. After importing, the
		/// item's metadata is read back and folded into the item info and cache.
		/// </summary>
		public static void ImportMetadata(ref ItemInfoValue iiv, string catalogPathOrMDUri, MDImportExportOption importType, string optionalStylesheetPath = "")
		{
			try
			{
				AdviseItemInfoService();
				if (importType == MDImportExportOption.esriCurrentMetadataStyle)
				{
					if (FrameworkApplication.FindModule("esri_metadata_module") is IArcGISMetadata arcGISMetadata)
					{
						MDTransformation currentTransformation = arcGISMetadata.GetCurrentTransformation();
						importType = currentTransformation.ImportExportOption;
						optionalStylesheetPath = currentTransformation.ExportStyleSheetPath;
					}
				}
				ItemInfoService.ImportMetadata(CoreModule.CurrentProject?.ID ?? 0, ref iiv, catalogPathOrMDUri, importType, optionalStylesheetPath);
				// Reading back through GetMetadata means its place-project and portal handling
				// apply here too.
				MetadataInfo metadata = GetMetadata(ref iiv);
				ItemInfoService.UpdateItemInfoByMetadata(ref iiv, metadata.xml, bSync: true);
				ItemCacheFactory.Current.UpdateItemInfo(iiv);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_IMPORT_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same flow as the path overload, but the source is another item; only desIIV is read back
		/// and cached.
		/// </summary>
		public static void ImportMetadata(ref ItemInfoValue desIIV, ref ItemInfoValue srcIIV, MDImportExportOption importType, string optionalStylesheetPath = "")
		{
			try
			{
				AdviseItemInfoService();
				if (importType == MDImportExportOption.esriCurrentMetadataStyle)
				{
					if (FrameworkApplication.FindModule("esri_metadata_module") is IArcGISMetadata arcGISMetadata)
					{
						MDTransformation currentTransformation = arcGISMetadata.GetCurrentTransformation();
						importType = currentTransformation.ImportExportOption;
						optionalStylesheetPath = currentTransformation.ExportStyleSheetPath;
					}
				}
				ItemInfoService.ImportMetadata2(CoreModule.CurrentProject?.ID ?? 0, ref desIIV, ref srcIIV, importType, optionalStylesheetPath);
				MetadataInfo metadata = GetMetadata(ref desIIV);
				ItemInfoService.UpdateItemInfoByMetadata(ref desIIV, metadata.xml, bSync: true);
				ItemCacheFactory.Current.UpdateItemInfo(desIIV);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_IMPORT_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Resolves the current metadata style the same way import does, but without registering
		/// the callback; only the export failure code is rethrown as InvalidMetadataException.
		/// </summary>
		public static void ExportMetadata(ref ItemInfoValue iiv, string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption, string optionalStylesheetPath = "")
		{
			try
			{
				if (exportType == MDImportExportOption.esriCurrentMetadataStyle && FrameworkApplication.FindModule("esri_metadata_module") is IArcGISMetadata arcGISMetadata)
				{
					MDTransformation currentTransformation = arcGISMetadata.GetCurrentTransformation();
					exportType = currentTransformation.ImportExportOption;
					optionalStylesheetPath = currentTransformation.ExportStyleSheetPath;
				}
				ItemInfoService.ExportMetadata(CoreModule.CurrentProject?.ID ?? 0, ref iiv, outputFilePath, exportType, removalOption, optionalStylesheetPath);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_EXPORT_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Maps only the save-as failure code to InvalidMetadataException and swallows everything
		/// else, as do the HTML and custom XSLT forms below.
		/// </summary>
		public static void SaveMetadataAsXML(ref ItemInfoValue iiv, string outputFilePath, MDSaveAsXMLOption outputType)
		{
			try
			{
				ItemInfoService.SaveMetadataAsXML(CoreModule.CurrentProject?.ID ?? 0, ref iiv, outputFilePath, outputType);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_SAVEAS_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// HTML saving goes through the metadata module rather than the service; when the module is
		/// not loaded, nothing is written and no error is raised.
		/// </summary>
		public static void SaveMetadataAsHTML(ref ItemInfoValue iiv, string outputFilePath, MDSaveAsHTMLOption outputType)
		{
			try
			{
				(FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata)?.SaveMetadataAsHTML(CoreModule.CurrentProject?.ID ?? 0, ref iiv, outputFilePath, outputType);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_SAVEAS_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The custom stylesheet path and the output path go to the service unchanged.
		/// </summary>
		public static void SaveMetadataAsUsingCustomXSLT(ref ItemInfoValue iiv, string customXSLTFilePath, string outputFilePath)
		{
			try
			{
				ItemInfoService.SaveMetadataAsUsingCustomXSLT(CoreModule.CurrentProject?.ID ?? 0, ref iiv, customXSLTFilePath, outputFilePath);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_SAVEAS_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only the upgrade failure code is rethrown; every other error is swallowed.
		/// </summary>
		public static void UpgradeMetadata(ref ItemInfoValue iiv, MDUpgradeOption upgradeOption)
		{
			try
			{
				ItemInfoService.UpgradeMetadata(CoreModule.CurrentProject?.ID ?? 0, ref iiv, upgradeOption);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_UPGRADE_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Deleting geoprocessing history is skipped without error when the administrator setting
		/// MetadataCanDeleteGPHistory exists, is locked and reads true; other delete options always
		/// reach the service.
		/// </summary>
		public static void DeleteMetadataContent(ref ItemInfoValue iiv, MDDeleteContentOption deleteOption)
		{
			try
			{
				if (deleteOption == MDDeleteContentOption.esriMDDeleteGPHistory)
				{
					AdministratorSetting<bool> metadataCanDeleteGPHistory = CatalogSettings.MetadataCanDeleteGPHistory;
					if (metadataCanDeleteGPHistory != null && metadataCanDeleteGPHistory.IsLocked && metadataCanDeleteGPHistory.GetValue())
					{
						return;
					}
				}
				ItemInfoService.DeleteMetadataContent(CoreModule.CurrentProject?.ID ?? 0, ref iiv, deleteOption);
			}
			catch (COMException ex)
			{
				if (ex.ErrorCode == E_MD_DELETE_CONTENT_FAILURE)
				{
					throw new InvalidMetadataException(ex.Message);
				}
			}
			catch (Exception)
			{
			}
		}

		public static string GetCurrentProjectThumbnailPath()
		{
			// The path is built from an MD5 hash of the current project path whenever a project
			// is open. It stays empty until a project is open.
			if (CoreModule.CurrentProject != null)
			{
				string recentProjectsThumbnailRootFolder = GetRecentProjectsThumbnailRootFolder();
				string text = Util.GenerateMD5Hash(CoreModule.CurrentProject.Path);
				// Each project gets its own name under the shared root, the MD5 text of its path
				// plus "_thumbnail". With no project open, the path last computed for a project,
				// or an empty string, is returned.
				_projectThumbnailPath = Path.Combine(recentProjectsThumbnailRootFolder, text + "_thumbnail");
			}
			return _projectThumbnailPath;
		}

		/// <summary>
		/// Built once from the local application data folder and cached; later calls return the
		/// cached value.
		/// </summary>
		public static string GetRecentProjectsThumbnailRootFolder()
		{
			if (string.IsNullOrEmpty(_thumbnailRootFolder))
			{
				_thumbnailRootFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI", "ElraVo", "Images");
			}
			return _thumbnailRootFolder;
		}

		/// <summary>
		/// Returns null when the service throws; the captured iiv copy absorbs any updates.
		/// </summary>
		public static Task<string> DiscoverUnknownGeometryType(ItemInfoValue iiv)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.DiscoverUnknownGeometryType(ref iiv);
				}
				catch (Exception)
				{
					return (string)null;
				}
			});
		}

		/// <summary>
		/// A zero handle gives null; otherwise the handle is wrapped with addRef passed through,
		/// which the callers here leave at false.
		/// </summary>
		private static T WrapDatasetHandle<T>(IntPtr handle, bool addRef = false) where T : CoreObjectsBase
		{
			if (handle != IntPtr.Zero)
			{
				return Interop.CreateWrapperOnDataHandle<T>(handle, addRef);
			}
			return null;
		}

		private static T WrapKGNamedObjectHandle<T>(IntPtr handle, bool addRef = false) where T : KnowledgeGraphNamedObjectType
		{
			if (handle != IntPtr.Zero)
			{
				return Interop.CreateWrapperOnKGNamedObjectHandle<T>(handle, addRef);
			}
			return null;
		}

		public static Task<T?> GetDatasetFromItemInfoAsync<T>(ItemInfoValue? itemInfoValue) where T : CoreObjectsBase
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult<T>(null);
			}
			return QueuedTask.Run(delegate
			{
				return GetDatasetFromItemInfo<T>(itemInfoValue);
			});
		}

		/// <summary>
		/// Thread check first, then null for a missing item or for any failure in the service call
		/// or the wrapping.
		/// </summary>
		public static T? GetDatasetFromItemInfo<T>(ItemInfoValue? itemInfoValue) where T : CoreObjectsBase
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				return WrapDatasetHandle<T>(ItemInfoService.GetDatasetFromItemInfo(ref itemInfoCopy));
			}
			catch
			{
				return null;
			}
		}

		public static Task<T?> GetKGNamedObjectTypeFromItemInfoAsync<T>(ItemInfoValue? itemInfoValue) where T : KnowledgeGraphNamedObjectType
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult<T>(null);
			}
			return QueuedTask.Run(delegate
			{
				return GetKGNamedObjectTypeFromItemInfo<T>(itemInfoValue);
			});
		}

		/// <summary>
		/// Same shape as GetDatasetFromItemInfo, but wraps the handle as a knowledge graph named
		/// object type.
		/// </summary>
		public static T? GetKGNamedObjectTypeFromItemInfo<T>(ItemInfoValue? itemInfoValue) where T : KnowledgeGraphNamedObjectType
		{
			Interop.ThrowOnWrongThread();
			if (!itemInfoValue.HasValue)
			{
				return null;
			}
			try
			{
				ItemInfoValue itemInfoCopy = itemInfoValue.Value;
				return WrapKGNamedObjectHandle<T>(ItemInfoService.GetKGNamedObjectTypeFromItemInfo(ref itemInfoCopy));
			}
			catch
			{
				return null;
			}
		}

		public static Task<INativePropertySet?> GetDiagramPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDiagramPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Keywords are split on commas without trimming and compared case-insensitively:
		/// TypeKeywords "Data,Service" matches "service", but "Data, Service" does not, because its
		/// second entry is " Service".
		/// </summary>
		public static bool HasTypeKeyword(ArcGIS.Desktop.Core.Item item, string keyword)
		{
			if (item == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(keyword) || string.IsNullOrEmpty(item.TypeKeywords))
			{
				return false;
			}
			return item.TypeKeywords.Split(',').Any((string key) => !string.IsNullOrEmpty(key) && string.Equals(key, keyword, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// A failure returns null here, not an empty array.
		/// </summary>
		public static Task<string[]> GetWorkspaceKeywordsFromItemInfoAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetWorkspaceKeywords(ref itemInfoValue);
				}
				catch
				{
					return null;
				}
			});
		}

		/// <summary>
		/// An empty string on failure; the URL is passed to the service unchanged.
		/// </summary>
		public static Task<string> GetDataConnectionFromUrlAsync(string url)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					string dataConnection = "";
					ItemInfoService.GetDataConnectionFromURL(url, ref dataConnection);
					return dataConnection;
				}
				catch
				{
					return "";
				}
			});
		}

		public static Task<INativePropertySet?> GetFieldSetFromItemInfoValueAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetFieldSetFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// A failed check returns false, the same answer as a name that is not unique.
		/// </summary>
		public static Task<bool> GetIsNameUniqueFromPeersFromItemInfoAsync(ItemInfoValue itemInfoValue, string proposedName)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetIsNameUniqueFromPeers(ref itemInfoValue, proposedName);
				}
				catch
				{
					return false;
				}
			});
		}

		/// <summary>
		/// Same failure handling for topology names: any exception reads as not unique.
		/// </summary>
		public static Task<bool> GetIsTopologyNameUniqueFromItemInfoAsync(ItemInfoValue itemInfoValue, string proposedName)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetIsTopologyNameUnique(ref itemInfoValue, proposedName);
				}
				catch
				{
					return false;
				}
			});
		}

		/// <summary>
		/// Packs the service's property set and three string arrays into one tuple, each array
		/// turned into a list or left null; a failure gives a null tuple.
		/// </summary>
		public static Task<Tuple<INativePropertySet, List<string>, List<string>, List<string>>?> GetParcelDatasetDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((Tuple<INativePropertySet, List<string>, List<string>, List<string>>)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					INativePropertySet outProps;
					string[] DomainsXmlString;
					string[] DataConnectionString;
					string[] WorkspaceConnectionString;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetParcelDatasetDisplayPropertiesFromItemInfo(ref itemInfoCopy, out outProps, out DomainsXmlString, out DataConnectionString, out WorkspaceConnectionString);
					return new Tuple<INativePropertySet, List<string>, List<string>, List<string>>(outProps, DomainsXmlString?.ToList(), DataConnectionString?.ToList(), WorkspaceConnectionString?.ToList());
				}
				catch
				{
					return (Tuple<INativePropertySet, List<string>, List<string>, List<string>>)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetParcelFeatureClassesPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetParcelFeatureClassesPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// Returns false without queuing when either input is missing; service exceptions are
		/// rethrown and fault the task. The caller supplies the project ID, not the current
		/// project.
		/// </summary>
		public static Task<bool> UpdateParcelDatasetSchemaFromItemInfoAsync(ItemInfoValue? itemInfoValue, int projectID, INativePropertySet schemaProps)
		{
			if (!itemInfoValue.HasValue || schemaProps == null)
			{
				return Task.FromResult(result: false);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.UpdateParcelDatasetSchemaFromItemInfo(ref itemInfoCopy, projectID, schemaProps);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Rethrows service exceptions, so its task faults rather than yielding null; several data
		/// source and replica calls below do the same.
		/// </summary>
		public static Task<INativePropertySet?> GetDataSourcesFilePropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDataSourcesFileDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> GetDataSourcesGeolocationPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetDataSourcesGeolocationPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Both IDs are required; either one empty returns a completed null task.
		/// </summary>
		public static Task<INativePropertySet?> GetDisplayPropertiesFromBIMCloudItemAsync(string projectID, string itemID)
		{
			if (string.IsNullOrEmpty(projectID) || string.IsNullOrEmpty(itemID))
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetDisplayPropertiesFromBIMCloudItem(projectID, itemID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<(INativePropertySet? props, CadModel[]? modelArray)> GetDataSourcesModelPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((props: (INativePropertySet)null, modelArray: (CadModel[])null));
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					INativePropertySet OutProps;
					CadModel[] CadModels;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetDataSourcesFileModelPropertiesFromItemInfo(ref itemInfoCopy, out OutProps, out CadModels);
					return (OutProps, CadModels);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Defaults for a missing item: no spatial reference, empty strings, Metric units, no point
		/// and a NaN scale.
		/// </summary>
		public static Task<(SpatialReference? sRef, string expectedLocation, CadUnitSystem expectedUnitSystem, MapPoint? expectedLocationPoint, double coordSystemScale, string gCSDatumDBGUID)> GetDataSourcesFileValidatePositionPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((sRef: (SpatialReference)null, expectedLocation: string.Empty, expectedUnitSystem: CadUnitSystem.Metric, expectedLocationPoint: (MapPoint)null, coordSystemScale: double.NaN, gCSDatumDBGUID: string.Empty));
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					IntPtr Handle;
					string ExpectedLocation;
					CadUnitSystem ExpectedUnitSystem;
					IntPtr LocationPointHandle;
					double CoordSystemScale;
					string GCSDatumDBGUID;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.GetDataSourcesFileValidatePositionPropertiesFromItemInfo(ref itemInfoCopy, out Handle, out ExpectedLocation, out ExpectedUnitSystem, out LocationPointHandle, out CoordSystemScale, out GCSDatumDBGUID);
					// The first handle is wrapped as a geometry only to read its spatial
					// reference; the second is kept only when it wraps a MapPoint, otherwise the
					// point is null.
					SpatialReference item = ((Handle != IntPtr.Zero) ? Interop.CreateGeometryWrapperOnHandle(Handle).SpatialReference : null);
					MapPoint expectedLocationPoint = ((LocationPointHandle != IntPtr.Zero && Interop.CreateGeometryWrapperOnHandle(LocationPointHandle) is MapPoint result) ? result : null);
					return (item, ExpectedLocation, ExpectedUnitSystem, expectedLocationPoint, CoordSystemScale, GCSDatumDBGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task SetDataSourcesFileValidatePositionPropertiesOnItemInfoAsync(ItemInfoValue? itemInfoValue, string expectedLocation, CadUnitSystem expectedUnitSystem, MapPoint expectedLocationPoint)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.CompletedTask;
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					// The point is wrapped in a core object to get the handle the service needs,
					// and the using block disposes that wrapper after the call returns.
					using (CoreObjectsBase coreObjectsBase = Interop.CreateCoreObjectsBaseFromGeometry((Geometry)expectedLocationPoint))
					{
						ItemInfoValue itemInfoCopy = itemInfoValue.Value;
						ItemInfoService.SetDataSourcesFileValidatePositionPropertiesOnItemInfo(ref itemInfoCopy, expectedLocation, expectedUnitSystem, Interop.GetHandle(coreObjectsBase));
					}
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// The replica calls take a non-nullable ItemInfoValue, pass the captured copy by ref, and
		/// let exceptions fault the returned task.
		/// </summary>
		public static Task<string[]?> AddReplicaDatasetsToMapAsync(ItemInfoValue itemInfoValue, string replicaGUID, string mapUri, int projectID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.AddReplicaDatasetsToMap(ref itemInfoValue, replicaGUID, mapUri, projectID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> FetchReplicaAdvancedInfoFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.FetchReplicaAdvancedInfoFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> FetchReplicaLogItemsFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.FetchReplicaLogItemsFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> GetGeodatabaseReplicasFromItemInfoAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetGeodatabaseReplicasFromItemInfo(ref itemInfoValue);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> FetchReplicatedDatasFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.FetchReplicatedDatasFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> FetchReplicatedLayersFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.FetchReplicatedLayersFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Both catch blocks rethrow, so COM and other failures alike fault the task.
		/// </summary>
		public static Task<string?> GetSibConnectionStringFromItemInfoAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetSibConnectionStringFromItemInfo(ref itemInfoValue);
				}
				catch (COMException)
				{
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> GetReplicaDatasetFilterInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID, string datasetName, esriDatasetType datasetType)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetReplicaDatasetFilterInfoAsync(ref itemInfoValue, replicaGUID, datasetName, datasetType);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> GetReplicaLogErrorReportAsync(ItemInfoValue itemInfoValue, string replicaGUID, long logId)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetReplicaLogErrorReportAsync(ref itemInfoValue, replicaGUID, logId);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> RefreshReplicaFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.RefreshReplicaFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Both values are copied into locals before being passed by ref, so the service's changes
		/// stay local.
		/// </summary>
		public static Task SetRelativeReplicaConnectionAsync(ItemInfoValue replicaItemInfoValue, string replicaGuid, ItemInfoValue connectionItemInfoValue, string connectionPath, bool persistNamePassword)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					IItemInfoService itemInfoService = ItemInfoService;
					ItemInfoValue itemInfoValue = replicaItemInfoValue;
					ItemInfoValue connectionCopy = connectionItemInfoValue;
					itemInfoService.SetRelativeReplicaConnection(ref itemInfoValue, replicaGuid, ref connectionCopy, connectionPath, persistNamePassword);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<bool> UnregisterFromReplicaWithNameAsync(ItemInfoValue itemInfoValue, string replicaGUID, string datasetName, esriDatasetType datasetType)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.UnregisterFromReplicaWithName(ref itemInfoValue, replicaGUID, datasetName, datasetType);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// The result is always true once the service call returns; failures fault the task
		/// instead.
		/// </summary>
		public static Task<bool> UnregisterReplicaFromItemInfoAsync(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					IItemInfoService itemInfoService = ItemInfoService;
					ItemInfoValue itemInfoCopy = itemInfoValue;
					itemInfoService.UnregisterReplicaFromItemInfo(ref itemInfoCopy, replicaGUID);
					return true;
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		public static Task<INativePropertySet?> ValidateReplicaSchemaFromItemInfo(ItemInfoValue itemInfoValue, string replicaGUID)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.ValidateReplicaSchemaFromItemInfo(ref itemInfoValue, replicaGUID);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Errors are swallowed, so the task completes even when the reset fails.
		/// </summary>
		public static Task ResetReplicaLoggingPropertiesAsync()
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoService.ResetReplicaLoggingProperties();
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// Unlike the replica calls around it, this one returns null on failure.
		/// </summary>
		public static Task<INativePropertySet?> GetFeatureServiceReplicasFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetFeatureServiceReplicasFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// There is no missing-item guard here; a null value makes .Value throw inside the try, and
		/// the rethrow faults the task.
		/// </summary>
		public static Task<bool> RenameReplicaFromItemInfoAsync(ItemInfoValue? itemInfoValue, string replicaGUID, string newName)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.RenameReplicaFromItemInfo(ref itemInfoCopy, replicaGUID, newName);
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// A connection is serialized with CartoXSerializer before pinning, and a null connection
		/// is passed on as null along with the item. Errors are swallowed.
		/// </summary>
		public static Task PinTableOpenAsync(CIMDataConnection connection, ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					if (connection != null)
					{
						string dataConnection = CartoXSerializer.SerializeObject(connection);
						ItemInfoService.PinTableOpen(dataConnection, itemInfoValue);
					}
					else
					{
						ItemInfoService.PinTableOpen(null, itemInfoValue);
					}
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Mirrors PinTableOpenAsync for closing the pinned table, with the same serialization and
		/// error handling.
		/// </summary>
		public static Task ClosePinnedOpenTableAsync(CIMDataConnection connection, ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					if (connection != null)
					{
						string dataConnection = CartoXSerializer.SerializeObject(connection);
						ItemInfoService.ClosePinnedOpenTable(dataConnection, itemInfoValue);
					}
					else
					{
						ItemInfoService.ClosePinnedOpenTable(null, itemInfoValue);
					}
				}
				catch
				{
				}
			});
		}

		/// <summary>
		/// Any failure, COM or otherwise, reads as false.
		/// </summary>
		public static Task<bool> IsAttributedRelationshipClassAsync(ItemInfoValue iiv, string name)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoValue = iiv;
					return ItemInfoService.IsAttributedRelationshipClass(ref itemInfoValue, name);
				}
				catch (COMException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			});
		}

		public static Task<bool> IsMxNRelationshipClassAsync(ItemInfoValue iiv, string name)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoValue = iiv;
					return ItemInfoService.IsMxNRelationshipClass(ref itemInfoValue, name);
				}
				catch (COMException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			});
		}

		public static Task<INativePropertySet?> GetOrientedImageryPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetOrientedImageryPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// No error handling: a failure faults the task, and the two arrays are returned as the
		/// service filled them.
		/// </summary>
		public static Task<(string[] esriFieldsXml, string[] aliasFieldsXml)> GetNameMappingsAsync(ItemInfoValue iiv, string xmlPath)
		{
			return QueuedTask.Run(delegate
			{
				string[] esriFieldsXml;
				string[] aliasFieldsXml;
				ItemInfoValue itemInfoCopy = iiv;
				ItemInfoService.GetNameMappings(ref itemInfoCopy, xmlPath, out esriFieldsXml, out aliasFieldsXml);
				return (esriFieldsXml, aliasFieldsXml);
			});
		}

		/// <summary>
		/// Also without a try block, so import errors fault the task.
		/// </summary>
		public static Task ImportWorkspaceXMLDocumentAsync(ItemInfoValue iiv, string xmlPath, bool importSchemaOnly, string[] targetNames, string[] configKeywords)
		{
			return QueuedTask.Run(delegate
			{
				ItemInfoValue itemInfoCopy = iiv;
				ItemInfoService.ImportWorkspaceXMLDocument(ref itemInfoCopy, xmlPath, importSchemaOnly, targetNames, configKeywords);
			});
		}

		/// <summary>
		/// Both geometric network migration reads return null on failure.
		/// </summary>
		public static Task<INativePropertySet?> GetGnMigrationGeometricNetworkPropertiesFromItemInfoAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetGnMigrationGeometricNetworkPropertiesFromItemInfo(ref itemInfoValue);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		public static Task<INativePropertySet?> GetGnMigrationTablePropertiesFromItemInfoAsync(ItemInfoValue itemInfoValue)
		{
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetGnMigrationTablePropertiesFromItemInfo(ref itemInfoValue);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// A missing item or schema returns a completed task without queuing. Two specific COM
		/// error codes become UpdateNetworkDatasetSchemaException; any other error is rethrown
		/// unchanged.
		/// </summary>
		public static Task UpdateNetworkDatasetSchemaFromItemInfoAsync(ItemInfoValue? itemInfoValue, int projectID, INativePropertySet schemaProps)
		{
			if (!itemInfoValue.HasValue || schemaProps == null)
			{
				return Task.FromResult(0);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					ItemInfoService.UpdateNetworkDatasetSchemaFromItemInfo(ref itemInfoCopy, projectID, schemaProps);
				}
				catch (COMException ex)
				{
					if (ex.ErrorCode == -2147219448 || ex.ErrorCode == -2147219447)
					{
						throw new UpdateNetworkDatasetSchemaException(ex.Message);
					}
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// Null or empty XML, or any failure, gives an empty summary string.
		/// </summary>
		public static Task<string> GetNetworkDatasetSummaryFromDataConnectionAsync(string dataConnectionXml)
		{
			if (string.IsNullOrEmpty(dataConnectionXml))
			{
				return Task.FromResult(string.Empty);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					return ItemInfoService.GetNetworkDatasetSummaryFromDataConnection(dataConnectionXml);
				}
				catch (Exception)
				{
					return string.Empty;
				}
			});
		}

		public static Task<INativePropertySet?> GetNetworkDatasetDisplayPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return ItemInfoService.GetNetworkDatasetDisplayPropertiesFromItemInfo(ref itemInfoCopy);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}

		/// <summary>
		/// The service returns the network dataset as XML plus two outputs; the XML is deserialized
		/// with bThrow false and bundled with them. One COM error code becomes
		/// AccessNetworkDatasetSchemaException, and anything else is rethrown.
		/// </summary>
		public static Task<Tuple<DENetworkDataset, INativePropertySet, INDSchemaSourceInterop[]>?> GetDENetworkDatasetFromItemInfoAsync(ItemInfoValue? itemInfoValue, int projectID)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((Tuple<DENetworkDataset, INativePropertySet, INDSchemaSourceInterop[]>)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					INativePropertySet OutProps;
					INDSchemaSourceInterop[] OutSchemaSources;
					ItemInfoValue itemInfoCopy = itemInfoValue.Value;
					return new Tuple<DENetworkDataset, INativePropertySet, INDSchemaSourceInterop[]>(XmlUtil.DeserializeXML<DENetworkDataset>(ItemInfoService.GetDENetworkDatasetFromItemInfo(ref itemInfoCopy, projectID, out OutProps, out OutSchemaSources), bThrow: false), OutProps, OutSchemaSources);
				}
				catch (COMException ex)
				{
					if (ex.ErrorCode == -2147219446)
					{
						throw new AccessNetworkDatasetSchemaException(ex.Message);
					}
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		/// <summary>
		/// The network attribute units the engine knows: their keys, full plural names and
		/// abbreviations, in matching order.
		/// </summary>
		public static Tuple<esriNetworkAttributeUnits[], string[], string[]> GetNetworkAttributeUnitsDescriptions()
		{
			// Null arrays from the service become empty arrays, and the integer keys are cast to
			// esriNetworkAttributeUnits; the three lengths are not compared. It runs on the
			// calling thread and lets service errors propagate.
			ItemInfoService.GetNetworkAttributeUnitsDescriptions(out int[] unitKeys, out string[] unitNames, out string[] unitAbbreviations);
			return new Tuple<esriNetworkAttributeUnits[], string[], string[]>(
				(unitKeys ?? new int[0]).Select(k => (esriNetworkAttributeUnits)k).ToArray(),
				unitNames ?? new string[0],
				unitAbbreviations ?? new string[0]);
		}

		/// <summary>
		/// The feed URL of a traffic feed service that signs in with its own credentials, and the
		/// error message when the engine can't reach it.
		/// </summary>
		public static Task<(string feedUrl, string errorMessage)> GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfoAsync(TrafficFeedGPService trafficFeedGPService)
		{
			return QueuedTask.Run(delegate
			{
				// The service object is serialized to XML for the call; null outputs become empty
				// strings, and exceptions fault the task.
				string feedUrl = ItemInfoService.GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfo(XmlUtil.SerializeObject(trafficFeedGPService), out string errorMessage);
				return (feedUrl ?? string.Empty, errorMessage ?? string.Empty);
			});
		}

		/// <summary>
		/// The portals that can authorize a traffic feed service; the one in use (by portal URL and
		/// task name) is flagged, and the hint names the task to pick by default.
		/// </summary>
		public static Task<NDTrafficFeedGPServiceAuthorizationPortal[]> GetNDTrafficFeedGPServiceAuthorizationPortalsAsync(string usedPortalUrl, string usedTaskName, string hintTaskName)
		{
			// A null portal array from the service becomes an empty array.
			return QueuedTask.Run(() => ItemInfoService.GetNDTrafficFeedGPServiceAuthorizationPortals(usedPortalUrl, usedTaskName, hintTaskName) ?? new NDTrafficFeedGPServiceAuthorizationPortal[0]);
		}
	}
}
